/*
 * Runs the opening dialogue between the two characters: a long form the first time and a short
 * form afterwards, with completion of the long form stored in PlayerPrefs. The short intro is cut
 * off when the invention menu opens. A progress reset interrupts any dialogue and removes this
 * component. OnDestroy undoes both event subscriptions, so the static events keep no reference to
 * a destroyed component.
 */
using UnityEngine;
using System;

public class GameIntroductionRoutine : MonoBehaviour {
    private const string longWelcomeCompletedPPKey = "LongWelcomeCompleted";

    private CharacterDialogue dialogue;

    void Start () {
		PI3SettingsWindow.resetProgressEvent += HandleResetProgressEvent;
    }

    public static void ResetIntroFlags() {
        SetLongWelcomeCompleted(false);
    }

    /// <summary>
    /// The flag is saved as soon as the long intro starts, not when it ends, so quitting midway
    /// still counts it as seen.
    /// </summary>
    public void StartLongIntro(Action onComplete) {
        dialogue = CharacterDialogue.StartDialogue(GetLongIntro(), onComplete);
        SetLongWelcomeCompleted(true);
    }

    public void StartShortIntro() {
        dialogue = CharacterDialogue.StartDialogue(GetShortIntro());

		// Subscribes only for the short intro. The handler unsubscribes itself, so it fires once.
		SelectInventionMenu.menuOpenedEvent += HandleOpenMenuEvent;
    }

	public void HandleOpenMenuEvent() {
		SelectInventionMenu.menuOpenedEvent -= HandleOpenMenuEvent;
		InterruptDialogue();
	}

	public void HandleResetProgressEvent() {
		InterruptDialogue();
		Destroy(this);
	}

	/// <summary>
	/// Clears the reference after interrupting, so a second call does nothing.
	/// </summary>
	public void InterruptDialogue() {
		if(dialogue != null) {
			dialogue.InterruptDialogue();
			dialogue = null;
		}
	}

    /// <summary>
    /// Test flags override the stored value, and StartWithCompleteProgress is checked first. A
    /// missing key reads as 0, which means not completed.
    /// </summary>
    public static bool IsLongWelcomeCompleted() {
		if(TESTFLAGS.StartWithCompleteProgress) return true;

		if(TESTFLAGS.AlwaysStartWithFreshProgress) return false;

        return PlayerPrefs.GetInt(longWelcomeCompletedPPKey, 0) == 1;
    }

    /// <summary>
    /// Writes 1 or 0 and saves at once, so the value persists even without a clean exit.
    /// </summary>
    public static void SetLongWelcomeCompleted(bool completed) {
        int value = completed ? 1 : 0;
        PlayerPrefs.SetInt(longWelcomeCompletedPPKey, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Lines alternate between the two characters, starting and ending with Findus.
    /// </summary>
    private CharacterLine[] GetLongIntro() {
        CharacterLine[] lines = new CharacterLine[] {
            new CharacterLine(CharacterName.Findus, LocalizationKeys.LongGameIntro1_Findus),
            new CharacterLine(CharacterName.Pettson, LocalizationKeys.LongGameIntro2_Pettson, false),
            new CharacterLine(CharacterName.Findus, LocalizationKeys.LongGameIntro3_Findus, false),
            new CharacterLine(CharacterName.Pettson, LocalizationKeys.LongGameIntro4_Pettson),
            new CharacterLine(CharacterName.Findus, LocalizationKeys.LongGameIntro5_Findus), 
            new CharacterLine(CharacterName.Pettson, LocalizationKeys.LongGameIntro6_Pettson, false), 
            new CharacterLine(CharacterName.Findus, LocalizationKeys.LongGameIntro7_Findus, false), 
        };

        return lines;
    }

    private CharacterLine[] GetShortIntro() {
        CharacterLine[] lines = new CharacterLine[] {
            new CharacterLine(CharacterName.Pettson, LocalizationKeys.ShortGameIntro1_Pettson),
            new CharacterLine(CharacterName.Findus, LocalizationKeys.ShortGameIntro2_Findus)
        };

        return lines;
    }

	void OnDestroy() {
		SelectInventionMenu.menuOpenedEvent -= HandleOpenMenuEvent;
		PI3SettingsWindow.resetProgressEvent -= HandleResetProgressEvent;
	}
}
