/*
 * Added as a component to introduce the current invention. The character enters and gives a
 * general tutorial speech, but only while the static flag is still set; then the speech bubble
 * shows the scene's instruction. The routine ends and removes itself when the speech bubble is
 * clicked, a component is picked up or that character is clicked. The static tutorial flag is
 * shared by all instances until ResetTutorialFlag sets it again.
 */
using UnityEngine;
using System.Collections;
using System;

public class IntroduceInventionRoutine : MonoBehaviour {
	
	private static bool startWithTutorialSpeech = true;

	private bool introductionInterrupted = false;
	
	private GameEventUI eventUI;

    public static void ResetTutorialFlag() {
        startWithTutorialSpeech = true;
    }

    void Start () {
        eventUI = GameEventUI.Instance;

		eventUI.pettson.Enter(OnPettsonEntered);
    }

	public void OnPettsonEntered() {
		if(startWithTutorialSpeech && !TESTFLAGS.StartWithCompleteProgress) {
			StartCoroutine(TutorialRoutine());
		} else {
			ShowInventionObjective();
		}
	}

	private IEnumerator TutorialRoutine() {
		// Cleared at the start, so an interrupted tutorial is not replayed next time.
		startWithTutorialSpeech = false;

		float speechLength = eventUI.pettson.Talk(LocalizationKeys.GeneralInstruction_Pettson);
        
        speechLength += 1f; // Just to make the waiting for end-of-speech time a bit longer.

		// Counts down the speech length plus one second, and stops early if the introduction was
		// interrupted.
		while(speechLength > 0f && !introductionInterrupted ) {
			yield return null;

			speechLength -= Time.deltaTime;
		}

		if(!introductionInterrupted ) {
			ShowInventionObjective();
		}
	}

	public void ShowInventionObjective() {
        eventUI.speechBubble.ShowSpeechBubble(true);

		// Builds the enum name from the scene name: a scene named X gives "Instruction_Pettson_X".
		// Enum.Parse throws if no such member exists.
		string key = "Instruction_Pettson_" + SceneTransitionManager.CurrentSceneName;
		LocalizationKeys instructionKey = (LocalizationKeys) Enum.Parse(typeof(LocalizationKeys), key);
		eventUI.pettson.Talk(instructionKey);

		ListenForEventsToEndRoutine(true);
	}

	private void ListenForEventsToEndRoutine(bool listen) {
		if(listen) {
			InventionEventManager.Instance.speechBubbleClickedEvent += EndIntroduction;
			InventionEventManager.Instance.pickedUpComponentEvent += EndIntroduction;
			InventionEventManager.Instance.characterClickedEvent += EndOnClickedPettson;
		} else {
			InventionEventManager.Instance.speechBubbleClickedEvent -= EndIntroduction;
			InventionEventManager.Instance.pickedUpComponentEvent -= EndIntroduction;
			InventionEventManager.Instance.characterClickedEvent -= EndOnClickedPettson;
		}
	}

	public void EndOnClickedPettson(CharacterName character) {
		if(character == CharacterName.Pettson)
			EndIntroduction ();
	}

	/// <summary>
	/// Unsubscribes first, so later events do not call back into a component being destroyed.
	/// </summary>
	public void EndIntroduction () {
		ListenForEventsToEndRoutine(false);
        introductionInterrupted = true;

		eventUI.speechBubble.ShowSpeechBubble(false);
		eventUI.pettson.StopTalking ();
		eventUI.pettson.Exit ();

        Destroy(this);
	}
}
