// Stand-in for the Unity engine: UnityEvent and UnityAction, written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase {
		internal readonly List<Delegate> calls = new List<Delegate>();

		public void RemoveAllListeners() { calls.Clear(); }

		// The copy an Instantiate makes: listeners on objects of the cloned hierarchy point at their clones.
		internal UnityEventBase CopyFor(Dictionary<Object, Object> map) {
			var copy = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach (Delegate call in calls)
				copy.calls.Add(call.Target is Object target && map.TryGetValue(target, out Object clone) ? Delegate.CreateDelegate(call.GetType(), clone, call.Method) : call);
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.RemoveAll(c => c.Equals(call)); }

		public void Invoke() {
			foreach (UnityAction call in calls.ToArray()) call();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.RemoveAll(c => c.Equals(call)); }

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
		}
	}
}
