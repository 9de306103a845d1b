/// <summary>
/// The areas of the game. None comes first and is skipped wherever the groups are walked in order.
/// </summary>
public enum InventionGroupType {
	None,
	Kitchen,
	Garden,
	Lake,
	Henhouse,
	Woodshed,
	Tree
}
