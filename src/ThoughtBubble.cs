/*
 * Grows a trail of bubble images one after another and shrinks them again in reverse order; its
 * button raises the speech-bubble clicked event. ShowBubble(true) starts the grow routine, which
 * records each tween it starts. ShowBubble(false) interrupts that routine, kills unfinished
 * tweens, and shrinks only as many trail images as had started, last first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ThoughtBubble : MonoBehaviour
{
	public Image bubbleContent;
	public RectTransform[] bubbleTrail;
	public GameObject bubbleGroup;
	public Button button;

	private bool interruptBubbleAppearRoutine;
	private List<Tweener> bubbleTweeners;

	void Start()
	{
		bubbleTweeners = new List<Tweener> ();
		button.onClick.AddListener (OnClick);
	}

	public void OnClick()
	{
		InventionEventManager.Instance.ThrowSpeechBubbleClickedEvent ();
	}

	private void LoadContent()
	{
	}

	public void ShowBubble(bool show)
	{
		if (show) {
			bubbleGroup.SetActive (true);
			interruptBubbleAppearRoutine = false;
			StartCoroutine (BubbleAppearRoutine ());
		} else {
			interruptBubbleAppearRoutine = true;
			StartCoroutine (BubbleDisappearRoutine ());
		}
	}
		
	IEnumerator BubbleAppearRoutine ()
	{
		// All images are set to zero scale first so each grows from nothing.
		for (int i = 0; i < bubbleTrail.Length; i++) {
			bubbleTrail [i].localScale = Vector3.zero;
		}
		for (int i = 0; i < bubbleTrail.Length; i++) {
			// Each grow lasts 0.5 s and the next starts 0.2 s later, so they overlap; for example,
			// three images start at 0, 0.2 and 0.4 s.
			bubbleTweeners.Add(bubbleTrail [i].DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack));
			float countDown = 0.2f;
			while (countDown > 0 && !interruptBubbleAppearRoutine) {
				yield return null;
				countDown -= Time.deltaTime;
			}
			// Once a hide is requested, no further images start growing.
			if (interruptBubbleAppearRoutine) {
				break;
			}
		}
	}

	IEnumerator BubbleDisappearRoutine()
	{
		if (bubbleTweeners.Count > 0) {
			for (int i = 0; i < bubbleTweeners.Count; i++) {
				if (!bubbleTweeners [i].IsComplete ()) {
					// Kill(false) stops the tween where it is, without jumping to full size.
					bubbleTweeners [i].Kill (false);
				}
			}
			// For example, if two images had started, this shrinks index 1 and then index 0, 0.1 s
			// apart; the list is cleared so the next appear records afresh.
			int startIndex = bubbleTweeners.Count - 1;
			bubbleTweeners.Clear ();
			for (int i = startIndex; i >= 0; i--) {
				bubbleTrail [i].DOScale (Vector3.zero, 0.3f);
				float countDown = 0.1f;
				while (countDown > 0) {
					yield return null;
					countDown -= Time.deltaTime;
				}
			}
		}
	}
}
