// Stand-in for the Unity engine: Application, Debug, PlayerPrefs, scenes, analytics and small helpers, written for this project.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine {
	public enum RuntimePlatform { LinuxPlayer, Android }

	public enum SystemLanguage { English, French, German, Swedish }

	public static class Application {
		public static string persistentDataPath { get; internal set; }

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// A fixed identifier here, whereas Unity reports the one set in the player settings.
		/// </summary>
		public static string identifier { get { return "com.example.game"; } }
		/// <summary>
		/// Always English here, whereas Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static void Quit() {
			Host.Print("[quit]");
			PlayerPrefs.Save();
			Host.QuitRequested = true;
		}

		/// <summary>
		/// Only prints the address, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("[url] " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Host.Print("[log] " + Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Host.Print("[warning] " + Text(message)); }
		public static void LogError(object message) { Host.Print("[error] " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public static class PlayerPrefs {
		sealed class Store {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
		}

		static Store store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Data {
			get {
				if (store == null) store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}

		internal static void Reload() { store = null; }

		public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }

		public static void SetInt(string key, int value) {
			Data.floats.Remove(key);
			Data.ints[key] = value;
		}

		public static void SetFloat(string key, float value) {
			Data.ints.Remove(key);
			Data.floats[key] = value;
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
	}

	public static class SortingLayer {
		static readonly Dictionary<string, int> ids = new Dictionary<string, int> { { "Default", 0 } };

		public static int NameToID(string name) {
			// An unknown name gets the next free id here, whereas Unity only knows layers defined
			// in the project.
			if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count;
			return id;
		}
	}

	public static class ColorUtility {
		public static string ToHtmlStringRGBA(Color color) {
			return Byte(color.r) + Byte(color.g) + Byte(color.b) + Byte(color.a);
		}

		static string Byte(float channel) { return ((int)Math.Round(Mathf.Clamp01(channel) * 255f)).ToString("X2"); }
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }

		public static void LoadScene(string sceneName) {
			if (Engine.scenes.ContainsKey(sceneName)) Engine.pendingScene = sceneName;
			else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
		}
	}
}

namespace UnityEngine.Analytics {
	public static class Analytics {
		public static void CustomEvent(string customEventName) { CustomEvent(customEventName, null); }

		/// <summary>
		/// Events are only printed here, not sent to Unity Analytics.
		/// </summary>
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			var line = new StringBuilder("[analytics] " + customEventName);
			if (eventData != null)
				foreach (KeyValuePair<string, object> p in eventData)
					line.Append(' ').Append(p.Key).Append('=').Append(Convert.ToString(p.Value, CultureInfo.InvariantCulture));
			Host.Print(line.ToString());
		}
	}
}
