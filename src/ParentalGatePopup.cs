/*
 * Asks for a birth year and decides the gate result. Init must be called right after
 * instantiation: it links the owning gate, shows the OK button only when there is no touch
 * keyboard, and takes the back button, which closes the popup. A fail plays the fail animation for
 * delayForFailAnimation seconds before reporting, while a pass reports at once; the popup destroys
 * itself either way.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System;
using DG.Tweening;

public class ParentalGatePopup : MonoBehaviour, IAndroidBackButtonHandler
{
	public Animator windowAnimator;

	[Serializable]
	public class FailedAgeVerificationEvent : UnityEvent {}


	public float delayForFailAnimation;
    public KeyboardText yearOfBirthText;
    public Button okButton;

	private ParentalGate _owner;

	public FailedAgeVerificationEvent _onFailedAgeVerification;

	public void Init(ParentalGate owner)
    {
        okButton.gameObject.SetActive(!TouchScreenKeyboard.isSupported);
		_owner = owner;
		AndroidBackButtonListener.NotifyMe (this);
	}

	public void OnInputCompleted(string input)
	{
		yearOfBirthText.StopTypeRoutine ();

		bool isValid = false;

		// Requires exactly four characters that parse as an int.
		if (input != null && input.Length == 4)
		{
			int yearOfBirth;
			if (Int32.TryParse (input, out yearOfBirth))
			{
				// Age uses calendar years only: a birth year 13 years before the current year
				// passes even before the birthday, and the bounds 13 and 120 are inclusive.
				int age = DateTime.Today.Year - yearOfBirth;
				Debug.Log ("age: " + age);

				isValid = age >= 13 && age <= 120;
			}
			else
			{
				Debug.Log ("fail int.parse: " + input);
			}
		}
		else
		{
			Debug.Log ("fail length: " + input);
		}



		if (!isValid)
		{
			_onFailedAgeVerification.Invoke ();
			StartCoroutine (FailAndCloseRoutine (isValid));
		}
		else
		{
			_owner.OnParentalGateResponse (isValid);
			Destroy (gameObject);
		}
	}

	public IEnumerator FailAndCloseRoutine(bool isValid)
	{
		windowAnimator.SetTrigger ("Fail");
		yield return new WaitForSeconds (delayForFailAnimation);

		_owner.OnParentalGateResponse (isValid);
		Destroy (gameObject);
	}

    public void OnOkButton()
    {
        yearOfBirthText.StopTypeRoutine();
        // Used when there is no touch keyboard; it takes whatever has been typed so far instead of
        // waiting for Return.
        OnInputCompleted(yearOfBirthText.CurrentResultString);
    }

	public void OnClosePopup()
	{
		_owner.OnParentalGateClosed ();
		Destroy (gameObject);
	}

	public void HandleAndroidBackButton ()
	{
		OnClosePopup ();
	}

	private void OnDestroy()
	{
		AndroidBackButtonListener.RemoveMe (this);
	}
}
