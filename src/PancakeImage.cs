/*
 * Fires the gramophone button once at start, before adding listeners, so that first trigger
 * neither plays the audio nor counts as an interaction.
 */
using UnityEngine;
using UnityEngine.UI;

public class PancakeImage : MonoBehaviour {

	public Button grammophoneButton;
	public AudioSource grammophoneAudio;

	void Start () 
	{
		grammophoneButton.onClick.Invoke();

		grammophoneButton.onClick.AddListener(OutroAnalyticsHelper.Instance.OnInteractedWithPancakeImage);
		grammophoneButton.onClick.AddListener(() => grammophoneAudio.Play());
	}
	
}
