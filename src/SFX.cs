/*
 * Loads sound clips from the SFX folder under Resources by name. It also picks one of three
 * numbered click clips for a character.
 */
using UnityEngine;

public static class SFX {
	private const string sfxPath = "SFX/";
	private const int nrofCharacterClickSounds = 3;

	public static AudioClip Load(string name) {
		return Resources.Load<AudioClip>(sfxPath + name);
	}

	/// <summary>
	/// Loads one of SFX/PettsonClick1..3 or SFX/FindusClick1..3.
	/// </summary>
	public static AudioClip LoadRandomCharacterClickSound(CharacterName character) {
		// Random.Range with ints excludes the upper bound, so the number is 1, 2 or 3.
		int number = Random.Range(1, nrofCharacterClickSounds + 1);
		return Load(character.ToString() + "Click" + number);
	}
}
