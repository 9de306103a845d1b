// Example host: the prefabs that the game loads from Resources or takes as fields.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Registers with Host a builder under each prefab name or path the game asks for. Confirm builds
/// both yes/no popups from one layout. Keypad lays out ten digit keys plus backspace and OK.
/// GatePopup builds the parental gate window, whose year field reports completed input to the
/// popup.
/// </summary>
static class Prefabs {
	/// <summary>
	/// The scenes load this same path for UIStarGlitter's star prefab.
	/// </summary>
	public const string Star = "Prefabs/Star";

	public static void Register() {
		// Pooled sources are plain AudioSources. Program.Show hides silent "(Clone)" sources with
		// no children.
		Host.RegisterPrefab("Pooled2DAudioSource", () => Make.Add<AudioSource>("Pooled2DAudioSource").gameObject);
		Host.RegisterPrefab(Star, () => Make.Img("Star", null).gameObject);
		Host.RegisterPrefab("Prefabs/ExitPopup", () => Confirm("ExitPopup", "Leave the invention?"));
		Host.RegisterPrefab("Prefabs/ResetProgressPopup", () => Confirm("ResetProgressPopup", "Forget all finished inventions and bike parts?"));
		Host.RegisterPrefab("Keypad", Keypad);
		Host.RegisterPrefab("ParentalGatePopup", GatePopup);
	}

	static GameObject Confirm(string name, string question) {
		ConfirmPopup popup = Make.Add<ConfirmPopup>(name);
		popup.screenOverlay = Make.Btn("Overlay", popup.transform, 0, 0);
		popup.popupWindow = Make.Img("Window", popup.transform).GetComponent<RectTransform>();
		Make.Txt("Question", popup.popupWindow, question, 0, 100);
		popup.confirmButton = Make.Btn("Confirm", popup.popupWindow, -150, -100);
		popup.cancelButton = Make.Btn("Cancel", popup.popupWindow, 150, -100);
		return popup.gameObject;
	}

	static GameObject Keypad() {
		Keypad keypad = Make.Add<Keypad>("Keypad", null, 0, -250);
		keypad.audioSource = keypad.gameObject.AddComponent<AudioSource>();
		keypad.keyPressClip = Make.Sfx("KeyPress");
		for(int digit = 0; digit < 10; digit++) {
			// Digits 1 to 9 take slots 0 to 8 and digit 0 takes slot 10, giving a 3-wide phone
			// layout. Example: 0 → slot 10 → x 10 % 3 × 100 - 100 = 0, y 150 - 3 × 100 = -150,
			// between backspace and OK.
			int index = digit == 0 ? 10 : digit - 1;
			Button key = Make.Btn("Key" + digit, keypad.transform, index % 3 * 100 - 100, 150 - index / 3 * 100);
			// A click carries no argument, so a PersistentCall sends NumberButtonPressed with this
			// key's digit to the keypad.
			key.onClick.AddListener(PersistentCall.On(key.gameObject, keypad.gameObject, "NumberButtonPressed", digit).Run);
		}
		Make.Btn("KeyBackspace", keypad.transform, -100, -150, keypad.BackspacePressed);
		Make.Btn("KeyOk", keypad.transform, 100, -150, keypad.OkPressed);
		return keypad.gameObject;
	}

	static GameObject GatePopup() {
		ParentalGatePopup popup = Make.Add<ParentalGatePopup>("ParentalGatePopup");
		// The 1-second delay equals the length of the Fail clip.
		popup.delayForFailAnimation = 1;
		popup._onFailedAgeVerification = new ParentalGatePopup.FailedAgeVerificationEvent();
		GameObject window = Make.Img("GateWindow", popup.transform).gameObject;
		popup.windowAnimator = Make.Anim(window, Make.Clip("Fail", 1));
		Make.Txt("GateQuestion", window.transform, "For grown-ups: your year of birth?", 0, 150);

		KeyboardText year = Make.Add<KeyboardText>("YearOfBirth", window.transform, 0, 50);
		// Input is limited to four characters, a year.
		year.limitInputLength = 4;
		year.windowPositionTransform = window.GetComponent<RectTransform>();
		year._onInputCompleted = new KeyboardText.CompletedKeyboardInputEvent();
		year._onInputCancelled = new KeyboardText.CancelledKeyboardInputEvent();
		// Only completed input is listened for; cancelling has no listener.
		year._onInputCompleted.AddListener(popup.OnInputCompleted);
		EventTrigger.Entry startTyping = new EventTrigger.Entry();
		startTyping.callback.AddListener(PersistentCall.On(year.gameObject, year.gameObject, "TypeNumberInput", true).Run);
		// This expects the YearOfBirth object to already carry an EventTrigger, since none is
		// added here. The entry sends TypeNumberInput with true to the field itself.
		year.GetComponent<EventTrigger>().triggers.Add(startTyping);
		popup.yearOfBirthText = year;

		popup.okButton = Make.Btn("OK", window.transform, 0, -100, popup.OnOkButton);
		Make.Btn("CloseGate", window.transform, 300, 200, popup.OnClosePopup);
		return popup.gameObject;
	}
}
