/*
 * Wraps Unity Analytics custom events. One variant sends a named parameter, and another sends only
 * once across runs by keeping a flag in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public static class AnalyticsBase {
	private const string oneShotEventPPKeyPrefix = "OneShotEventSent_";

	public static void AnalyticsEvent(string eventName, Dictionary<string, object> parameters) {
		// Null parameters use the name-only overload.
		if(parameters == null) {
			Analytics.CustomEvent(eventName);
		} else {
			Analytics.CustomEvent(eventName, parameters);
		}
	}

	public static void SimpleEvent(string eventName, string parameterName, string value) {
		// Sends a single name-value pair.
		AnalyticsEvent(eventName, new Dictionary<string, object> { { parameterName, value } });
	}

	/// <summary>
	/// Sends only the first time ever; the flag is kept in PlayerPrefs. Returns whether it sent.
	/// </summary>
	public static bool OneShotEvent(string eventName, Dictionary<string, object> parameters) {
		// Each event name gets its own flag key.
		string ppKey = oneShotEventPPKeyPrefix + eventName;
		if(PlayerPrefs.GetInt(ppKey, 0) == 1) {
			return false;
		}
		// The flag is saved before the event is sent.
		PlayerPrefs.SetInt(ppKey, 1);
		PlayerPrefs.Save();
		AnalyticsEvent(eventName, parameters);
		return true;
	}
}
