// Stand-in for the Unity engine: Input, KeyCode, Time, Screen and TouchScreenKeyboard, written for this project.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { Backspace, Return, Escape, B, C, E, G, L, R, T }

	public static class Input {
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
		static string pendingText = "";

		public static string inputString { get; private set; } = "";
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		// The host presses no mouse button; it clicks objects through their handlers.
		public static bool GetMouseButtonDown(int button) { return false; }

		internal static void Press(KeyCode key) { pendingKeys.Add(key); }
		internal static void Type(string text) { pendingText += text; }

		internal static void BeginFrame() {
			keys.UnionWith(pendingKeys);
			inputString = pendingText;
			Clear(false);
		}

		internal static void EndFrame() {
			keys.Clear();
			inputString = "";
		}

		internal static void Clear(bool all) {
			pendingKeys.Clear();
			pendingText = "";
			if (all) EndFrame();
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen {
		/// <summary>
		/// This stub fixes the size at 1920 by 1080, unlike Unity, where Screen.width and height
		/// give the current window or display size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class TouchScreenKeyboard {
		public static bool isSupported { get; set; }
	}
}
