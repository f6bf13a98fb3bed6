/*
 * Tests the language layer, the expansion-file start screen and immersive mode, all driven frame
 * by frame through EngineTest's Make, Step and Run. LanguageManager loads a language, tells its
 * registered listeners and serves snippets by key. CsLanguageSnippet shows a snippet's text again
 * on every load. OBBDownloaderScene picks a message from the build plan, the editor flag and the
 * downloader's test mode, then loads the next scene or asks to quit. Tests that change static
 * state (resources path, plan, storage path, editor flag, loaded language) put it back in finally
 * blocks or in Dispose.
 */
using System;
using System.IO;
using System.Reflection;
using DPDeploy;
using QuataRen;
using UnityEngine;
using Xunit;

public class LanguageManagerTests : EngineTest {
	public LanguageManagerTests() {
		// Each test starts from English, so the first German load below is a real change that
		// listeners see.
		LanguageManager.Load(SystemLanguage.English);
	}

	[Fact]
	public void EnglishLoadsAndStandsInForMissingLanguagesListenersAreTold() {
		int told = 0;
		LanguageLoadCallback count = () => told++;
		LanguageManager.AddListener(count);
		// Loading German twice is told to the listener only once, so a repeat load of the language
		// already loaded notifies nobody; German has no text of its own here, so its snippets read
		// in English.
		LanguageManager.Load(SystemLanguage.German);
		LanguageManager.Load(SystemLanguage.German);
		Assert.Equal(1, told);
		Assert.Equal(SystemLanguage.German, LanguageManager.GetLoadedLanguage());
		Assert.Equal("No external storage found, please insert an SD card.", LanguageManager.GetSnippet("obbnoextstorage"));
		LanguageManager.Load(SystemLanguage.English);
		// The English load was the second notification; removing the listener afterwards leaves
		// told at 2.
		LanguageManager.RemoveListener(count);
		Assert.Equal(2, told);
		Assert.Equal("Downloading the game data...", LanguageManager.GetSnippet("obbdownloading"));
		Assert.Equal("English", LanguageManager.GetSnippet("English"));
		// An unknown key yields an empty string, not an exception.
		Assert.Equal("", LanguageManager.GetSnippet("unknown"));
	}

	[Fact]
	public void ASnippetShowsItsTextAgainWhenALanguageLoads() {
		CsLanguageSnippet snippet = Make<CsLanguageSnippet>("snippet");
		// One step lets the snippet run its start-up before SetSnippet is called.
		EngineLoop.Step();
		snippet.SetSnippet("obbdownloading");
		Assert.Equal("Downloading the game data...", snippet.text);
		string saved = EngineLoop.resourcesPath;
		// Pointing resourcesPath at a temporary folder gives German its own text only for this
		// Load call; the snippet keeps the loaded text after the folder is gone.
		EngineLoop.resourcesPath = Directory.CreateTempSubdirectory().FullName;
		try {
			Directory.CreateDirectory(Path.Combine(EngineLoop.resourcesPath, "language"));
			// The '|' in the file's text comes out as a comma in the snippet, since the comma
			// separates the key from the text.
			File.WriteAllText(Path.Combine(EngineLoop.resourcesPath, "language", "German.txt"), "obbdownloading,Lade Daten| bitte warten");
			File.WriteAllText(Path.Combine(EngineLoop.resourcesPath, "language", "languages.txt"), "German,Deutsch");
			LanguageManager.Load(SystemLanguage.German);
		} finally {
			// Deleting the folder and restoring the path happen even if Load throws, so later
			// tests read the normal resources.
			Directory.Delete(EngineLoop.resourcesPath, true);
			EngineLoop.resourcesPath = saved;
		}
		Assert.Equal("Lade Daten, bitte warten", snippet.text);
	}
}

public class OBBDownloaderSceneTests : EngineTest, IDisposable {
	CsLanguageSnippet snippet;

	/// <summary>
	/// Undoes the editor flag, the plan and the temporary storage folder before the base cleanup
	/// runs.
	/// </summary>
	public new void Dispose() {
		EngineLoop.isEditor = false;
		BuildChecker.plan = "";
		if (GooglePlayDownloader.externalStoragePath != null)
			Directory.Delete(GooglePlayDownloader.externalStoragePath, true);
		GooglePlayDownloader.externalStoragePath = null;
		base.Dispose();
	}

	/// <summary>
	/// Writes a non-public instance field by reflection; for an enum field the value is a member
	/// name parsed into that enum, so Set(downloader, "testMode", "NoSDCard") needs no enum type in
	/// the test.
	/// </summary>
	static void Set(object target, string field, object value) {
		FieldInfo f = target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
		f.SetValue(target, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, (string)value) : value);
	}

	/// <summary>
	/// Builds a fresh screen for one test mode: reset engine, no language loaded, intro scene
	/// registered, a downloader with version code 7 and a visible snippet wired into the scene; one
	/// step lets the scene decide what to show.
	/// </summary>
	void Screen(string testMode) {
		EngineLoop.Reset();
		// As in a fresh run, no language is loaded: the screen's snippet loads the device's own.
		typeof(LanguageManager).GetField("lookup", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(LanguageManager).GetField("currentLanguage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, default(SystemLanguage));
		EngineLoop.RegisterScene("intro", () => { });
		OBBDownloader downloader = Make<OBBDownloader>("downloader");
		Set(downloader, "testMode", testMode);
		downloader.setManuallyVersionCode = true;
		downloader.versionCode = 7;
		snippet = Make<CsLanguageSnippet>("snippet");
		snippet.gameObject.AddComponent<MeshRenderer>();
		OBBDownloaderScene scene = Make<OBBDownloaderScene>("screen");
		Set(scene, "obbDownloader", downloader);
		Set(scene, "obbSnippet", snippet);
		Set(scene, "sceneToStart", "intro");
		EngineLoop.Step();
	}

	const string Downloading = "Downloading the game data...", NoStorage = "No external storage found, please insert an SD card.";

	[Fact]
	public void OnAGooglePlanStorageAndTheExpansionFileDecide() {
		// On the Google plan without external storage, only the no-storage message shows.
		BuildChecker.plan = "AndroidGoogle";
		GooglePlayDownloader.obb_package = "com.example.postman";
		Screen("OtherPlatform");
		Assert.Equal(NoStorage, snippet.text);
		// With a storage folder but no expansion file, the download message shows, a log mentions
		// refused, and five seconds pass without any scene loading.
		GooglePlayDownloader.externalStoragePath = Directory.CreateTempSubdirectory().FullName;
		Screen("OtherPlatform");
		Assert.Equal(Downloading, snippet.text);
		Assert.Contains(logs, l => l.Contains("refused"));
		EngineLoop.Run(5f);
		Assert.Equal("", Application.loadedLevelName);
		// Once main.7.<package>.obb exists, matching version code 7, a fresh screen loads intro
		// straight away.
		File.WriteAllText(Path.Combine(GooglePlayDownloader.externalStoragePath, "main.7.com.example.postman.obb"), "");
		Screen("OtherPlatform");
		Assert.Equal("intro", Application.loadedLevelName);
	}

	[Fact]
	public void InTheEditorTheTestModesPlayOut() {
		// In the editor, OBBPresent loads intro at once, OBBDownload loads it between 2.9 and 3.1
		// seconds, and NoSDCard loads nothing within four seconds.
		EngineLoop.isEditor = true;
		Screen("OBBPresent");
		Assert.Equal("intro", Application.loadedLevelName);
		Screen("OBBDownload");
		Assert.Equal(Downloading, snippet.text);
		EngineLoop.Run(2.9f);
		Assert.Equal("", Application.loadedLevelName);
		EngineLoop.Run(0.2f);
		Assert.Equal("intro", Application.loadedLevelName);
		Screen("NoSDCard");
		Assert.Equal(NoStorage, snippet.text);
		EngineLoop.Run(4f);
		Assert.Equal("", Application.loadedLevelName);
	}

	[Fact]
	public void ElsewhereTheSnippetHidesAndTheApplicationQuits() {
		// Outside the Google plan, in download mode on a device and in OtherPlatform mode in the
		// editor, the screen hides the snippet, requests a quit and logs an error instead of
		// loading a scene.
		foreach (bool editor in new[] { false, true }) {
			EngineLoop.isEditor = editor;
			Screen(editor ? "OtherPlatform" : "OBBDownload");
			Assert.False(snippet.GetComponent<Renderer>().enabled);
			Assert.True(EngineLoop.quitRequested);
			Assert.Contains(logs, l => l.StartsWith("Error: OBB files are supported only on Google"));
			Assert.Equal("", Application.loadedLevelName);
		}
	}
}

public class ImmersiveModeTests : EngineTest {
	[Fact]
	public void TheCurrentActivityIsAddedOnce() {
		// Clearing the static list makes the count independent of earlier tests; two components
		// still leave one entry for the current activity.
		ImmersiveMode.activities.Clear();
		Make<MailmanImmersiveMode>("immersive");
		Make<MailmanImmersiveMode>("again");
		EngineLoop.Step();
		Assert.Equal(new[] { ImmersiveMode.currentActivity }, ImmersiveMode.activities);
	}
}
