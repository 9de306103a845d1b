/*
 * Controls one on-screen character: it enters and leaves through the animator's isShowing flag,
 * speaks localized lines through a Voice component with subtitles, blinks and tail-flicks while
 * shown, and reacts to taps on the main menu. Enter and Exit store a callback that OnEnterComplete
 * and OnExitComplete later run. Talk returns the clip length so callers can time their next step,
 * while a per-line wait coroutine turns off the speaking state and subtitle. An InteractionLock
 * added in Awake keeps tap reactions from overlapping other locked activity.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;

public class Character : MonoBehaviour, IPointerClickHandler
{
	public Animator animator;
	public Image blink;
	public Image eyesToSide;
	public CharacterName characterName;

	private bool isShowing;
	private bool isIdling;
	private bool speechInterrupted;
	private Action onEnterComplete;
	private Action onExitComplete;
	private Coroutine talkExitRoutine;
	private Coroutine waitThenStopTalkingRoutine;
	private Voice voice;
	private InteractionLock interactionLock;

	void Awake()
	{
		blink.enabled = false;
		eyesToSide.enabled = false;

		// Voice and InteractionLock are added at runtime, so the character object does not need to
		// carry them already.
		voice = gameObject.AddComponent<Voice> ();
		interactionLock = gameObject.AddComponent<InteractionLock> ();

		//Needs this special case since main menu is usually loaded asynchronously
		if (SceneTransitionManager.CurrentSceneIsMainMenu () && !MainMenu.MenuStartsInUpPosition () && !SelectInventionMenu.WillStartOpen ()) {
			SnapToInPosition ();
		}
	}

	public InteractionLock Lock {
		get {
			return interactionLock;
		}
	}
		

	public void OnPointerClick (PointerEventData eventData)
	{
		// Raised on every click, even when the reaction below is skipped.
		InventionEventManager.Instance.ThrowCharacterClickedEvent (characterName);
			
		//Not during animation AND only reacts on main menu
		if (SceneTransitionManager.CurrentSceneIsMainMenu () && !interactionLock.IsLocked) {
			StartCoroutine (ReactToClickRoutine ());
		}
	}

	public void Enter(Action onComplete = null)
	{
		// A later Enter replaces a callback that has not run yet.
		onEnterComplete = onComplete;
		animator.SetBool ("isShowing", true);
		isShowing = true;
		StartIdleRoutine ();
	}

	public void OnEnterComplete()
	{
		if(onEnterComplete != null)
	  		onEnterComplete ();
	}

	public void Exit(Action onComplete = null)
	{
		onExitComplete = onComplete;
		animator.SetBool ("isShowing", false);
		// The idle routine sees isShowing false and ends on its next frame.
		isShowing = false;
	}

	public void OnExitComplete()
	{
		if (onExitComplete != null)
			onExitComplete ();
	}

	public void SnapToInPosition()
	{
		animator.SetBool ("isShowingFromStart", true);
		animator.SetBool ("isShowing", true);
		isShowing = true;
		StartIdleRoutine ();
	}

	public void SnapToOutPosition()
	{
		animator.SetBool ("isShowingFromStart", false);
		animator.SetBool ("isShowing", false);
		isShowing = false;
	}
		
	/// <summary>
	/// If the character is already showing, the current line and its pending exit are cut first so
	/// the new line can replace it.
	/// </summary>
	public void EnterTalkExit(LocalizationKeys lineKey)
	{
		if (!isShowing) {
			// On a fresh entry the line only starts once OnEnterComplete runs the stored callback.
			Enter (() => talkExitRoutine = StartCoroutine (TalkExitRoutine (lineKey)));
		} else {
			StopTalking ();
			if (talkExitRoutine != null)
				StopCoroutine (talkExitRoutine);
			talkExitRoutine = StartCoroutine (TalkExitRoutine (lineKey));
		}
	}

	System.Collections.IEnumerator TalkExitRoutine(LocalizationKeys lineKey)
	{
		// With a missing clip the length is 0, so the character exits right after the line is
		// requested.
		float lengthOfLine = Talk (lineKey);
		yield return new WaitForSeconds (lengthOfLine);
		Exit (null);
	}
		
	public float Talk(LocalizationKeys lineKey)
	{
		var lineLength = voice.PlayVoiceClip (characterName, lineKey);
		// A missing clip returns 0, so there is no speaking animation or subtitle, and callers
		// wait zero seconds.
		if (lineLength > 0) {
			animator.SetBool ("isSpeaking", true);
			speechInterrupted = false;
			// The speaking animation and the subtitle stop when the clip ends or when StopTalking
			// is called; the previous line's wait is stopped, so it cannot end this line early.
			if (waitThenStopTalkingRoutine != null)
				StopCoroutine (waitThenStopTalkingRoutine);
			waitThenStopTalkingRoutine = StartCoroutine (WaitThenStopTalkingRoutine (lineLength));
			GameEventUI.Instance.textPanel.SetText (lineKey);
			GameEventUI.Instance.textPanel.Show (true, true);
		}
		return lineLength;
	}

	System.Collections.IEnumerator WaitThenStopTalkingRoutine(float waitTime)
	{
		// Counting frames by hand, instead of using WaitForSeconds, lets StopTalking's flag end
		// the wait early; for example, a 2.5 s line ends after about 2.5 s or on the first frame
		// after StopTalking.
		while (waitTime > 0 && !speechInterrupted) {
			yield return null;
			waitTime -= Time.deltaTime;
		}
		// Each routine hides the subtitle panel when it ends, even if the other character's line has
		// since taken over.
		animator.SetBool ("isSpeaking", false);
		GameEventUI.Instance.textPanel.Show (false, true);
	}

	public void StopTalking()
	{
		// Only the flag is set here; the wait routine hides the subtitle on its next frame.
		speechInterrupted = true;
		animator.SetBool ("isSpeaking", false);
		voice.Stop ();
	}
		
	System.Collections.IEnumerator ReactToClickRoutine()
	{ 
		// For Findus the key is "FindusReactionLock"; while it is held TryTakeLock fails, so a
		// second tap during the reaction does nothing.
		string reactionLock = characterName.ToString() + "ReactionLock";
		if (interactionLock.TryTakeLock (reactionLock)) {
			float waitTime = voice.PlayUnlocalizedVoiceClip (SFX.LoadRandomCharacterClickSound (characterName));
			animator.SetBool ("isSpeaking", true);
			yield return new WaitForSeconds (waitTime);
			animator.SetBool ("isSpeaking", false);
			interactionLock.Unlock (reactionLock);
		}
	}

	public void SetEyesForward(bool lookForward)
	{
		eyesToSide.enabled = !lookForward;
	}
		
	void StartIdleRoutine()
	{
		if (!isIdling) {
			isIdling = true;
			StartCoroutine (IdleRoutine ());
		}
	}

	System.Collections.IEnumerator IdleRoutine()
	{
		// Blinks come every 2–5 s and tail flicks every 3–6 s, each interval drawn at random.
		float blinkTimer = UnityEngine.Random.Range (2f, 5f);
		float tailTimer = UnityEngine.Random.Range (3f, 6f);

		while (isShowing) {
			if (blinkTimer <= 0) {
				// The integer Random.Range excludes its maximum, so each blink burst is 1 or 2
				// blinks.
				StartCoroutine (BlinkRoutine (UnityEngine.Random.Range (1, 3)));
				blinkTimer = UnityEngine.Random.Range (2f, 5f);
			}
			blinkTimer -= Time.deltaTime;

			if (characterName == CharacterName.Findus) {
				if (tailTimer <= 0) {
					animator.SetTrigger ("TailFlick");
					tailTimer = UnityEngine.Random.Range (3f, 6f);
				}
				tailTimer -= Time.deltaTime;
			}

			yield return null;
		}
		// Clearing the flag lets a later Enter or SnapToInPosition start a new idle routine.
		isIdling = false;
	}

	public bool IsShowing()
	{
		return isShowing;
	}

	System.Collections.IEnumerator BlinkRoutine(int nrofBlinks)
	{
		int i = 0;
		// Each blink is 0.3 s closed and then 0.15 s open, so two blinks take 0.9 s.
		while (i < nrofBlinks) {
			blink.enabled = true;
			yield return new WaitForSeconds (0.3f);
			blink.enabled = false;
			yield return new WaitForSeconds (0.15f);
			i++;
		}
	}
}
