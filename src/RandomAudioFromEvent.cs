/*
 * Plays one clip chosen uniformly; the int overload of Random.Range excludes the upper bound, so
 * every index can be picked.
 */
using UnityEngine;

public class RandomAudioFromEvent : MonoBehaviour
{
	public AudioSource audioSource;
	public AudioClip[] clips;

	public void PlayOneShotRandom()
	{
		if (audioSource != null && clips != null && clips.Length > 0)
		{
			AudioClip clip = clips [Random.Range (0, clips.Length)];
			audioSource.PlayOneShot (clip);
		}
	}
}
