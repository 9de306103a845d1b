// Stand-in for the Unity engine: the host calls that play the part of the editor, the player and the screen, written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {
	public static class Host {
		internal const float StepSeconds = 1f / 30f;
		public static readonly List<string> Output = new List<string>();
		public static bool QuitRequested { get; internal set; }
		public static IEnumerable<GameObject> Roots { get { return Engine.objects.Where(o => o.transform.parent is null).ToList(); } }

		internal static void Print(string line) {
			Console.WriteLine(line);
			Output.Add(line);
		}

		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

		public static GameObject RegisterPrefab(string path, Func<GameObject> build) {
			Engine.prefabDepth++;
			try {
				return Engine.prefabs[path] = build();
			} finally {
				Engine.prefabDepth--;
			}
		}

		public static void RunFrame() { Engine.RunFrame(); }

		public static void RunSeconds(float seconds) {
			double end = Engine.time + seconds - 1e-6;
			while (Engine.time < end) Engine.RunFrame();
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void TypeText(string text) { Input.Type(text); }

		public static void Click(GameObject go) {
			Engine.RunStarts();
			GameObject target = Target<IPointerClickHandler>(go);
			if (target == null || !Hit(go)) return;
			var data = new PointerEventData { pointerId = -1, position = ToScreen(go.transform.position) };
			foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(target)) Engine.Guard(() => h.OnPointerClick(data));
		}

		public static void Drag(GameObject go, Vector3 worldPoint) {
			GameObject target = Target<IDragHandler>(go);
			if (target == null || !Hit(go)) return;
			Vector2 from = ToScreen(go.transform.position), to = ToScreen(worldPoint);
			var data = new PointerEventData { pointerId = -1, position = from };
			foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(target)) Engine.Guard(() => h.OnBeginDrag(data));
			const int steps = 5;
			for (int i = 1; i <= steps; i++) {
				Engine.RunFrame();
				Vector2 next = from + (to - from) * ((float)i / steps);
				data.delta = next - data.position;
				data.position = next;
				foreach (IDragHandler h in Handlers<IDragHandler>(target)) Engine.Guard(() => h.OnDrag(data));
			}
			Engine.RunFrame();
			data.delta = Vector2.zero;
			foreach (IEndDragHandler h in Handlers<IEndDragHandler>(target)) Engine.Guard(() => h.OnEndDrag(data));
		}

		public static void SetSlider(GameObject go, float value) { Engine.Guard(() => go.GetComponent<Slider>().value = value); }

		public static void Reset(string dataPath) {
			Engine.Clear();
			Time.time = Time.deltaTime = 0;
			Input.Clear(true);
			Resources.Clear();
			Output.Clear();
			QuitRequested = false;
			Random.source = new System.Random(0);
			// Unlike Unity, which seeds its random generator differently on each launch, this stub
			// seeds it with 0, so each reset gives the same sequence. Application.platform,
			// Application.persistentDataPath and TouchScreenKeyboard.isSupported are read-only in
			// Unity and describe the real device. Here they are set: the platform becomes
			// LinuxPlayer, so GetRateUsUrl takes its null branch after a reset.
			TouchScreenKeyboard.isSupported = false;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Directory.CreateDirectory(dataPath);
			Application.persistentDataPath = dataPath;
			PlayerPrefs.Reload();
		}

		// The object that receives a pointer event: the first, going up from go, with a live handler.
		static GameObject Target<T>(GameObject go) {
			for (Transform t = go.transform; t != null; t = t.parent)
				if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
			return null;
		}

		static List<T> Handlers<T>(GameObject go) {
			return go.components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
		}

		// A pointer passes through an object whose 2D colliders are all switched off.
		static bool Hit(GameObject go) {
			Collider2D[] colliders = go.GetComponentsInChildren<Collider2D>();
			return colliders.Length == 0 || colliders.Any(c => c.enabled);
		}

		static Vector2 ToScreen(Vector3 world) {
			Camera camera = Camera.main;
			return camera != null ? camera.WorldToScreenPoint(world) : world;
		}
	}
}
