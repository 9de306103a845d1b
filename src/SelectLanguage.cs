/*
 * Keeps a toggle group in step with the current localization language. After Start sets the
 * initial toggle, a change turns the first active toggle's name back into a SystemLanguage. If
 * that language differs from the current one, it logs the change to analytics, switches the
 * language and fires the changed event.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SelectLanguage : MonoBehaviour
{
	[Serializable]
	public class OnChangedLanguageEvent : UnityEvent
	{
	}

	public ToggleGroup group;
	public OnChangedLanguageEvent _onChangedLanguage;

	/// <summary>
	/// Ignores toggle callbacks fired while Start sets the initial state.
	/// </summary>
	private bool _isStarted;

	/// <summary>
	/// Marks the toggle named after the current language, among the group's child toggles; toggle
	/// names must match SystemLanguage names.
	/// </summary>
	private void Start()
	{
		string currentLanguageName = Localization.Instance.CurrentLanguage.ToString();

		foreach (var t in group.GetComponentsInChildren<Toggle>())
		{
			t.isOn = t.name == currentLanguageName;
		}

		_isStarted = true;
	}

	public void OnChangedLanguageFlag(bool isOn)
	{
		// Only the toggle turning on acts, so a switch, which also turns one off, is handled once.
		if (_isStarted && isOn)
		{
			Toggle activeToggle = null;
			foreach (var t in group.ActiveToggles())
			{
				activeToggle = t;
				break;
			}

			if (activeToggle != null)
			{
				Debug.Log(activeToggle.name, activeToggle);

				// Throws if a toggle's name is not a SystemLanguage member.
				SystemLanguage selectedLanguage = (SystemLanguage) Enum.Parse(typeof(SystemLanguage), activeToggle.name);

				if (selectedLanguage != Localization.Instance.CurrentLanguage)
				{
                    var parameters = new Dictionary<string, object>
                    {
                        { "fromLanguage", Localization.Instance.CurrentLanguage.ToString() },
                        { "toLanguage", selectedLanguage.ToString() }
                    };
                    AnalyticsBase.AnalyticsEvent("ChangedLanguageSetting", parameters);

					Localization.Instance.SetLanguage(selectedLanguage);
					_onChangedLanguage.Invoke();
				}
			}
		}
	}
}
