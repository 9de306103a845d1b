/*
 * Drives Findus's spoken guidance during bike assembly. On start it picks an intro line from bike
 * progress, after each attached part it plays encouragement, and when every part is attached it
 * plays a fanfare and a four-line dialogue, then fades to the outro. A static instance lets the
 * static calls from DetachedBikePart reach this object's coroutines. waitAndExitRoutine holds the
 * one pending "wait, then send Findus out" timer, and each new line stops it first so an older
 * timer cannot make Findus leave mid-line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BicycleAssemblyRoutines : MonoBehaviour {

	static BicycleAssemblyRoutines instance = null;

	Coroutine waitAndExitRoutine;

	void Awake()
	{
		// OnAttachedBikePart and OnBikeAssemblyComplete go through this reference, so they depend
		// on this object being alive in the scene.
		instance = this;
		// Once the bike has been completed before, all parts are taken off so it can be assembled
		// again.
		if(ProgressManager.Instance.BikeProgress.IsBikeReplayUnlocked())
			ProgressManager.Instance.BikeProgress.DetachAllBikeParts ();
	}

	// Use this for initialization
	void Start () {

		//Intro
		if (ProgressManager.Instance.BikeProgress.IsAnyBikePartUnlocked()) {
			// The intro line works out like this: exactly one part unlocked and not attached gives
			// the first-part line; several unlocked but not all gives the more-parts line; all
			// unlocked with some unattached gives the last-part line; everything attached, or
			// nothing unlocked, gives the general instruction.
			if (!ProgressManager.Instance.BikeProgress.AreAllUnlockedBikePartsAttached ()) {
				int nrofBikePartsUnlocked = ProgressManager.Instance.BikeProgress.GetNrofUnlockedBikeParts ();

				if (!ProgressManager.Instance.BikeProgress.AreAllBikePartsUnlocked ()) {
					if (nrofBikePartsUnlocked == 1) {
						//first part
						StartCoroutine (IntroductionRoutine (LocalizationKeys.BikeFirstPart_Findus));
					} else {
						//In the process of assembling more parts
						StartCoroutine (IntroductionRoutine (LocalizationKeys.BikeMoreParts_Findus));
					}
				} else {
					//last part
					StartCoroutine(IntroductionRoutine(LocalizationKeys.BikeLastPart_Findus));
				}
			} else {
				//all parts are used - every time after bike is assembled
				StartCoroutine(IntroductionRoutine(LocalizationKeys.BikeInstruction_Findus));
			}
		} else {
			//No parts are unlocked - recreating the bike from Inventor's Journel
			StartCoroutine(IntroductionRoutine(LocalizationKeys.BikeInstruction_Findus));
		}
	}

	//
	//INTRODUCTION
	//
	IEnumerator IntroductionRoutine(LocalizationKeys lineKey)
	{
		GameEventUI.Instance.findus.Enter (null);
		// Gives the entry animation time before Findus starts speaking.
		yield return new WaitForSeconds (0.75f);
		// Talk returns the clip length in seconds, or 0 for a missing clip, and that sets how long
		// Findus stays before exiting.
		float waitTime = GameEventUI.Instance.findus.Talk (lineKey);
		waitAndExitRoutine = StartCoroutine (WaitAndExitRoutine (waitTime));
	}

	void StopWaitAndExitRoutine ()
	{
		if (waitAndExitRoutine != null) {
			StopCoroutine (waitAndExitRoutine);
			waitAndExitRoutine = null;
		}
	}

	//
	//INVENTION COMPLETE
	//
	public static void OnAttachedBikePart ()
	{
		// Any intro or earlier encouragement timer and speech are cut before the new line starts.
		instance.StopWaitAndExitRoutine ();
		GameEventUI.Instance.findus.StopTalking ();
		if (GameEventUI.Instance.findus.IsShowing ()) {
			float time = GameEventUI.Instance.findus.Talk (LocalizationKeys.Encouragement1_Findus);
			instance.waitAndExitRoutine = instance.StartCoroutine (instance.WaitAndExitRoutine(time));
		} else {
			// If Findus has already left, the line is deferred to the entry callback so it starts
			// only once Findus is back on screen.
			GameEventUI.Instance.findus.Enter (()=>{
				float time = GameEventUI.Instance.findus.Talk (LocalizationKeys.Encouragement1_Findus);
				instance.waitAndExitRoutine = instance.StartCoroutine (instance.WaitAndExitRoutine(time));
			});
		}
	}

	IEnumerator WaitAndExitRoutine(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		GameEventUI.Instance.findus.Exit (null);
		// Clearing the field lets StopWaitAndExitRoutine skip a routine that has already finished.
		waitAndExitRoutine = null;
	}

	//
	//BIKE USAGE COMPLETE
	//
	public static void OnBikeAssemblyComplete ()
	{
		PI3Analytics.OnCompletedBike ();
		//Play fanfare
		AudioManager.Instance.PlaySFX(SFX.Load("BikeCompleteFanfare"));

		instance.StopWaitAndExitRoutine ();
		GameEventUI.Instance.findus.StopTalking ();
		// CharacterDialogue runs StartOutro only when the dialogue is not interrupted.
		CharacterDialogue.StartDialogue (GetBikeCompleteDialogue(), StartOutro);
	}

	static CharacterLine[] GetBikeCompleteDialogue()
	{
		// The third argument sets eyes forward: the first two lines face forward and the last two
		// look to the side.
		CharacterLine[] lines = new CharacterLine[] {
			new CharacterLine(CharacterName.Findus, LocalizationKeys.BikeCompleted1_Findus, true),
			new CharacterLine(CharacterName.Pettson, LocalizationKeys.BikeCompleted2_Pettson, true),
			new CharacterLine(CharacterName.Findus, LocalizationKeys.BikeCompleted3_Findus, false),
			new CharacterLine(CharacterName.Pettson, LocalizationKeys.BikeCompleted4_Pettson, false)
		};
		return lines;
	}

	public static void StartOutro()
	{
		//Fade
		Fade.FadeScreen(0f, 1f, 1f, Color.black, ()=>SceneTransitionManager.StartOutro());
	}

	void OnDestroy()
	{
		// Releases the static reference when this scene object is destroyed.
		instance = null;
	}
}
