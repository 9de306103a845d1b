/*
 * Plays character voice clips from Resources under Voices/<language>/<key>_<language>. It uses the
 * current localization language when that language is English, Swedish or German, and English
 * otherwise, and it follows language changes through an event. Each play unloads the previous clip
 * first, so only one clip is held at a time, and returns the clip length in seconds, or 0 when
 * there is no clip.
 */
using UnityEngine;

public class Voice : MonoBehaviour
{
	AudioClip currentClip;
	AudioSource audioSource;
	static SystemLanguage[] voicedLanguages = new SystemLanguage[] { SystemLanguage.English, SystemLanguage.Swedish, SystemLanguage.German };
	SystemLanguage voicedLanguage;
	static string resourcePath = "Voices/";

	void Start()
	{
		audioSource = Instantiate (Resources.Load<AudioSource> ("Pooled2DAudioSource"));
		audioSource.transform.parent = transform;
		// A spatialBlend of 0 makes the source fully 2D, so its position does not affect the
		// volume.
		audioSource.spatialBlend = 0;
		voicedLanguage = GetSupportedVoicedLanguage ();
		LocalizationEventManager.onLanguageChangedEvent += HandleLanguageChangedEvent;
	}

	SystemLanguage GetSupportedVoicedLanguage()
	{
		if (LanguageIsVoiced (Localization.Instance.CurrentLanguage)) {
			return Localization.Instance.CurrentLanguage;
		}
		return SystemLanguage.English;
	}

	bool LanguageIsVoiced(SystemLanguage language)
	{
		for (int i = 0; i < voicedLanguages.Length; i++) {
			if (voicedLanguages [i] == language) {
				return true;
			}
		}
		return false;
	}

	public void HandleLanguageChangedEvent(SystemLanguage newLanguage)
	{
		if (LanguageIsVoiced(newLanguage)) {
			voicedLanguage = newLanguage;
		} else {
			voicedLanguage = SystemLanguage.English;
		}
		Debug.Log ("using language " + voicedLanguage.ToString ());
	}

	public float PlayVoiceClip( CharacterName character, LocalizationKeys voiceClipKey)
	{
		// For example, Swedish with Encouragement1_Findus gives
		// "Voices/Swedish/Encouragement1_Findus_Swedish".
		string clipPath = resourcePath + voicedLanguage.ToString () + "/" + voiceClipKey.ToString () + "_" + voicedLanguage.ToString ();
		UnloadCurrentAudioClip ();
		currentClip =  (AudioClip)Resources.Load (clipPath);
		if (currentClip != null) {
			audioSource.clip = currentClip;
			audioSource.Play ();
			return currentClip.length;
		} else {
			// A return of 0 tells Character to skip the speaking animation and the subtitle.
			return 0;
		}
	}

	public float PlayUnlocalizedVoiceClip(AudioClip clip)
	{
		UnloadCurrentAudioClip ();
		currentClip = clip;
		if(currentClip != null) {
			audioSource.clip = currentClip;
			audioSource.Play ();
			return currentClip.length;
		} else {
			return 0;
		}
	}

	void UnloadCurrentAudioClip()
	{
		// The clip is detached from the source before it is unloaded.
		audioSource.clip = null;
		if (currentClip != null) {
			Resources.UnloadAsset (currentClip);
			currentClip = null;
		}
	}

	public void Stop()
	{
		if (audioSource.isPlaying) {
			audioSource.Stop ();
		}
	}

	void OnDestroy()
	{
		UnloadCurrentAudioClip ();
		// Unsubscribing stops the static event from calling back into a destroyed object.
		LocalizationEventManager.onLanguageChangedEvent -= HandleLanguageChangedEvent;
	}
}
