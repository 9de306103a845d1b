/*
 * Holds one dialogue line: the speaker, the localized line key, and whether the eyes face forward,
 * which defaults to true.
 */
using UnityEngine;

public struct CharacterLine
{
	public CharacterName characterName;
	public LocalizationKeys lineKey;
	public bool eyesForward;

	public CharacterLine(CharacterName character, LocalizationKeys line, bool eyesLookForward = true)
	{
		characterName = character;
		lineKey = line;
		eyesForward = eyesLookForward;
	}
}
