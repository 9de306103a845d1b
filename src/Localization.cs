using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The lines of text in every language, read from the tab-separated Resources text "Localization":
/// a header row "Key", then one column per language, then one row per key.
/// </summary>
public class Localization {
	private const string textResourceName = "Localization";
	private const string languagePPKey = "PI3SelectedLanguagePPKey";

	private static Localization instance = null;
	public static Localization Instance {
		get {
			if(instance == null) {
				instance = new Localization();
			}
			return instance;
		}
	}

	private List<SystemLanguage> languageColumns = new List<SystemLanguage>();
	private Dictionary<string, string[]> lines = new Dictionary<string, string[]>();

	private Localization() {
		TextAsset textAsset = Resources.Load<TextAsset>(textResourceName);
		if(textAsset == null) {
			Debug.LogError("Localization text not found in Resources: " + textResourceName);
			return;
		}

		string[] rows = textAsset.text.Split('\n');
		string[] header = rows[0].TrimEnd('\r').Split('\t');
		for(int i = 1; i < header.Length; i++) {
			languageColumns.Add((SystemLanguage)Enum.Parse(typeof(SystemLanguage), header[i].Trim()));
		}
		for(int i = 1; i < rows.Length; i++) {
			string[] cells = rows[i].TrimEnd('\r').Split('\t');
			if(cells[0].Length > 0) {
				lines[cells[0]] = cells;
			}
		}
	}

	/// <summary>
	/// The language the player chose, else the device language where the text has it, else English.
	/// </summary>
	public SystemLanguage CurrentLanguage {
		get {
			int storedLanguage = PlayerPrefs.GetInt(languagePPKey, -1);
			if(storedLanguage >= 0) {
				return (SystemLanguage)storedLanguage;
			}
			if(languageColumns.Contains(Application.systemLanguage)) {
				return Application.systemLanguage;
			}
			return SystemLanguage.English;
		}
	}

	public void SetLanguage(SystemLanguage language) {
		PlayerPrefs.SetInt(languagePPKey, (int)language);
		PlayerPrefs.Save();
		LocalizationEventManager.ThrowLanguageChangedEvent(language);
	}

	/// <summary>
	/// The key's line in the current language, or null when there is none.
	/// </summary>
	public string Localize(string key) {
		string[] cells;
		int column = languageColumns.IndexOf(CurrentLanguage) + 1;
		if(column > 0 && lines.TryGetValue(key, out cells) && column < cells.Length && cells[column].Length > 0) {
			return cells[column];
		}
		return null;
	}
}
