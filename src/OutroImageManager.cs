/*
 * Plays the outro slideshow. After half a second, each image in turn becomes the only active one,
 * is made transparent and fades in, is held for switchImageAfterSeconds, then fades out before the
 * next; the last image stays.
 */
using UnityEngine;
using System.Collections;

public class OutroImageManager : MonoBehaviour 
{
	public float switchImageAfterSeconds;
	public OutroImage[] outroImages;
	public GrammophoneAudio grammophone;

	private float fadeTime = 1f;

	void Start () 
	{
		StartCoroutine(ShowOutroImages());
	}

	private IEnumerator ShowOutroImages()
	{
		yield return new WaitForSeconds(0.5f);

		for(int i = 0 ; i < outroImages.Length; i++)
		{
			// Activation comes first so that SetAlpha and FadeIn can find the image's renderers.
			ActivateImage(i);		
			outroImages[i].SetAlpha(0f);
			outroImages[i].FadeIn(fadeTime);

			yield return new WaitForSeconds(switchImageAfterSeconds);

			if(i < outroImages.Length-1)
			{
				grammophone.FadeToVolume(1f);
				outroImages[i].FadeOut(fadeTime);
				yield return new WaitForSeconds(fadeTime);
			}
		}
	}

	private void ActivateImage(int index)
	{
		for(int i = 0; i < outroImages.Length; i++)
		{
			outroImages[i].gameObject.SetActive(i == index);
		}
	}
}
