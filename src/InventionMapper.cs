/*
 * Maps invention names to their groups. A static constructor fills the group-to-names table with
 * six named inventions per group. The reverse name-to-group table is built from it on the first
 * GetGroupOfInvention call and reused afterwards. Unknown names and groups resolve to None, an
 * empty list or zero.
 */
using System.Collections.Generic;

public class InventionMapper
{
    static Dictionary<string, InventionGroupType> inventionNameToGroupTypeMap = null;
	static Dictionary<InventionGroupType, List<string>> inventionsInGroupMap;

    static InventionMapper()
    {
        inventionsInGroupMap = new Dictionary<InventionGroupType, List<string>>
			{
				{InventionGroupType.Garden, new List<string>
					{
						"GardenPotatoes",
						"GardenDung",
						"GardenCarrot",
						"GardenBeetroot",
						"GardenTomato",
						"GardenFlower"
					}
				},
                {InventionGroupType.Henhouse, new List<string>
					{
						"HenhouseEggCollection",
						"HenhouseFeatherCollection",
						"HenhouseShower",
						"HenhouseEggpaint",
						"HenhouseKnitting",
						"HenhouseTheater"
					}
				},
				{InventionGroupType.Kitchen, new List<string>
					{
						"KitchenBun",
						"KitchenSkiing",
						"KitchenKing",
						"KitchenBath",
						"KitchenCoffee",
						"KitchenWashingMachine"
					} 
				}, 
				{InventionGroupType.Lake, new List<string>
					{
						"LakePike",
						"LakeHookStuck",
						"LakeElectricity",
						"LakeGrammophone",
						"LakeLovers",
						"LakeDiver"
					}
				}, 
				{InventionGroupType.Woodshed, new List<string>
					{
						"WoodShedFreeCat",
						"WoodShedFerrisWheel",
                        "WoodshedChest",
						"WoodShedWoodChopper",
						"WoodShedPainting",
						"WoodShedObstacleCourse"
					}
				},
				{InventionGroupType.Tree, new List<string>
					{
						"TreeSwing",
						"TreeBalloon",
						"TreeSugerCube",
						"TreeCatOnHead",
						"TreeLemonade",
						"TreeArtist"
					}
				},
            };
    }
	
    /// <summary>
    /// Dictionary.Add throws if one name appears in two groups, so names must be unique across the
    /// whole table.
    /// </summary>
    static Dictionary<string, InventionGroupType> BuildInventionToGroupTypeMap()
    {
		var inventionToGroupTypeMap = new Dictionary<string, InventionGroupType>();
		foreach(KeyValuePair<InventionGroupType, List<string>> inventionEntry in inventionsInGroupMap)
		{
			for(int i=0; i < inventionEntry.Value.Count; i++)
			{
				inventionToGroupTypeMap.Add(inventionEntry.Value[i], inventionEntry.Key);
			}
		}
		return inventionToGroupTypeMap; 
    }

	public static InventionGroupType GetGroupOfInvention(string inventionName)
	{
        if (inventionNameToGroupTypeMap == null)
        {
            inventionNameToGroupTypeMap = BuildInventionToGroupTypeMap();
        }

        // An unknown name returns None, which callers treat as not found.
        if (inventionNameToGroupTypeMap.ContainsKey(inventionName))
		{
			return inventionNameToGroupTypeMap[inventionName];
		}
		return InventionGroupType.None;
	}

	/// <summary>
	/// Returns the table's own list instance, so a caller that changes it changes the mapping too;
	/// an unknown group gets a new empty list.
	/// </summary>
	public static List<string> GetInventionsInGroup(InventionGroupType groupType)
	{
		if(inventionsInGroupMap.ContainsKey(groupType))
		{
			return inventionsInGroupMap[groupType];
		}
		return new List<string>();
	}

	/// <summary>
	/// Names come group by group in dictionary enumeration order, and within a group in listed
	/// order.
	/// </summary>
	public static List<string> GetAllInventionNames()
	{
		var allInventionNames = new List<string>();
		foreach(KeyValuePair<InventionGroupType, List<string>> invention in inventionsInGroupMap)
		{
			allInventionNames.AddRange(invention.Value);
		}
		return allInventionNames;
	}

    public static int GetNrofInventionsInGroup(InventionGroupType groupType)
    {
        // Any value other than None, including one not listed, yields 6, matching the six names in
        // each table entry.
        switch (groupType)
        {
            case InventionGroupType.None:
                return 0;
            case InventionGroupType.Kitchen:
            case InventionGroupType.Garden:
            case InventionGroupType.Lake:
            case InventionGroupType.Henhouse:
            case InventionGroupType.Woodshed:
            case InventionGroupType.Tree:
            default:
                return 6;
        }
    }
}
