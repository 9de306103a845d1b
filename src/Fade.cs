using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class Fade {
	/// <summary>
	/// Covers the screen with an overlay of the colour, fades its alpha, calls onComplete and removes
	/// the overlay. The overlay belongs to the current scene.
	/// </summary>
	public static void FadeScreen(float fromAlpha, float toAlpha, float duration, Color color, System.Action onComplete) {
		GameObject overlay = new GameObject("FadeOverlay");
		Image image = overlay.AddComponent<Image>();
		overlay.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
		color.a = fromAlpha;
		image.color = color;
		image.DOFade(toAlpha, duration).OnComplete(() => {
			if(onComplete != null)
				onComplete();
			Object.Destroy(overlay);
		});
	}
}
