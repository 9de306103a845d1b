/*
 * Holds invention completion per group in a map from group to its progress data, loaded on
 * construction and written with SaveProgress. Loading uses complete test data, the save file, or
 * fresh data. After any of these paths every group except None has an entry, which the lookup
 * methods rely on when they index the map without checking. The query and navigation methods
 * resolve invention names to groups through InventionMapper and walk each group's names in their
 * listed order.
 */
using System;
using System.Collections.Generic;

public class LevelProgressData
{
    private const string saveFileName = "PI3ProgressData";
	private Dictionary<InventionGroupType, InventionGroupProgressData> progressDataMap;


    public LevelProgressData()
    {
        LoadProgressData();
    }

    private void LoadProgressData()
    {
        progressDataMap = new Dictionary<InventionGroupType, InventionGroupProgressData>();

        if (TESTFLAGS.StartWithCompleteProgress)
        {
            CreateCompleteProgressDataMap();
        }
        else if (!TESTFLAGS.AlwaysStartWithFreshProgress && WonderIO.FileExists(saveFileName))
        {
            try
            {
                List<InventionGroupProgressData> progressDataList = WonderIO.LoadObject<List<InventionGroupProgressData>>(saveFileName);
                // A group missing from the save file starts fresh. Duplicate groups throw here and
                // fall back to fresh progress.
                CreateProgressDataMapFromList(progressDataList);
                CreateFreshProgressDataMap();
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex.Message);
                // Removes any groups already added from the partial list before refilling, so
                // nothing from the failed file survives.
                progressDataMap.Clear();
                CreateFreshProgressDataMap();
            }
        }
        else
        {
            CreateFreshProgressDataMap();
        }
        
    }

	private void CreateCompleteProgressDataMap()
	{
        InventionGroupType[] inventionGroups = (InventionGroupType[])System.Enum.GetValues(typeof(InventionGroupType));

		for(int i=0; i < inventionGroups.Length; i++)
		{
			if(inventionGroups[i] != InventionGroupType.None)
			{
				InventionGroupProgressData groupData = new InventionGroupProgressData(inventionGroups[i]);
                // Marks every invention complete by assigning the mapper's own list for the group,
                // so this group data shares that list object.
                groupData.completedInventions = InventionMapper.GetInventionsInGroup(inventionGroups[i]);
				progressDataMap.Add(inventionGroups[i], groupData);
			}
		}
	}

    /// <summary>
    /// Adds fresh progress for each group that has no entry yet.
    /// </summary>
    private void CreateFreshProgressDataMap()
	{
        InventionGroupType[] inventionGroups = (InventionGroupType[])System.Enum.GetValues(typeof(InventionGroupType));

		for(int i=0; i < inventionGroups.Length; i++)
		{
			if(inventionGroups[i] != InventionGroupType.None && !progressDataMap.ContainsKey(inventionGroups[i]))
			{
				InventionGroupProgressData groupData = new InventionGroupProgressData(inventionGroups[i]);
				progressDataMap.Add(inventionGroups[i], groupData);
			}
		}
	}

    private void CreateProgressDataMapFromList(List<InventionGroupProgressData> progressDataList)
    {
        for (int i = 0; i < progressDataList.Count; i++)
        {
            // Keyed by each item's own groupType, so an item's position in the file does not
            // matter.
            progressDataMap.Add(progressDataList[i].groupType, progressDataList[i]);
        }
    }

    public void SaveProgress()
	{
        List<InventionGroupProgressData> progressDataList = new List<InventionGroupProgressData>();
		foreach(KeyValuePair<InventionGroupType, InventionGroupProgressData> progressGroup in progressDataMap)
		{
			// Each group is written as a copy whose size field is recomputed from InventionMapper.
			progressDataList.Add(progressGroup.Value.GetCopy());
		}

        WonderIO.SaveObject<List<InventionGroupProgressData>>(progressDataList, saveFileName);
	}

	public bool HasInventionBeenCompleted(string inventionName)
	{
		// An unknown name maps to None and yields false without touching the map.
		InventionGroupType groupType = InventionMapper.GetGroupOfInvention(inventionName);
		if(groupType != InventionGroupType.None)
		{
			return progressDataMap[groupType].completedInventions.Contains(inventionName);
		}
		return false;
	}

	public bool HasInventionGroupBeenCompleted(InventionGroupType inventionGroup)
	{
		if(inventionGroup != InventionGroupType.None)
		{
			return progressDataMap[inventionGroup].HaveAllInventionsBeenCompleted();
		}
		return false;
	}

	public bool HasAllInventionGroupsBeenCompleted()
	{
        InventionGroupType[] inventionGroups = (InventionGroupType[])System.Enum.GetValues(typeof(InventionGroupType));

		for(int i=0; i < inventionGroups.Length; i++)
		{
			if(inventionGroups[i] != InventionGroupType.None && !HasInventionGroupBeenCompleted(inventionGroups[i]))
			{
                return false;
			}
		}
		return true;
	}

	public void SetInventionComplete(string inventionName)
	{
		InventionGroupType groupType = InventionMapper.GetGroupOfInvention(inventionName);
		// Expects a name known to InventionMapper: an unknown one resolves to None, for which the
		// create methods add no entry.
		progressDataMap[groupType].AddCompletedInvention(inventionName);
	}

	public void ClearProgress()
	{
		progressDataMap.Clear();
		CreateFreshProgressDataMap();
	}

	public bool GetFirstInventionInGroup(out string invention, InventionGroupType groupType, bool firstUnfinished)
	{
		invention = string.Empty;
       
		List<string> inventionsInGroup = InventionMapper.GetInventionsInGroup(groupType);
		// With firstUnfinished set and the group incomplete, this returns the first unfinished
		// name in list order, e.g. GardenDung when only GardenPotatoes is done. Otherwise,
		// including when the group is complete, it returns the group's first name, which needs a
		// non-empty group.
		if(firstUnfinished && !HasInventionGroupBeenCompleted(groupType))
		{
			for(int i = 0; i < inventionsInGroup.Count; i++)
			{
				if(!HasInventionBeenCompleted(inventionsInGroup[i]))
				{
					invention = inventionsInGroup[i];
					return true;
				}
			}
		}
		else
		{
			invention = inventionsInGroup[0];
			return true;
		}

		return false;
	}

	public bool GetNextInventionInGroup(out string invention, string currentInvention, bool nextUnfinished)			
	{
		invention = string.Empty;
		// An unknown current name resolves to None, whose empty list makes the method return
		// false.
		InventionGroupType groupType = InventionMapper.GetGroupOfInvention(currentInvention);
	  
		List<string> inventionsInGroup = InventionMapper.GetInventionsInGroup(groupType);
		for(int i = 0; i < inventionsInGroup.Count; i++)
		{
			// The unfinished search starts at the top of the list, not after currentInvention, and
			// skips only the current name: with LakePike unfinished and LakeElectricity current it
			// returns LakePike.
			if(nextUnfinished && inventionsInGroup[i] != currentInvention && !HasInventionBeenCompleted(inventionsInGroup[i]))
			{
				invention = inventionsInGroup[i];
				return true;
			}
			else if(!nextUnfinished && inventionsInGroup[i] == currentInvention)
			{
				// In sequential mode the last invention of a group has no successor, so this
				// returns false rather than wrapping.
				if(i+1 < inventionsInGroup.Count)
				{
					invention = inventionsInGroup[i+1];
					return true;
				}
				return false;
			}
		}
		return false;
	}

    public InventionGroupType GetNextInventionGroup(InventionGroupType currentGroup)
    {
        // Enum.GetValues lists values sorted by underlying value; the next group is the following
        // value, wrapping to the first and skipping None. A group not in the enum gives None.
        InventionGroupType[] inventionGroups = (InventionGroupType[])System.Enum.GetValues(typeof(InventionGroupType));

        for (int i = 0; i < inventionGroups.Length; i++)
        {
            if (inventionGroups[i] == currentGroup)
            {
                // Next group is this if != None, otherwise wrap back to first
                int nextIndex = (i < inventionGroups.Length - 1) ? i + 1 : 0;

                if(inventionGroups[nextIndex] == InventionGroupType.None)
                {
                    // None doesn't count, iterate again
                    nextIndex = (nextIndex < inventionGroups.Length - 1) ? nextIndex + 1 : 0;
                }

                return inventionGroups[nextIndex];
            }
        }

        return InventionGroupType.None;
    }
}
