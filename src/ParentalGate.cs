/*
 * Puts an action behind an age check. DoAgeVerification fires the unlocked event at once if a
 * check has already passed. Otherwise it opens a popup that reports back later through
 * OnParentalGateResponse or OnParentalGateClosed.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class ParentalGate : MonoBehaviour
{
	/// <summary>
	/// Static, so one pass unlocks every gate until any ParentalGate is destroyed.
	/// </summary>
	private static bool _unlocked = false;

	[Serializable]
	public class UnlockedParentalGateEvent : UnityEvent
	{}

	[Serializable]
	public class ClosedParentalGateEvent : UnityEvent
	{}

	public UnlockedParentalGateEvent _onUnlockedGate;
	public ClosedParentalGateEvent _onClosedGate;


	public void DoAgeVerification ()
	{
		if (_unlocked)
		{
			_onUnlockedGate.Invoke ();
		}
		else
		{
			ParentalGatePopup popup = Instantiate<ParentalGatePopup> (Resources.Load<ParentalGatePopup> ("ParentalGatePopup"));
			popup.Init (this);
		}
	}

	public void OnParentalGateResponse(bool isSuccess)
	{
        var parameters = new Dictionary<string, object>
        {
            { "success", isSuccess }
        };
        // Each outcome, pass or fail, is sent to analytics before the matching event fires.
        AnalyticsBase.AnalyticsEvent("UsedParentalGate", parameters);

		if (isSuccess)
		{
			_unlocked = true;
			Debug.Log ("unlocked gate");
			_onUnlockedGate.Invoke ();
		}
		else
		{
			Debug.Log ("closed gate");
			_onClosedGate.Invoke ();
		}
	}

	public void OnParentalGateClosed()
	{
		_onClosedGate.Invoke ();
	}

	private void OnDestroy ()
	{
		if (_unlocked)
		{
			_unlocked = false;
		}
	}
}
