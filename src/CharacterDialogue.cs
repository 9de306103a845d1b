using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterDialogue : MonoBehaviour
{
	bool interruptDialogue;
	const string characterLockKey = "CharacterDialogueRoutineKey";

	//Used to start the series of lines, returns a the object that executes the dialogue
	public static CharacterDialogue StartDialogue(CharacterLine[] lines, System.Action onComplete = null)
	{
		//start sequence routine
		GameObject obj = new GameObject ("Dialogue");
		CharacterDialogue dialogue = obj.AddComponent<CharacterDialogue> ();
		dialogue.StartCoroutine (dialogue.CharacterDialogueRoutine (lines, onComplete));

		return dialogue;
	}

	public void InterruptDialogue()
	{
		interruptDialogue = true;
	}
		
	private IEnumerator CharacterDialogueRoutine(CharacterLine[] lines, System.Action onComplete)
	{
		interruptDialogue = false;
		// Locking the characters blocks click reactions while the dialogue runs.
		GameEventUI.Instance.TryLockCharacters (characterLockKey);

		//Are the characters already entered?
		bool findusHasEntered = GameEventUI.Instance.findus.IsShowing ();
		bool pettsonHasEntered = GameEventUI.Instance.pettson.IsShowing ();

		//for each line
		for(int i = 0; i < lines.Length; i++)
		{
			//find which character should speak
			if (lines [i].characterName == CharacterName.Pettson) {
				//enter the character
				if (!pettsonHasEntered) {
					yield return StartCoroutine (WaitForCharacterToEnter (CharacterName.Pettson));
					pettsonHasEntered = true;
					if (interruptDialogue)
						break;
				}
				//tell the character to speak the line
				float lineLength = GameEventUI.Instance.pettson.Talk (lines [i].lineKey);
				GameEventUI.Instance.pettson.SetEyesForward (lines [i].eyesForward);
				// The extra 0.1 s leaves a gap between lines; a missing clip makes a line wait
				// only 0.1 s.
				yield return new WaitForSeconds (lineLength + 0.1f);
				if (interruptDialogue)
					break;
			} else {
				//enter the character
				if (!findusHasEntered) {
					yield return StartCoroutine (WaitForCharacterToEnter (CharacterName.Findus));
					findusHasEntered = true;
					if (interruptDialogue)
						break;
				}
				//tell the character to speak the line
				float lineLength = GameEventUI.Instance.findus.Talk (lines [i].lineKey);
				GameEventUI.Instance.findus.SetEyesForward (lines [i].eyesForward);
				yield return new WaitForSeconds (lineLength + 0.1f);
				if (interruptDialogue)
					break;
			}
		}

		// Both locks are released even if the dialogue was interrupted.
		GameEventUI.Instance.pettson.Lock.Unlock (characterLockKey);
		GameEventUI.Instance.findus.Lock.Unlock (characterLockKey);

		//play the end callback
		if (!interruptDialogue) {
			GameEventUI.Instance.pettson.SetEyesForward (true);
			GameEventUI.Instance.findus.SetEyesForward (true);
			if (onComplete != null)
				onComplete ();
		}

		//remove me
		Object.Destroy (gameObject);
	}
		
	private IEnumerator WaitForCharacterToEnter(CharacterName character)
	{
		//enter character
		if (character == CharacterName.Pettson) {
			GameEventUI.Instance.pettson.Enter (null);
		} else {
			GameEventUI.Instance.findus.Enter (null);
		}
		//wait for animation to play
		yield return new WaitForSeconds (0.8f);
	}
}
