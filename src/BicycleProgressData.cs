/*
 * Keeps the player's bike parts as a list of unlocked parts, each flagged as attached or not. The
 * list is loaded once on construction and written back with SaveProgressData. The replay unlock is
 * kept separately in PlayerPrefs rather than in the save file. Unlocking and detaching change only
 * the in-memory list, while AttachBikePart saves at once when it changes a part. Test flags can
 * replace loading with complete or empty progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class BicycleProgressData 
{
	private const string bikeReplayUnlockedPPKey = "PI3BikeReplayUnlocked";
    private const string saveFileName = "PI3BicycleProgressData";

	private List<BikePartProgressData> bikeProgress;


	public BicycleProgressData()
	{
		LoadProgressData();
	}

    
    private void LoadProgressData()
    {
        // StartWithCompleteProgress wins over AlwaysStartWithFreshProgress; complete data has
        // every part unlocked but none attached.
        if (TESTFLAGS.StartWithCompleteProgress)
        {
            bikeProgress = CreateCompleteBikeProgressData();
        }
        else if (!TESTFLAGS.AlwaysStartWithFreshProgress && WonderIO.FileExists(saveFileName))
        {
            bikeProgress = WonderIO.LoadObject<List<BikePartProgressData>>(saveFileName);
        }
        else
        {
            bikeProgress = new List<BikePartProgressData>();
        }
    }

	/// <summary>
	/// One entry per enum value except None, each unattached.
	/// </summary>
	private List<BikePartProgressData> CreateCompleteBikeProgressData()
	{
		var bicycleData = new List<BikePartProgressData>();

		BikePartType[] bicycleParts = (BikePartType[])System.Enum.GetValues(typeof(BikePartType));
		for(int i=0; i < bicycleParts.Length; i++)
		{
			if(bicycleParts[i] != BikePartType.None)
			{
				BikePartProgressData progressData = new BikePartProgressData(bicycleParts[i]);
				bicycleData.Add(progressData);
			}
		}
		return bicycleData;
	}
	
    public void SaveProgressData()
    {
        WonderIO.SaveObject<List<BikePartProgressData>>(bikeProgress, saveFileName);
    }

	public void ClearProgress()
	{
		// Only the in-memory list is cleared; the save file keeps its old contents until
		// SaveProgressData runs.
		bikeProgress.Clear();
		PlayerPrefs.SetInt(bikeReplayUnlockedPPKey, 0);
	}

    /// <summary>
    /// Enum.GetValues returns values sorted by underlying value, so parts unlock in that order;
    /// None comes back once every other part is unlocked.
    /// </summary>
    public BikePartType GetNextBikePartToUnlock()
    {
        BikePartType[] parts = (BikePartType[])System.Enum.GetValues(typeof(BikePartType));

        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i] != BikePartType.None && !IsBikePartUnlocked(parts[i]))
            {
                return parts[i];
            }
        }

        return BikePartType.None;
    }

	public void UnlockNewBikePart(BikePartType bikePartType)
	{
		// Duplicates are ignored, which keeps the list count equal to the number of distinct
		// unlocked parts.
		if(!IsBikePartUnlocked(bikePartType))
		{
			bikeProgress.Add(new BikePartProgressData(bikePartType));
		}
	}

    public void AttachBikePart(BikePartType bikePartType)
    {
        for (int i = 0; i < bikeProgress.Count; i++)
        {
            if (bikeProgress[i].IsType(bikePartType))
            {
                // Saves only when the flag actually changes; a part that is not unlocked is
                // ignored.
                if (!bikeProgress[i].isAttachedToBike)
                {
                    bikeProgress[i].isAttachedToBike = true;
                    SaveProgressData();
                }
                return;
            }
        }
    }

	public bool IsBikePartUnlocked(BikePartType bikePartType)
	{
		for (int i = 0; i < bikeProgress.Count; i++)
		{
			if (bikeProgress[i].IsType(bikePartType))
			{
				return true;
			}
		}
		return false;
	}

	public bool IsAnyBikePartUnlocked()
	{
		return (bikeProgress.Count > 0);
	}

    public bool IsBikePartAttachedToBike(BikePartType bikePartType)
    {
        for (int i = 0; i < bikeProgress.Count; i++)
        {
            if (bikeProgress[i].IsType(bikePartType))
            {
                return bikeProgress[i].isAttachedToBike;
            }
        }
        return false;
    }

	public int GetNrofUnlockedBikeParts()
	{
		return bikeProgress.Count;
	}

    public int GetNrofUnattachedBikeParts()
    {
        int unattached = 0;
        for (int i = 0; i < bikeProgress.Count; i++)
        {
            if (!bikeProgress[i].isAttachedToBike)
            {
                unattached++;
            }
        }
        return unattached;
    }

	public bool AreAllBikePartsUnlocked()
	{
		BikePartType[] parts = (BikePartType[])System.Enum.GetValues(typeof(BikePartType));
		// Subtracts one for None: an enum of None plus eight parts counts as fully unlocked when
		// the list holds 8 entries.
		int nrofBikePartsExceptNone = parts.Length - 1;
		return (bikeProgress.Count == nrofBikePartsExceptNone);
	}

    public bool AreAllUnlockedBikePartsAttached()
    {
        // True on an empty list, so having no unlocked parts counts as all attached.
        for (int i = 0; i < bikeProgress.Count; i++)
        {
            if (!bikeProgress[i].isAttachedToBike)
            {
                return false;
            }
        }
        return true;
    }

    public void DetachAllBikeParts()
    {
        for (int i = 0; i < bikeProgress.Count; i++)
        {
            // Not saved here; the attachment flags reset on disk only after SaveProgressData.
            bikeProgress[i].isAttachedToBike = false;
        }
    }

    public void UnlockBikeReplay()
    {
        PlayerPrefs.SetInt(bikeReplayUnlockedPPKey, 1);
    }

    public bool IsBikeReplayUnlocked()
    {
        // Under the fresh-progress test flag replay stays locked whatever PlayerPrefs holds,
        // unless complete progress is also forced.
        if (TESTFLAGS.AlwaysStartWithFreshProgress && !TESTFLAGS.StartWithCompleteProgress)
        {
            return false;
        }
        return (PlayerPrefs.GetInt(bikeReplayUnlockedPPKey, 0) == 1);
    }
}
