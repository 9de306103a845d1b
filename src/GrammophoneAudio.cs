/*
 * Fades the attached AudioSource's volume to a target over one second in a coroutine.
 */
using UnityEngine;
using System.Collections;

public class GrammophoneAudio : MonoBehaviour {
	
	private AudioSource audioSrc;
	// Use this for initialization
	void Start () 
	{
		audioSrc = GetComponent<AudioSource>();		
		
	}

	public void FadeToVolume(float volume)
	{
		StartCoroutine( FadeToVolumeRoutine( volume ) );
	}
	
	private IEnumerator FadeToVolumeRoutine(float volume)
	{
		float startVolume = audioSrc.volume;
		float elapsedTime = 0.0f;
		float timeToReach = 1.0f;
		
		// Lerps from the volume at call time, so going from 1 toward 0 gives 0.75 at 0.25 s
		// elapsed. The final assignment sets the exact target, because the loop exits before the
		// fraction reaches 1.
		while(elapsedTime < timeToReach)
		{
			audioSrc.volume = Mathf.Lerp( startVolume, volume, elapsedTime / timeToReach);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		audioSrc.volume = volume;
	}

}
