// Engine stand-in (stubs/UnityEngine): Application, Time, Debug, Resources, PlayerPrefs, Input and LayerMask, on the simulated clock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static int targetFrameRate = -1;

		public static bool isEditor {
			get { return EngineLoop.isEditor; }
		}

		/// <summary>
		/// The machine's UI language by its English name, or Unknown where no SystemLanguage has that name.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				SystemLanguage language;
				string name = CultureInfo.CurrentUICulture.EnglishName.Split(" (")[0];
				return Enum.TryParse(name, out language) && Enum.IsDefined(language) ? language : SystemLanguage.Unknown;
			}
		}

		public static string loadedLevelName {
			get { return EngineLoop.loadedLevelName; }
		}

		public static void LoadLevel(string name) {
			EngineLoop.LoadLevel(name);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) {
			return EngineLoop.LoadLevelAdditiveAsync(levelName);
		}

		public static void Quit() {
			EngineLoop.quitRequested = true;
		}

		internal static void Log(string message, LogType type) {
			// Writes to standard output and hands listeners an empty stack trace, where Unity
			// passes the trace.
			Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
			if (logMessageReceived != null)
				logMessageReceived(message, "", type);
		}
	}

	public static class Time {
		public static float deltaTime {
			get { return EngineLoop.deltaTime; }
		}

		public static float time {
			get { return EngineLoop.time; }
		}

		public static float timeSinceLevelLoad {
			get { return EngineLoop.time - EngineLoop.levelLoadTime; }
		}

		/// <summary>
		/// Returns the simulated clock, the same value as Time.time; in Unity it is real time since
		/// startup, unaffected by timeScale.
		/// </summary>
		public static float realtimeSinceStartup {
			get { return EngineLoop.time; }
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Application.Log(Convert.ToString(message, CultureInfo.InvariantCulture), LogType.Log);
		}

		public static void LogWarning(object message) {
			Application.Log(Convert.ToString(message, CultureInfo.InvariantCulture), LogType.Warning);
		}

		public static void LogError(object message) {
			Application.Log(Convert.ToString(message, CultureInfo.InvariantCulture), LogType.Error);
		}

		public static void LogException(Exception exception) {
			Application.Log(exception.ToString(), LogType.Exception);
		}
	}

	public class TextAsset : Object {
		public byte[] bytes { get; internal set; }

		public string text {
			get { return Encoding.UTF8.GetString(bytes); }
		}
	}

	public static class Resources {
		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		// A TextAsset from a text file, an AudioClip from a .wav; null when nothing of that type is at the path.
		public static Object Load(string path, Type systemTypeInstance) {
			string directory = Path.GetDirectoryName(Path.Combine(EngineLoop.resourcesPath, path));
			string stem = Path.GetFileName(path);
			if (!Directory.Exists(directory))
				return null;
			foreach (string file in Directory.GetFiles(directory).OrderBy(f => f, StringComparer.Ordinal)) {
				if (Path.GetFileNameWithoutExtension(file) != stem)
					continue;
				Object loaded = Path.GetExtension(file).ToLowerInvariant() == ".wav" ? LoadWave(file)
					: new TextAsset { name = stem, bytes = File.ReadAllBytes(file) };
				if (systemTypeInstance.IsInstanceOfType(loaded))
					return loaded;
			}
			return null;
		}

		static AudioClip LoadWave(string file) {
			byte[] data = File.ReadAllBytes(file);
			int channels = BitConverter.ToInt16(data, 22);
			int frequency = BitConverter.ToInt32(data, 24);
			int bitsPerSample = BitConverter.ToInt16(data, 34);
			int dataSize = data.Length - 44;
			for (int at = 12; at + 8 <= data.Length; at += 8 + BitConverter.ToInt32(data, at + 4))
				if (Encoding.ASCII.GetString(data, at, 4) == "data") {
					dataSize = BitConverter.ToInt32(data, at + 4);
					break;
				}
			int samples = dataSize / Math.Max(1, channels * bitsPerSample / 8);
			return AudioClip.Create(Path.GetFileNameWithoutExtension(file), samples, channels, frequency, false);
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (EngineLoop.playerPrefsPath != null && File.Exists(EngineLoop.playerPrefsPath))
						foreach (string line in File.ReadAllLines(EngineLoop.playerPrefsPath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		internal static void Clear() {
			values = null;
		}

		static string Get(string key) {
			string value;
			return Values.TryGetValue(key, out value) ? value : null;
		}

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static void Save() {
			if (EngineLoop.playerPrefsPath != null)
				File.WriteAllLines(EngineLoop.playerPrefsPath, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	/// <summary>
	/// Only three key codes exist here; Unity's enum has many more, with these same values.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27, Space = 32 }

	public static class Input {
		static Vector3 mouse;
		static bool held, wasHeld;
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool multiTouchEnabled = true;

		public static Vector3 mousePosition {
			get { return mouse; }
		}

		/// <summary>
		/// Only button 0 is ever reported held; Unity also reports the right and middle buttons, 1
		/// and 2.
		/// </summary>
		public static bool GetMouseButton(int button) {
			return button == 0 && held;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && held && !wasHeld;
		}

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(key);
		}

		internal static void SetMouse(Vector3 position, bool isHeld) {
			mouse = position;
			held = isHeld;
		}

		internal static void Press(KeyCode key) {
			pressed.Add(key);
		}

		// Called at a frame's start: keys pressed by the host are down during this frame.
		internal static void BeginFrame() {
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void EndFrame() {
			wasHeld = held;
		}

		internal static void Release() {
			mouse = Vector3.zero;
			held = wasHeld = false;
			pressed.Clear();
			down.Clear();
		}
	}

	public struct LayerMask {
		public int value;

		public static int NameToLayer(string layerName) {
			int layer;
			if (EngineLoop.layers.TryGetValue(layerName, out layer))
				return layer;
			switch (layerName) {
				case "Default": return 0;
				case "TransparentFX": return 1;
				case "Ignore Raycast": return 2;
				case "Water": return 4;
				case "UI": return 5;
			}
			return -1;
		}

		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask(int value) {
			return new LayerMask { value = value };
		}
	}

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}
}
