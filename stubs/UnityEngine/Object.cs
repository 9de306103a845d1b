// Stand-in for the Unity engine: Object, Instantiate, ScriptableObject and the attributes, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine {
#pragma warning disable 660, 661
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public static void Destroy(Object obj) {
			if (obj) Engine.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go) go.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component component ? component.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			Engine.hold++;
			try {
				GameObject root = CloneTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
				root.name = source.name + "(Clone)";
				root.transform.localPosition = source.transform.position;
				root.transform.localRotation = source.transform.rotation;
				Engine.Refresh(root);
				return map[original];
			} finally {
				Engine.Release();
			}
		}

		static GameObject CloneTree(GameObject from, Transform parent, Dictionary<Object, Object> map) {
			var to = new GameObject(from.name);
			to.active = from.active;
			if (parent != null) to.transform.Attach(parent);
			map[from] = to;
			map[from.transform] = to.transform;
			foreach (Component c in from.components)
				if (!(c is Transform)) map[c] = to.AddRaw(c.GetType());
			foreach (Transform child in from.transform.children) CloneTree(child.gameObject, to.transform, map);
			return to;
		}

		/// <summary>
		/// Copies every instance field not marked NonSerialized, private ones included. Unity's
		/// Instantiate copies only serialized fields, so a private unserialized field there keeps
		/// its initializer.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is UnityEventBase e) return e.CopyFor(map);
			if (value is EventTrigger.Entry entry)
				return new EventTrigger.Entry { eventID = entry.eventID, callback = (UnityEvent<BaseEventData>)entry.callback.CopyFor(map) };
			if (value is Array array && array.Rank == 1) {
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Other references, Serializable classes included, are shared by original and clone
			// here, while Unity gives the clone its own copy.
			return value;
		}
	}

	public class ScriptableObject : Object {
		/// <summary>
		/// Calls only OnEnable, not the Awake that Unity runs first.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject {
			T instance = (T)Activator.CreateInstance(typeof(T), true);
			Engine.Call(instance, "OnEnable", false, null);
			return instance;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
