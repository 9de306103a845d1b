/*
 * A menu scroll arrow whose child images fade together. isShowing keeps FadeIn and FadeOut from
 * repeating, while SetVisible changes alpha and interactability at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollInventionMenuButton : MonoBehaviour {
	
	private ImageFader[] imageFaders;
	private Button button;
	
	private bool isShowing;

	// Use this for initialization
	private void Awake () {
		imageFaders = GetComponentsInChildren<ImageFader>();
		button = GetComponent<Button>();
		// Starts as showing, so the first FadeOut runs and a FadeIn before any hide does nothing.
		isShowing = true;
	}
	
	public Button Button
	{
		get{return button;}
	}
	
	public void SetVisible(bool isVisible)
	{
		button.interactable = isVisible;
		for(int i = 0; i < imageFaders.Length; i ++)
		{
			if(isVisible)
			{
				imageFaders[i].SetOriginalAlpha();
			}
			else
			{
				imageFaders[i].SetZeroAlpha();
			}
		}
		isShowing = isVisible;
	}
	
	public void FadeIn(float duration)
	{
		if(!isShowing)
		{
			isShowing = true;
			// Interactable is set when a fade starts, so the button is clickable while fading in
			// and not while fading out.
			button.interactable = true;
			
			for(int i = 0; i < imageFaders.Length; i ++)
			{
				imageFaders[i].FadeIn(duration, null);
			}
		}
	}
	
	public void FadeOut(float duration)
	{
		if(isShowing)
		{
			isShowing = false;
			button.interactable = false;

			for(int i = 0; i < imageFaders.Length; i ++)
			{
				imageFaders[i].FadeOut(duration, null);
			}
		}
	}
}
