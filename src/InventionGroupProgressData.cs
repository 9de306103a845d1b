/*
 * Tracks which named inventions of one group are completed. The group counts as complete when the
 * number of distinct completed names equals the group size taken from InventionMapper.
 */
using System.Collections.Generic;

public class InventionGroupProgressData
{
	public InventionGroupType groupType;
	public int nrofInventionsInGroup;
	public List<string> completedInventions;

    public InventionGroupProgressData() { }

	public InventionGroupProgressData(InventionGroupType type)
	{
		groupType = type;
		nrofInventionsInGroup = InventionMapper.GetNrofInventionsInGroup(groupType);
		completedInventions = new List<string>();
	}

	public void AddCompletedInvention(string inventionName)
	{
		// Skipping duplicates keeps the count comparison exact.
		if (!completedInventions.Contains(inventionName))
		{
			completedInventions.Add(inventionName);
		}
	}

	public bool HaveAllInventionsBeenCompleted()
	{
		// The parameterless constructor leaves the list null, which this treats as not complete.
		return (completedInventions != null && completedInventions.Count == nrofInventionsInGroup);
	}

	public void ClearProgress()
	{
		completedInventions.Clear();	
	}

	public InventionGroupProgressData GetCopy()
	{
		// The copy recomputes nrofInventionsInGroup from the mapper and gets its own list.
		var copy = new InventionGroupProgressData(groupType);
		for(int i=0; i < completedInventions.Count; i++)
		{
			copy.completedInventions.Add(completedInventions[i]);
		}
		return copy;
	}
}
