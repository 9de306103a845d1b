// Stand-in for the Unity engine: coroutines and what they yield, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine {
		internal readonly Behaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		int resumeFrame;
		double resumeTime;
		Coroutine waitFor;

		internal Coroutine(Behaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready {
			get { return Engine.frame >= resumeFrame && Engine.time + 1e-6 >= resumeTime && (waitFor == null || waitFor.done); }
		}

		// Runs the routine up to its next yield; a yielded IEnumerator runs nested at once.
		internal void Step() {
			waitFor = null;
			while (!done) {
				IEnumerator top = stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					done = true;
					Engine.LogException(e);
					return;
				}
				if (done) return;
				if (!moved) {
					stack.Pop();
					done = stack.Count == 0;
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested) {
					stack.Push(nested);
					continue;
				}
				resumeFrame = Engine.frame + 1;
				if (yielded is WaitForSeconds wait) resumeTime = Engine.time + wait.seconds;
				waitFor = yielded as Coroutine;
				return;
			}
		}
	}
}
