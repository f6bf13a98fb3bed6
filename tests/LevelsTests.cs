/*
 * Checks saved settings and page changes through CustomCsConnector, and the one-at-a-time loading
 * of the parents lock. Restart simulates a new launch by resetting the engine and SavingManager's
 * cached instance, while a temporary PlayerPrefs file carries saved values across. Page changes
 * are timed with the loop's simulated time.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelsTests : EngineTest {
	// A restart of the game: the engine and the statics start over, the PlayerPrefs file stays.
	static void Restart() {
		EngineLoop.Reset();
		typeof(SavingManager).GetField("manager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void TheConnectorKeepsTheSettingsAndOpensThePages() {
		string prefs = Path.GetTempFileName();
		EngineLoop.playerPrefsPath = prefs;
		try {
			Restart();
			CustomCsConnector connector = new CustomCsConnector();
			// With a fresh prefs file, promotion, sound and music all default to on.
			Assert.True(connector.GetShowPromotion() && connector.GetSoundEnabled() && connector.GetMusicEnabled());
			connector.SetShowPromotion(false);
			connector.SetSoundEnabled(false);
			connector.SetMusicEnabled(false);
			// Only the last set of a setting persists: music off then on reads back as on.
			connector.SetMusicEnabled(true);
			Restart();
			connector = new CustomCsConnector();
			Assert.False(connector.GetShowPromotion());
			Assert.False(connector.GetSoundEnabled());
			Assert.True(connector.GetMusicEnabled());

			foreach (string scene in new[] { "intro", "CsParentsPageLandscape", "PromoPage" })
				EngineLoop.RegisterScene(scene, () => new GameObject(scene));
			int starts = 0;
			CustomLoader.LoadSequenceHandler onStart = loader => starts++;
			CustomLoader.OnStartLoadSequence += onStart;
			// Opening the parents page fires OnStartLoadSequence once; the page scene loads only
			// after 0.9 to 1.4 seconds, and the CustomLoader object is gone afterwards.
			connector.OpenParentsPagePortrait();
			CustomLoader.OnStartLoadSequence -= onStart;
			Assert.Equal(1, starts);
			EngineLoop.Run(0.9f);
			Assert.True(connector.IsApplicationBusy());
			Assert.Equal("", Application.loadedLevelName);
			Assert.True(EngineLoop.RunUntil(() => !connector.IsApplicationBusy(), 0.5f));
			Assert.Equal("CsParentsPageLandscape", Application.loadedLevelName);
			Assert.Null(GameObject.Find("CustomLoader"));
			// Closing returns to intro within 1.5 seconds, while the promo page loads after one
			// step.
			connector.CloseParentsPage();
			Assert.True(EngineLoop.RunUntil(() => !connector.IsApplicationBusy(), 1.5f));
			Assert.Equal("intro", Application.loadedLevelName);
			connector.OpenPromoPage();
			EngineLoop.Step();
			Assert.Equal("PromoPage", Application.loadedLevelName);

			// The extra key is empty with no plan and becomes the placeholder once the plan is
			// AndroidHuawei.
			Assert.Equal("", connector.GetOtherFlurryKey());
			DPDeploy.BuildChecker.plan = "AndroidHuawei";
			Assert.Equal("YOUR_HUAWEI_FLURRY_KEY", connector.GetOtherFlurryKey());
			bool testMode = false;
			connector.OnEnableTestMode += () => testMode = true;
			connector.EnableTestMode();
			Assert.True(testMode);
		} finally {
			EngineLoop.playerPrefsPath = null;
			DPDeploy.BuildChecker.plan = string.Empty;
			File.Delete(prefs);
			Restart();
		}
	}

	[Fact]
	public void TheParentsLockLoadsOnceUntilCleanedUp() {
		int builds = 0;
		EngineLoop.RegisterScene("CsParentsLock", () => builds++);
		// TryToLoadLock succeeds only while no lock is loading or loaded; after CleanUp it still
		// fails until one more step, then builds the scene a second time.
		Assert.True(CsParentsLockLoader.TryToLoadLock());
		Assert.False(CsParentsLockLoader.TryToLoadLock());
		EngineLoop.Step();
		Assert.Equal(1, builds);
		Assert.False(CsParentsLockLoader.TryToLoadLock());
		EngineLoop.Run(1f);
		Assert.Equal(1, builds);
		CsParentsLockLoader.CleanUp();
		Assert.False(CsParentsLockLoader.TryToLoadLock());
		EngineLoop.Step();
		Assert.True(CsParentsLockLoader.TryToLoadLock());
		EngineLoop.Step();
		Assert.Equal(2, builds);
	}
}
