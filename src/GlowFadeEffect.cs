/*
 * Fades a glow image in from transparent and back out. When hidden it restores its original
 * colour, so the next StartGlow fades to the same colour.
 */
using UnityEngine;
using DG.Tweening;

public class GlowFadeEffect : MonoBehaviour {

	public UnityEngine.UI.Image glow;
	private Color orgGlowColor;

	void Awake() {
		orgGlowColor = glow.color;
	}
		
	public void StartGlow (float fadeInTime) {
		glow.gameObject.SetActive (true);
		glow.DOFade (0f, fadeInTime).From ();
	}

	public void EndGlow(float duration) {
		glow.DOFade (0f, duration).OnComplete (delegate {
			glow.color = orgGlowColor;
			glow.gameObject.SetActive(false);
		});
	}
}
