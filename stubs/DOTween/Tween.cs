// Stand-in for DOTween (DG.Tweening), written for this project: Tween, Tweener and Sequence.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening {
	public abstract class Tween {
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenCallback onComplete;
		internal UnityEngine.Object target;
		internal bool started, complete, killed, inSequence;
		double elapsed, at;

		internal abstract float LoopDuration { get; }
		internal abstract void Startup();
		internal abstract void Render(int loop, float time);

		internal bool TargetGone => (object)target != null && target == null;
		internal float Span => delay + Duration();

		public float Duration() => loops < 0 ? float.PositiveInfinity : loops * LoopDuration;

		public bool IsComplete() => complete;

		// An endless loop can't be completed: it is killed where it stands.
		public void Kill(bool complete = false) {
			if (complete && loops >= 0 && !killed && !this.complete) {
				if (!started) { started = true; Startup(); }
				Render(loops > 0 ? loops - 1 : 0, LoopDuration);
				SetComplete(true);
			}
			killed = true;
		}

		// Puts the target back at its start values; the game kills the tween right after.
		public void Rewind() {
			// Only the start values are rendered and the elapsed time and completion stay as they
			// were, whereas DOTween's Rewind also resets the tween's position and pauses it.
			if (started) Render(0, 0f);
		}

		internal void Advance(float dt) {
			elapsed += dt;
			Goto(elapsed);
		}

		// Places the tween at time p since it began (delay included); a sequence drives its children this way.
		internal void Goto(double p) {
			if (p < delay && !started) return;
			float dur = LoopDuration;
			double q = Math.Max(0, p - delay);
			bool end = loops >= 0 && q >= (double)loops * dur;
			if (end) q = (double)loops * dur;
			if (!started) { started = true; Startup(); }
			else if (q == at) return;
			at = q;
			if (end) Render(loops - 1, dur);
			else {
				int loop = dur > 0 ? (int)(q / dur) : 0;
				Render(loop, Math.Clamp((float)(q - (double)loop * dur), 0f, dur));
			}
			SetComplete(end);
		}

		void SetComplete(bool end) {
			bool was = complete;
			complete = end;
			if (end && !was) onComplete?.Invoke();
		}

		internal bool Backward(int loop) => loopType == LoopType.Yoyo && loop % 2 == 1;
	}

	public abstract class Tweener : Tween {
		internal Ease ease = Ease.OutQuad;

		internal abstract void MakeRelative();
		internal abstract void MakeFrom();

		internal static float Evaluate(Ease ease, float t) {
			const float s = 1.70158f;
			switch (ease) {
				case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
				case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return t * (2f - t);
				case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
				case Ease.OutQuart: t -= 1f; return 1f - t * t * t * t;
				case Ease.InBack: return t * t * ((s + 1f) * t - s);
				case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
				// Every ease not named above gets this bounce-out curve here, whereas DOTween
				// computes each ease with its own formula.
				default:
					if (t < 1f / 2.75f) return 7.5625f * t * t;
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
			}
		}
	}

	internal class TweenerCore<T> : Tweener {
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly T given;
		readonly float duration;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		internal Func<T, T, T> fixEnd;
		T start, end;
		bool relative, from;

		internal TweenerCore(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, T given, float duration,
				Func<T, T, float, T> lerp, Func<T, T, T> add) {
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.given = given;
			this.duration = duration;
			this.lerp = lerp;
			this.add = add;
		}

		internal override float LoopDuration => duration;

		internal override void Startup() {
			if (!from) {
				start = getter();
				end = relative ? add(start, given) : given;
			}
			if (fixEnd != null) end = fixEnd(start, end);
		}

		internal override void MakeRelative() {
			relative = true;
			if (from) MakeFrom();
		}

		// The target jumps to the given value now; the value it had becomes the end.
		internal override void MakeFrom() {
			if (started) return;
			if (!from) end = getter();
			from = true;
			start = relative ? add(end, given) : given;
			setter(start);
		}

		internal override void Render(int loop, float time) {
			if (Backward(loop)) time = duration - time;
			setter(time >= duration ? end : time <= 0f ? start : lerp(start, end, Evaluate(ease, time / duration)));
		}
	}

	public class Sequence : Tween {
		class Item {
			public float at;
			public Tween tween;
			public TweenCallback callback;
		}

		List<Item> items = new List<Item>();
		float length, lastAt, pos = -1f;
		int curLoop;

		internal override float LoopDuration => length;

		public Sequence Append(Tween t) => Insert(length, t);

		public Sequence Join(Tween t) => Insert(lastAt, t);

		public Sequence Insert(float atPosition, Tween t) {
			t.inSequence = true;
			return Add(new Item { at = atPosition, tween = t }, atPosition + t.Span);
		}

		public Sequence AppendCallback(TweenCallback callback) => InsertCallback(length, callback);

		public Sequence InsertCallback(float atPosition, TweenCallback callback) =>
			Add(new Item { at = atPosition, callback = callback }, atPosition);

		Sequence Add(Item item, float end) {
			items.Add(item);
			lastAt = item.at;
			length = Math.Max(length, end);
			return this;
		}

		internal override void Startup() {
			items = items.OrderBy(i => i.at).ToList();
		}

		internal override void Render(int loop, float time) {
			for (; curLoop < loop; curLoop++) {
				MoveTo(Backward(curLoop) ? 0f : length);
				if (Backward(curLoop + 1)) continue;
				if (loopType == LoopType.Restart) MoveTo(0f);
				pos = -1f;
			}
			MoveTo(Backward(loop) ? length - time : time);
		}

		// Children reached are placed at their own time; callbacks fire when passed going forward.
		void MoveTo(float to) {
			float from = pos;
			pos = to;
			bool forward = to >= from;
			for (int n = items.Count, k = 0; k < n; k++) {
				Item i = items[forward ? k : n - 1 - k];
				if (i.callback != null) {
					if (forward && i.at > from && i.at <= to) i.callback();
				} else if (!i.tween.killed && !i.tween.TargetGone && (forward ? to >= i.at : i.tween.started)) {
					i.tween.Goto(Math.Clamp(to - i.at, 0f, i.tween.Span));
				}
			}
		}
	}
}
