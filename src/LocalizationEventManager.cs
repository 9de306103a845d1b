/*
 * Static language-changed event: every subscriber receives the new language, and raising it with
 * no subscribers does nothing.
 */
using UnityEngine;

public static class LocalizationEventManager {
	public delegate void LanguageChangedEventHandler(SystemLanguage newLanguage);
	public static event LanguageChangedEventHandler onLanguageChangedEvent;

	public static void ThrowLanguageChangedEvent(SystemLanguage newLanguage) {
		if(onLanguageChangedEvent != null)
			onLanguageChangedEvent(newLanguage);
	}
}
