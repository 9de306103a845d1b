// Stand-in for DOTween (DG.Tweening), written for this project: settings and shortcut extension methods.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tweener { t.ease = ease; return t; }

		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween {
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetRelative<T>(this T t) where T : Tweener { t.MakeRelative(); return t; }

		public static T From<T>(this T t) where T : Tweener { t.MakeFrom(); return t; }

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		/// <summary>
		/// Play does nothing in this stub; in DOTween it starts or resumes a paused tween.
		/// </summary>
		public static T Play<T>(this T t) where T : Tween => t;
	}

	public static class ShortcutExtensions {
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
			V3(t, () => t.position, v => t.position = v, endValue, duration);

		public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
			F(t, () => t.position.x, v => { Vector3 p = t.position; t.position = new Vector3(v, p.y, p.z); }, endValue, duration);

		public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
			F(t, () => t.position.y, v => { Vector3 p = t.position; t.position = new Vector3(p.x, v, p.z); }, endValue, duration);

		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			Rotate(V3(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration), mode);

		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			Rotate(V3(t, () => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), endValue, duration), mode);

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
			V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);

		public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
			F(t, () => t.localScale.y, v => { Vector3 s = t.localScale; t.localScale = new Vector3(s.x, v, s.z); }, endValue, duration);

		// Swings around the start scale vibrato half-waves, dying out and ending on the start; elasticity scales the swings below it.
		public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) =>
			DOTween.Add(new TweenerCore<Vector3>(t, () => t.localScale, v => t.localScale = v, punch, duration, (a, b, k) => {
				float w = MathF.Sin(k * MathF.PI * Math.Max(1, vibrato)) * (1f - k);
				return a + punch * (w < 0f ? w * elasticity : w);
			}, (a, b) => a + b) { fixEnd = (a, b) => a });

		public static Tweener DOAnchorPos3D(this RectTransform t, Vector3 endValue, float duration) =>
			V3(t, () => t.anchoredPosition3D, v => t.anchoredPosition3D = v, endValue, duration);

		public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration) =>
			F(t, () => t.anchoredPosition.x, v => t.anchoredPosition = new Vector2(v, t.anchoredPosition.y), endValue, duration);

		public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) =>
			F(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), endValue, duration);

		public static Tweener DOFade(this Image image, float endValue, float duration) =>
			F(image, () => image.color.a, v => { Color c = image.color; c.a = v; image.color = c; }, endValue, duration);

		public static Tweener DOFade(this SpriteRenderer renderer, float endValue, float duration) =>
			F(renderer, () => renderer.color.a, v => { Color c = renderer.color; c.a = v; renderer.color = c; }, endValue, duration);

		internal static TweenerCore<Vector3> V3(UnityEngine.Object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
			DOTween.Add(new TweenerCore<Vector3>(target, getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b));

		static TweenerCore<float> F(UnityEngine.Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
			DOTween.Add(new TweenerCore<float>(target, getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b));

		// Fast turns each axis the short way round; FastBeyond360 keeps the whole angle.
		static Tweener Rotate(TweenerCore<Vector3> tween, RotateMode mode) {
			if (mode == RotateMode.Fast) tween.fixEnd = (a, b) => a + new Vector3(Wrap(b.x - a.x), Wrap(b.y - a.y), Wrap(b.z - a.z));
			return tween;
		}

		static float Wrap(float angle) => angle - 360f * MathF.Round(angle / 360f);
	}
}
