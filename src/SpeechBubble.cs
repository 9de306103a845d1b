/*
 * Shows a bubble whose image is loaded per scene from Resources under ConsequenceBubbles. While it
 * is shown, any mouse press, a tap on it, or Android back counts as a click and raises the
 * speech-bubble clicked event. Hiding plays the Hide animation, and OnHideComplete then
 * deactivates the group.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour, IPointerClickHandler, IAndroidBackButtonHandler
{
	public GameObject bubbleGroup;
	public Image bubbleContent;

	private Animator animator;
	private bool listenForClick;

	void Start()
	{
		animator = GetComponent<Animator> ();
		SetBubbleContent ();
		// The group stays hidden until ShowSpeechBubble(true).
		bubbleGroup.SetActive (false);
	}

	void SetBubbleContent()
	{
		bubbleContent.sprite = Resources.Load<Sprite> ("ConsequenceBubbles/" + SceneTransitionManager.CurrentSceneName);
		bubbleContent.SetNativeSize ();
	}

	//Called when user clicks the speech bubble
	public void OnPointerClick (PointerEventData eventData)
	{
		// Ends the any-press loop, so further presses are ignored until the bubble is shown again.
		listenForClick = false;
		InventionEventManager.Instance.ThrowSpeechBubbleClickedEvent ();
	}

	//Called from Controlling Object
	public void ShowSpeechBubble(bool show)
	{
		if (show) {
			bubbleGroup.SetActive (true);
			//Show animation
			animator.SetTrigger ("Show");
			// The back-button registration lasts for one showing; hiding removes it.
			AndroidBackButtonListener.NotifyMe (this);
			StartCoroutine (ListenForAnyClickRoutine ());
		} else {
			listenForClick = false;
			//Hide animation
			animator.SetTrigger ("Hide");
			AndroidBackButtonListener.RemoveMe (this);
		}
	}

	System.Collections.IEnumerator ListenForAnyClickRoutine()
	{
		listenForClick = true;
		while (listenForClick) {
			// Yielding before checking means a press in the same frame as the show is not counted.
			yield return null;
			if (Input.GetMouseButtonDown (0)) {
				listenForClick = false;
				OnPointerClick (null);
			}
		}
	}

	public void OnHideComplete()
	{
		bubbleGroup.SetActive (false);
	}

	public void HandleAndroidBackButton()
	{
		OnPointerClick (null);
	}
}
