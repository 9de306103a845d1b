// Stand-in for the Unity engine: the engine loop (lifecycle messages, frames, destroys, scene loads), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<MonoBehaviour> held = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int hold, prefabDepth, frame;
		internal static long counter;
		internal static double time;
		internal static string pendingScene, activeScene = "";

		// Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity.
		internal static void UpdateState(Behaviour b) {
			GameObject go = b.gameObject;
			if (b.destroyed || go.prefab || go.dying) return;
			bool active = go.activeInHierarchy;
			if (!active) StopRoutines(b);
			if (!(b is MonoBehaviour m)) return;
			if (active && !m.awoken) {
				if (hold > 0) {
					if (!held.Contains(m)) held.Add(m);
					return;
				}
				m.awoken = true;
				Send(m, "Awake");
				if (m.destroyed || go.dying) return;
				active = go.activeInHierarchy;
			}
			bool wanted = active && m.awoken && m.enabled;
			if (wanted != m.live) {
				m.live = wanted;
				Send(m, wanted ? "OnEnable" : "OnDisable");
			}
		}

		internal static void Refresh(GameObject go) {
			if (go.prefab || go.destroyed) return;
			foreach (Component c in go.components.ToArray()) if (c is Behaviour b) UpdateState(b);
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		// Ends a hold (scene build or Instantiate): all held Awakes, then their OnEnables, in creation order.
		internal static void Release() {
			if (--hold > 0) return;
			while (held.Count > 0) {
				List<MonoBehaviour> batch = held.OrderBy(m => m.id).ToList();
				held.Clear();
				foreach (MonoBehaviour m in batch)
					if (!m.destroyed && !m.awoken && !m.gameObject.dying && m.gameObject.activeInHierarchy) {
						m.awoken = true;
						Send(m, "Awake");
					}
				foreach (MonoBehaviour m in batch) UpdateState(m);
			}
		}

		internal static void Send(MonoBehaviour m, string message) {
			Type type = m.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo method))
				methods[(type, message)] = method = Find(type, message, false, null);
			if (method != null) Guard(() => method.Invoke(m, null));
		}

		// Calls a method by name as SendMessage does; false when the target has none.
		internal static bool Call(object target, string name, bool hasArg, object arg) {
			MethodInfo method = Find(target.GetType(), name, hasArg, arg);
			if (method == null) return false;
			object[] args = null;
			if (method.GetParameters().Length == 1) {
				Type p = method.GetParameters()[0].ParameterType;
				args = new[] { arg == null || p.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture) };
			}
			Guard(() => method.Invoke(target, args));
			return true;
		}

		static MethodInfo Find(Type type, string name, bool hasArg, object arg) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType) {
				MethodInfo none = null;
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (mi.Name != name) continue;
					ParameterInfo[] ps = mi.GetParameters();
					if (hasArg && ps.Length == 1 && Fits(ps[0].ParameterType, arg)) return mi;
					if (ps.Length == 0 && none == null) none = mi;
				}
				if (none != null) return none;
			}
			return null;
		}

		static bool Fits(Type p, object arg) {
			if (arg == null) return !p.IsValueType;
			return p.IsInstanceOfType(arg) || (p.IsPrimitive && arg is IConvertible);
		}

		internal static void Guard(Action action) {
			try {
				action();
			} catch (Exception e) {
				LogException(e);
			}
		}

		internal static void LogException(Exception e) {
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Coroutine StartRoutine(Behaviour owner, IEnumerator routine) {
			var c = new Coroutine(owner, routine);
			routines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopRoutines(Behaviour owner) {
			foreach (Coroutine c in routines) if (ReferenceEquals(c.owner, owner)) c.done = true;
		}

		internal static void RunFrame() {
			frame++;
			// Every frame advances by the same fixed step, whereas Unity's deltaTime follows the
			// real frame time.
			time += Host.StepSeconds;
			Time.time = (float)time;
			Time.deltaTime = Host.StepSeconds;
			Input.BeginFrame();
			RunStarts();
			// Only Update is sent each frame; Unity's FixedUpdate and LateUpdate never run here.
			foreach (MonoBehaviour m in behaviours.ToArray()) if (m.live && m.started) Send(m, "Update");
			foreach (Coroutine c in routines.ToArray()) if (!c.done && c.Ready) c.Step();
			routines.RemoveAll(c => c.done);
			while (destroyQueue.Count > 0) {
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingScene != null) LoadPendingScene();
			Input.EndFrame();
		}

		// Also run before a click, which Unity's event system delivers in the next frame's Update.
		internal static void RunStarts() {
			for (bool more = true; more;) {
				more = false;
				foreach (MonoBehaviour m in behaviours.ToArray())
					if (m.live && !m.started) {
						m.started = more = true;
						Send(m, "Start");
					}
			}
		}

		internal static void DestroyNow(Object o) {
			if (!o) return;
			if (o is GameObject go) DestroyObject(go);
			else if (o is Component c) DestroyComponent(c);
			else o.destroyed = true;
		}

		static void DestroyObject(GameObject go) {
			if (go.dying) return;
			var tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree) g.dying = true;
			if (!go.prefab) {
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c is Behaviour b) {
							StopRoutines(b);
							if (b is MonoBehaviour m && m.live) {
								m.live = false;
								Send(m, "OnDisable");
							}
						}
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour m && m.awoken) Send(m, "OnDestroy");
			}
			Transform parent = go.transform.parent;
			if (!(parent is null)) parent.children.Remove(go.transform);
			foreach (GameObject g in tree) {
				g.destroyed = true;
				objects.Remove(g);
				foreach (Component c in g.components) {
					c.destroyed = true;
					if (c is MonoBehaviour m) behaviours.Remove(m);
				}
			}
		}

		static void CollectTree(GameObject go, List<GameObject> tree) {
			tree.Add(go);
			foreach (Transform child in go.transform.children) CollectTree(child.gameObject, tree);
		}

		static void DestroyComponent(Component c) {
			// Destroying a Transform is silently ignored here, whereas Unity refuses it with an
			// error.
			if (c is Transform) return;
			if (c is Behaviour b) StopRoutines(b);
			if (c is MonoBehaviour m && !m.gameObject.prefab) {
				if (m.live) {
					m.live = false;
					Send(m, "OnDisable");
				}
				if (m.awoken) Send(m, "OnDestroy");
				behaviours.Remove(m);
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		static void LoadPendingScene() {
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.Where(o => o.transform.parent is null && !o.keep).ToList()) DestroyObject(go);
			activeScene = name;
			Host.Print("[scene] " + name);
			hold++;
			try {
				scenes[name]();
			} finally {
				Release();
			}
		}

		internal static void Clear() {
			foreach (GameObject go in objects.Concat(prefabs.Values.SelectMany(p => { var tree = new List<GameObject>(); CollectTree(p, tree); return tree; }))) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			destroyQueue.Clear();
			held.Clear();
			scenes.Clear();
			prefabs.Clear();
			hold = prefabDepth = frame = 0;
			time = 0;
			pendingScene = null;
			activeScene = "";
		}
	}
}
