/*
 * Passes the given clip on to the shared AudioManager's PlaySFX.
 */
using UnityEngine;

public class PlaySoundThroughAudioManager : MonoBehaviour {

	public void PlaySFX(AudioClip clip)
	{
		AudioManager.Instance.PlaySFX(clip);
	}
}
