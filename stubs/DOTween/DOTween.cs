// Stand-in for DOTween (DG.Tweening), written for this project: entry points, enums, delegates and the updater.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease { InSine, OutSine, InQuad, OutQuad, OutCubic, OutQuart, InBack, OutBack, OutBounce }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }
	public enum LogBehaviour { ErrorsOnly }

	public static class DOTween {
		static DOTweenUpdater updater;

		/// <summary>
		/// This stub ignores all three arguments, whereas DOTween applies recycling, safe mode and
		/// the log level; here the updater drops failing tweens whatever is passed.
		/// </summary>
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

		public static Sequence Sequence() => Add(new Sequence());

		// A tween made with To has no target; the object owning the setter stands in for it in safe mode.
		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
			ShortcutExtensions.V3(setter.Target as UnityEngine.Object, getter, setter, endValue, duration);

		internal static T Add<T>(T tween) where T : Tween {
			if (updater == null) {
				updater = new GameObject("[DOTween]").AddComponent<DOTweenUpdater>();
				UnityEngine.Object.DontDestroyOnLoad(updater.gameObject);
			}
			updater.tweens.Add(tween);
			return tween;
		}
	}

	internal class DOTweenUpdater : MonoBehaviour {
		internal readonly List<Tween> tweens = new List<Tween>();

		void Update() {
			float dt = Time.deltaTime;
			for (int i = 0, n = tweens.Count; i < n; i++) {
				Tween t = tweens[i];
				if (t.killed || t.inSequence || t.complete || t.TargetGone) continue;
				try {
					t.Advance(dt);
				} catch (Exception e) {
					t.killed = true;
					Debug.LogWarning("DOTween safe mode dropped a tween: " + e.Message);
				}
			}
			tweens.RemoveAll(t => t.killed || t.inSequence || t.complete || t.TargetGone);
		}
	}
}
