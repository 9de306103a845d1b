/// <summary>
/// The two characters; their names also build sound and object names.
/// </summary>
public enum CharacterName {
	Pettson,
	Findus
}
