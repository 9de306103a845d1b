/*
 * Controls the opacity of every SpriteRenderer and UI Image under this object. SetAlpha sets it
 * immediately, while FadeIn and FadeOut start DOTween fades to full or zero alpha and return
 * without waiting. GetComponentsInChildren skips inactive children, so the object must be active
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OutroImage : MonoBehaviour 
{
	public void SetAlpha(float alpha)
	{
        Color newColor;

		SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		for(int i = 0; i < spriteRenderers.Length; i++)
		{
			newColor = spriteRenderers[i].color;
			// Only alpha changes; each renderer keeps its own RGB tint.
			newColor.a = alpha;
			spriteRenderers[i].color = newColor;
		}

		Image[] images = GetComponentsInChildren<Image>();
		for(int i = 0; i < images.Length; i++)
		{
			newColor = images[i].color;
			newColor.a = alpha;
			images[i].color = newColor;
		}
	}

	public void FadeIn(float fadeTime)
	{
		SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		for(int i = 0; i < spriteRenderers.Length; i++)
		{
			spriteRenderers[i].DOFade(1f, fadeTime);
		}

		Image[] images = GetComponentsInChildren<Image>();
		for(int i = 0; i < images.Length; i++)
		{
			images[i].DOFade(1f, fadeTime);
		}
	}

	public void FadeOut(float fadeTime)
	{
		SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		for(int i = 0; i < spriteRenderers.Length; i++)
		{
			spriteRenderers[i].DOFade(0f, fadeTime);
		}

		Image[] images = GetComponentsInChildren<Image>();
		for(int i = 0; i < images.Length; i++)
		{
			images[i].DOFade(0f, fadeTime);
		}
	}
}
