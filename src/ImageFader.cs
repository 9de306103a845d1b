/*
 * Fades a UI Image's alpha in or out with DOTween, relative to the color captured in Awake, and
 * can snap alpha to zero or back to that original.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class ImageFader : MonoBehaviour {
	
	private Image image;
	private Color orgColor;
	private Tween fadeTween;
	
	private void Awake()
	{
		image = GetComponent<Image>();
		orgColor = image.color;
	}
	
	public void SetZeroAlpha()
	{
		Color color = orgColor;
		color.a = 0;

		image.color = color;
	}

	public void SetOriginalAlpha()
	{
		image.color = orgColor;
	}

	public void FadeIn(float duration, System.Action onComplete)
	{
		// Kill(true) completes the running fade first, so a new fade never overlaps an old one.
		if(fadeTween != null) fadeTween.Kill(true);
		
		image.color = orgColor;
		
		if(onComplete != null)
		{
			// From() tweens from alpha 0 up to the original color that was just set.
			fadeTween = image.DOFade(0.0f, duration).From().OnComplete(() => { onComplete(); });
		}
		else
		{
			fadeTween = image.DOFade(0.0f, duration).From();
		}
	}

	public void FadeOut(float duration, System.Action onComplete)
	{
		if(fadeTween != null) fadeTween.Kill(true);
		
		image.color = orgColor;
		
		if(onComplete != null)
		{
			fadeTween = image.DOFade(0.0f, duration).OnComplete(() => { onComplete(); });
		}
		else
		{
			fadeTween = image.DOFade(0.0f, duration);
		}
	}
}
