// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, prefab, keep, dying;

		public GameObject(string name) {
			this.name = name;
			prefab = Engine.prefabDepth > 0;
			if (!prefab) Engine.objects.Add(this);
			// Every object gets a RectTransform here, whereas Unity gives a plain Transform to
			// objects outside UI.
			transform = (Transform)AddRaw(typeof(RectTransform));
		}

		public Transform transform { get; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		public static GameObject Find(string name) {
			// Matches the name alone, whereas Unity also accepts a path through the hierarchy.
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type componentType) {
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
			Component c = AddRaw(componentType);
			if (c is Behaviour b) Engine.UpdateState(b);
			return c;
		}

		internal Component AddRaw(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!prefab && c is MonoBehaviour m) Engine.behaviours.Add(m);
			return c;
		}

		internal Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
		}

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public void SendMessage(string methodName) { Send(methodName, false, null); }

		public void SendMessage(string methodName, object value) { Send(methodName, true, value); }

		void Send(string methodName, bool hasArg, object value) {
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && Engine.Call(c, methodName, hasArg, value)) received = true;
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		[NonSerialized] internal readonly long id = ++Engine.counter;
		[NonSerialized] GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				Engine.UpdateState(this);
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartRoutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine) {
			if (routine != null) routine.done = true;
		}

	}
}
