/*
 * Checks progress rules apart from the menu: invention order inside a group and from group to
 * group, completion of a group and of all groups, bike part unlock order and attachment,
 * persistence of both progress kinds, and how a Condition combines its three object lists. Each
 * test builds fresh progress objects and reads the results through their query methods, and test
 * flags override what is stored.
 */
using UnityEngine;
using Xunit;

public class ProgressRulesTests : GameTest
{
	[Fact]
	public void LevelProgressFindsFirstAndNextInventions()
	{
		var progress = new LevelProgressData();
		string invention;

		// Passing true, the first kitchen invention is KitchenBun; once that is complete the same
		// call gives KitchenSkiing, so completed inventions are passed over.
		Assert.True(progress.GetFirstInventionInGroup(out invention, InventionGroupType.Kitchen, true));
		Assert.Equal("KitchenBun", invention);
		progress.SetInventionComplete("KitchenBun");
		progress.GetFirstInventionInGroup(out invention, InventionGroupType.Kitchen, true);
		Assert.Equal("KitchenSkiing", invention);

		// Next follows the group order. With false, KitchenSkiing is still returned after
		// KitchenBun, and after KitchenWashingMachine there is no next invention, so the call
		// returns false.
		Assert.True(progress.GetNextInventionInGroup(out invention, "KitchenSkiing", true));
		Assert.Equal("KitchenKing", invention);
		Assert.True(progress.GetNextInventionInGroup(out invention, "KitchenBun", false));
		Assert.Equal("KitchenSkiing", invention);
		Assert.False(progress.GetNextInventionInGroup(out invention, "KitchenWashingMachine", false));

		// Group order wraps around: the group after Tree is Kitchen.
		Assert.Equal(InventionGroupType.Garden, progress.GetNextInventionGroup(InventionGroupType.Kitchen));
		Assert.Equal(InventionGroupType.Kitchen, progress.GetNextInventionGroup(InventionGroupType.Tree));
	}

	[Fact]
	public void LevelProgressCompletesGroupsAndAll()
	{
		var progress = new LevelProgressData();
		// Lake counts as complete only after its last invention. With every Lake invention done,
		// the first-invention call still returns LakePike.
		foreach (string invention in InventionMapper.GetInventionsInGroup(InventionGroupType.Lake)) {
			Assert.False(progress.HasInventionGroupBeenCompleted(InventionGroupType.Lake));
			progress.SetInventionComplete(invention);
		}
		Assert.True(progress.HasInventionGroupBeenCompleted(InventionGroupType.Lake));
		Assert.False(progress.HasAllInventionGroupsBeenCompleted());
		string first;
		progress.GetFirstInventionInGroup(out first, InventionGroupType.Lake, true);
		Assert.Equal("LakePike", first);

		// The complete-progress flag makes a new instance report every group complete.
		TESTFLAGS.StartWithCompleteProgress = true;
		Assert.True(new LevelProgressData().HasAllInventionGroupsBeenCompleted());
	}

	[Fact]
	public void BikeProgressUnlocksInOrderAndAttaches()
	{
		var bike = new BicycleProgressData();
		Assert.False(bike.IsAnyBikePartUnlocked());
		// Unlocking starts at enum value 1 and steps by one, and the loop below ends with six
		// parts when None is returned.
		BikePartType first = bike.GetNextBikePartToUnlock();
		Assert.Equal((BikePartType)1, first);

		// Attaching a part that is not unlocked has no effect, and unlocking the same part twice
		// counts it once.
		bike.AttachBikePart(first);
		Assert.False(bike.IsBikePartAttachedToBike(first));
		bike.UnlockNewBikePart(first);
		bike.UnlockNewBikePart(first);
		Assert.Equal(1, bike.GetNrofUnlockedBikeParts());
		Assert.Equal((BikePartType)2, bike.GetNextBikePartToUnlock());
		Assert.Equal(1, bike.GetNrofUnattachedBikeParts());
		bike.AttachBikePart(first);
		Assert.True(bike.AreAllUnlockedBikePartsAttached());
		Assert.False(bike.AreAllBikePartsUnlocked());

		while (bike.GetNextBikePartToUnlock() != BikePartType.None) {
			bike.UnlockNewBikePart(bike.GetNextBikePartToUnlock());
		}
		Assert.True(bike.AreAllBikePartsUnlocked());
		Assert.Equal(6, bike.GetNrofUnlockedBikeParts());

		Assert.False(bike.IsBikeReplayUnlocked());
		bike.UnlockBikeReplay();
		Assert.True(bike.IsBikeReplayUnlocked());
		// ClearProgress removes the replay unlock along with every part.
		bike.ClearProgress();
		Assert.False(bike.IsBikeReplayUnlocked());
		Assert.False(bike.IsAnyBikePartUnlocked());
	}

	[Fact]
	public void ProgressIsSavedAndLoadedAgain()
	{
		// Level progress is saved explicitly, while a new bike instance sees the saddle with no
		// save call. The fresh-progress flag hides stored level progress from new instances.
		var level = new LevelProgressData();
		level.SetInventionComplete("GardenDung");
		level.SaveProgress();
		var bike = new BicycleProgressData();
		bike.UnlockNewBikePart(BikePartType.Saddle);
		bike.AttachBikePart(BikePartType.Saddle);

		Assert.True(new LevelProgressData().HasInventionBeenCompleted("GardenDung"));
		Assert.False(new LevelProgressData().HasInventionBeenCompleted("GardenCarrot"));
		Assert.True(new BicycleProgressData().IsBikePartAttachedToBike(BikePartType.Saddle));

		TESTFLAGS.AlwaysStartWithFreshProgress = true;
		Assert.False(new LevelProgressData().HasInventionBeenCompleted("GardenDung"));
	}

	[Fact]
	public void ConditionEvaluatesItsThreeLists()
	{
		// Evaluate is true only when every needsToBeActive object is active, every
		// needsToBeInactive object is inactive and, when that list is set, at least one
		// oneNeedsToBeInactive object is inactive. Putting the active 'on' into needsToBeInactive
		// makes it false.
		var on = new GameObject("on");
		var off = new GameObject("off");
		off.SetActive(false);
		var other = new GameObject("other");
		var condition = new GameObject("condition").AddComponent<Condition>();
		condition.needsToBeActive = new[] { on };
		condition.needsToBeInactive = new[] { off };
		Assert.True(condition.Evaluate());

		condition.oneNeedsToBeInactive = new[] { on, other };
		Assert.False(condition.Evaluate());
		other.SetActive(false);
		Assert.True(condition.Evaluate());

		condition.needsToBeInactive = new[] { on };
		Assert.False(condition.Evaluate());
	}
}
