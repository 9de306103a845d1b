// Stand-in for the Unity engine: Animator, AnimationClip and AnimationEvent (clips named after states, bools and triggers), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AnimationEvent {
		public float time;
		public string functionName;
		public object argument;

		public AnimationEvent(float time, string functionName, object argument = null) {
			this.time = time;
			this.functionName = functionName;
			this.argument = argument;
		}
	}

	public class AnimationClip : Object {
		public float length { get; set; }
		public List<AnimationEvent> events { get; set; } = new List<AnimationEvent>();
	}

	public class Animator : Behaviour {
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] public string currentState;
		[NonSerialized] public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] Coroutine running;

		public void Play(string stateName) {
			currentState = stateName;
			Run(Clip(stateName));
		}

		// Only a change of value moves the state machine, as a transition on the bool would.
		public void SetBool(string name, bool value) {
			bools.TryGetValue(name, out bool old);
			bools[name] = value;
			if (old != value) Trigger(name + "=" + value);
		}

		public void SetTrigger(string name) { Trigger(name); }

		/// <summary>
		/// A trigger or bool change with no clip of its name is dropped at once here, whereas Unity
		/// keeps a trigger set until a transition uses it.
		/// </summary>
		void Trigger(string clipName) {
			AnimationClip clip = Clip(clipName);
			if (clip == null) return;
			currentState = clipName;
			Run(clip);
		}

		AnimationClip Clip(string clipName) { return clips.FirstOrDefault(c => c != null && c.name == clipName); }

		void Run(AnimationClip clip) {
			if (running != null) running.done = true;
			running = clip != null && isActiveAndEnabled ? Engine.StartRoutine(this, SendEvents(clip)) : null;
		}

		IEnumerator SendEvents(AnimationClip clip) {
			double start = Engine.time;
			List<AnimationEvent> events = clip.events.OrderBy(e => e.time).ToList();
			for (int next = 0; next < events.Count;) {
				yield return null;
				for (; next < events.Count && Engine.time - start + 1e-6 >= events[next].time; next++) {
					AnimationEvent e = events[next];
					if (e.argument == null) gameObject.SendMessage(e.functionName);
					else gameObject.SendMessage(e.functionName, e.argument);
				}
			}
		}
	}
}
