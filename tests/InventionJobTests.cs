/*
 * Plays the invention puzzle scenes through simulated frames, drags, clicks and keys. It checks
 * what the game printed, showed and saved: Pettson's introduction, parts snapping in or gliding
 * back, the machine's run, the sound source pool, rewards, replays, skips, leaving by Back, and
 * progress across restarts and broken saves. The helpers wrap host calls so that each click and
 * key press is followed by one frame. Progress is seeded before StartGame by writing a save, and
 * later checks read it back through fresh progress objects or ProgressManager.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class InventionJobTests : GameTest
{
	static GameObject Obj(string name)
	{
		return Host.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).First(t => t.name == name).gameObject;
	}

	static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Host.RunFrame();
		Host.RunFrame();
	}

	/// <summary>
	/// Each drag runs six host frames, five moves and the drop, so about 0.2 s of game time passes
	/// at the 1/30 s step.
	/// </summary>
	static void Drag(string part, float x, float y)
	{
		Host.Drag(Obj(part), new Vector3(x, y, 0));
	}

	static void Click(string name)
	{
		Host.Click(Obj(name));
		Host.RunFrame();
	}

	static void Press(KeyCode key)
	{
		Host.PressKey(key);
		Host.RunFrame();
	}

	// Picking up a part once Pettson has given the instruction ends the introduction; AutoSolve
	// then places every part.
	static void SolveAndRun()
	{
		// Three seconds cover the instruction, and the frame after StartStop lets the started
		// machine begin.
		Host.RunSeconds(3);
		Drag("Boot", 0, 0);
		InventionController.Instance.AutoSolve();
		Click("StartStop");
		Host.RunFrame();
	}

	/// <summary>
	/// Written before StartGame, this save makes the given inventions count as done from the start.
	/// </summary>
	static void SaveCompleted(params string[] inventions)
	{
		var progress = new LevelProgressData();
		foreach (string invention in inventions) progress.SetInventionComplete(invention);
		progress.SaveProgress();
	}

	static bool PettsonShows(string parameter)
	{
		return Obj("Pettson").GetComponent<Animator>().bools[parameter];
	}

	[Fact]
	public void IntroductionSpeaksAndEndsOnBubblePettsonOrPickup()
	{
		StartGame();
		Load("KitchenBun");
		// By three seconds both the general instruction and the scene's own instruction have
		// played, with the bubble up and Pettson speaking.
		Host.RunSeconds(3);
		Assert.True(Printed("[sound] GeneralInstruction_Pettson_English"));
		Assert.True(Printed("[sound] Instruction_Pettson_KitchenBun_English"));
		Assert.True(Obj("BubbleGroup").activeSelf);
		Assert.True(PettsonShows("isSpeaking"));
		Click("SpeechBubble");
		Host.RunSeconds(0.5f);
		Assert.False(Obj("BubbleGroup").activeSelf);
		Assert.False(PettsonShows("isSpeaking"));
		Assert.False(PettsonShows("isShowing"));

		// Clicking Pettson ends the introduction too, as does picking up a part. The general
		// instruction plays only in the first of the three scenes.
		Load("KitchenSkiing");
		Host.RunSeconds(1);
		Assert.True(Printed("[sound] Instruction_Pettson_KitchenSkiing_English"));
		Click("Pettson");
		Assert.False(PettsonShows("isShowing"));

		Load("KitchenKing");
		Host.RunSeconds(1);
		Drag("Boot", 0, 0);
		Assert.False(PettsonShows("isShowing"));
		Assert.Equal(1, Count("[sound] GeneralInstruction_Pettson_English"));
	}

	[Fact]
	public void PartSnapsIntoPlaceAndComesOffAgain()
	{
		StartGame();
		Load("KitchenBun");
		Transform gear = Obj("Gear").transform;
		// Gear starts at x about -5.87, and a drop near its slot snaps it to exactly 2 and shows
		// its machine copy and Belt.
		Assert.Equal(-5.87, gear.position.x, 2);

		Drag("Gear", 2.5f, 0.5f);
		Assert.True(Printed("[sound] PlacePartRight"));
		Assert.Equal(2, gear.position.x);
		Assert.True(Obj("GearInMachine").activeSelf);
		Assert.True(Obj("Belt").activeSelf);
		Assert.False(Obj("GearAxle").activeSelf);

		// Dragging it out disconnects it, hides both again and lets it glide home within 0.6 s.
		Drag("Gear", -3, 0);
		Assert.True(Printed("[sound] DisconnectPart"));
		Assert.False(Obj("GearInMachine").activeSelf);
		Assert.False(Obj("Belt").activeSelf);
		Host.RunSeconds(0.6f);
		Assert.Equal(-5.87, gear.position.x, 2);

		// A newer copy of a scene singleton stays the instance when the older one is destroyed.
		InventionEventManager newerEvents = Object.Instantiate(InventionEventManager.Instance);
		GameEventUI newerUI = Object.Instantiate(GameEventUI.Instance);
		// Destroy only queues the object, so the frame after it carries out the destruction before
		// the checks.
		Object.Destroy(Obj("InventionEventManager"));
		Object.Destroy(Obj("GameEventUI"));
		Host.RunFrame();
		Assert.Same(newerEvents, InventionEventManager.Instance);
		Assert.Same(newerUI, GameEventUI.Instance);
	}

	[Fact]
	public void FakePartsFarDropsAndUnmetConditionsGlideBack()
	{
		StartGame();
		Load("KitchenBun");
		// Two Boot drops play PlacePartWrong just once, and the fake part glides home over 0.6 s
		// rather than jumping there.
		Drag("Boot", 3, 0);
		Drag("Boot", 0, 0);
		Assert.Equal(1, Count("[sound] PlacePartWrong"));
		Assert.NotEqual(-5.87, Obj("Boot").transform.position.x, 2);
		Host.RunSeconds(0.6f);
		Assert.Equal(-5.87, Obj("Boot").transform.position.x, 2);

		// The Bell and Gear drops add two more wrong sounds, for 3, and neither part shows in the
		// machine.
		Drag("Bell", 4, 1);
		Drag("Gear", 0, -3);
		Assert.Equal(3, Count("[sound] PlacePartWrong"));
		Assert.False(Obj("BellInMachine").activeSelf);
		Assert.False(Obj("GearInMachine").activeSelf);
	}

	[Fact]
	public void MachineRunsItsClipsThenStopsByItselfOrAtOnce()
	{
		TESTFLAGS.NoStarsOrPettsonPlease = true;
		StartGame();
		Load("KitchenBun");
		Drag("Gear", 2, 0);
		Image play = Obj("PlayIcon").GetComponent<Image>();
		Transform gear = Obj("GearInMachine").transform;
		ParticleSystem sparks = Obj("Sparks").GetComponent<ParticleSystem>();
		Assert.True(play.enabled);

		// The run is checked at 0.3 s and again at 2.1 s. By then the stop icon, GearTurn and the
		// sparks have come and gone, and the gear ends in Stopped.
		Click("StartStop");
		Host.RunSeconds(0.3f);
		Assert.False(play.enabled);
		Assert.True(Obj("StopIcon").GetComponent<Image>().enabled);
		Assert.True(Printed("[sound] GearTurn"));
		Assert.True(sparks.isPlaying);
		Host.RunSeconds(1.8f);
		Assert.True(play.enabled);
		Assert.Equal("Stopped", gear.GetComponent<Animator>().currentState);

		// Stopping mid-run puts the gear back at local x -1 even after it was moved to 5, and it
		// silences every source under the controller.
		Click("StartStop");
		Host.RunSeconds(0.3f);
		gear.localPosition = new Vector3(5, 5, 0);
		Click("StartStop");
		Assert.True(play.enabled);
		Assert.False(sparks.isPlaying);
		Assert.Equal(-1, gear.localPosition.x);
		Assert.DoesNotContain(Obj("InventionController").GetComponentsInChildren<AudioSource>(), s => s.isPlaying);

		// While the machine runs, dragging the placed Gear plays no DisconnectPart, but picking up
		// the Boot brings the play icon back.
		Click("StartStop");
		Drag("Gear", -3, 0);
		Assert.False(Printed("[sound] DisconnectPart"));
		Assert.False(play.enabled);
		Drag("Boot", 0, 0);
		Assert.True(play.enabled);
	}

	[Fact]
	public void BusyPoolGivesNoSourceUntilTheMachineStops()
	{
		TESTFLAGS.NoStarsOrPettsonPlease = true;
		StartGame();
		Load("KitchenBun");
		Drag("Gear", 2, 0);
		// Fifteen looping Hum sounds take every free source, so the sixteenth request gets none,
		// and so does GearTurn.
		for (int i = 0; i < 15; i++) Assert.NotNull(InventionController.PlaySFX(SFX.Load("Hum"), true));
		Assert.Null(InventionController.PlaySFX(SFX.Load("Hum"), true));
		Click("StartStop");
		Host.RunSeconds(0.3f);
		Assert.False(Printed("[sound] GearTurn"));
		// Stopping and starting again frees the sources, and GearTurn is heard.
		Click("StartStop");
		Click("StartStop");
		Host.RunSeconds(0.3f);
		Assert.True(Printed("[sound] GearTurn"));
	}

	[Fact]
	public void SolvingSavesGivesTheStarAndSkipsToTheNextUnfinished()
	{
		// With KitchenSkiing already saved, Skip after KitchenBun goes on to KitchenKing.
		SaveCompleted("KitchenSkiing");
		StartGame();
		Load("KitchenBun");
		SolveAndRun();
		Assert.True(Obj("BellInMachine").activeSelf);
		Assert.True(Printed("[sound] InventionCompleteBling"));
		Assert.Contains(Host.Output, l => l.StartsWith("[analytics] CompletedInvention InventionName=KitchenBun TimeTaken="));
		Assert.True(new LevelProgressData().HasInventionBeenCompleted("KitchenBun"));

		// About 6.5 s after the run, the gold star shows with the kitchen medal, glow and Skip.
		// Seven seconds later Pettson, the medals and the glow are gone.
		Host.RunSeconds(6.5f);
		Assert.True(PettsonShows("isShowing"));
		Assert.True(Printed("[sound] GoldStar_Pettson_English"));
		Assert.True(Obj("KitchenMedal").activeInHierarchy);
		Assert.False(Obj("TreeMedal").activeSelf);
		Assert.True(Obj("Glow").activeSelf);
		Assert.True(Obj("Skip").activeSelf);

		Host.RunSeconds(7);
		Assert.False(PettsonShows("isShowing"));
		Assert.False(Obj("Medals").activeSelf);
		Assert.False(Obj("Glow").activeSelf);
		Click("Skip");
		Assert.Equal("KitchenKing", SceneTransitionManager.CurrentSceneName);
	}

	[Fact]
	public void ReplaysGiveNoRewardAndSkipOnInOrder()
	{
		// With the whole Kitchen group saved, every solve here is a replay. Skip moves on from
		// KitchenCoffee to KitchenWashingMachine and then to GardenPotatoes.
		SaveCompleted(InventionMapper.GetInventionsInGroup(InventionGroupType.Kitchen).ToArray());
		StartGame();
		Load("KitchenBun");
		SolveAndRun();
		Host.RunSeconds(5);
		Load("KitchenCoffee");
		SolveAndRun();
		Host.RunSeconds(5);
		Click("Skip");
		Host.RunFrame();
		Assert.Equal("KitchenWashingMachine", SceneTransitionManager.CurrentSceneName);
		SolveAndRun();
		Host.RunSeconds(5);
		// The three replays play Encouragement 1, 2 and 3 once each, and none of them gives a
		// star, medals or a CompletedInvention report.
		for (int i = 1; i <= 3; i++) Assert.Equal(1, Count("[sound] Encouragement" + i + "_Pettson_English"));
		Assert.False(Printed("[sound] GoldStar_Pettson_English"));
		Assert.False(Obj("Medals").activeSelf);
		Assert.DoesNotContain(Host.Output, l => l.StartsWith("[analytics] CompletedInvention "));
		Assert.True(Printed("[analytics] StartedPreviouslyCompletedInvention InventionName=KitchenWashingMachine"));

		// Starting the solved machine again reports its consequence as watched again.
		Click("StartStop");
		Host.RunFrame();
		Assert.True(Printed("[analytics] WatchedInventionConsequenceAgain InventionName=KitchenWashingMachine"));
		Click("Skip");
		Assert.Equal("GardenPotatoes", SceneTransitionManager.CurrentSceneName);
	}

	[Fact]
	public void FinishingTheLastInventionGivesABikePartAndTheOutro()
	{
		// Only TreeArtist is left, so solving it completes everything: the outro waits for the
		// return to the menu, and FrontWheel is unlocked and saved.
		SaveCompleted(InventionMapper.GetAllInventionNames().Where(i => i != "TreeArtist").ToArray());
		StartGame();
		Load("TreeArtist");
		SolveAndRun();
		Assert.True(Printed("[analytics] CompletedAllInventions LastCompletedInventionName=TreeArtist"));
		Assert.True(ProgressManager.Instance.StartOutroOnReturnToMenu);
		Assert.True(new BicycleProgressData().IsBikePartUnlocked(BikePartType.FrontWheel));

		// The FrontWheel reward shows by 11.5 s and is gone by 15 s, after its sound, with no Skip
		// offered.
		Host.RunSeconds(11.5f);
		Assert.True(Obj("FrontWheel").activeSelf);
		Host.RunSeconds(3.5f);
		Assert.True(Printed("[sound] BikePartReward"));
		Assert.False(Obj("FrontWheel").activeSelf);
		Assert.False(PettsonShows("isShowing"));
		Assert.False(Obj("Skip").activeSelf);
	}

	[Fact]
	public void BackLeavesAtOnceOrAfterConfirmAndTheMenuReopensOnTheArea()
	{
		TESTFLAGS.NoStarsOrPettsonPlease = true;
		StartGame();
		Load("GardenDung");
		// With nothing placed, Back leaves at once, and the menu reopens on its invention list
		// with Content at x -1000.
		Click("Back");
		Host.RunFrame();
		Assert.Equal("MainMenu", SceneTransitionManager.CurrentSceneName);
		Assert.True(Obj("SelectInventionMenu").activeSelf);
		Assert.Equal(-1000, Obj("Content").GetComponent<RectTransform>().anchoredPosition.x);

		Load("GardenDung");
		// Once a part is placed, Back opens ExitPopup. Cancel or Escape close it within 0.6 s, and
		// only Confirm leaves and reports the abort.
		Drag("Gear", 2, 0);
		Click("Back");
		Click("Cancel");
		Host.RunSeconds(0.6f);
		Assert.Null(GameObject.Find("ExitPopup(Clone)"));
		Click("Back");
		Press(KeyCode.Escape);
		Host.RunSeconds(0.6f);
		Assert.Null(GameObject.Find("ExitPopup(Clone)"));
		Click("Back");
		Assert.NotNull(GameObject.Find("ExitPopup(Clone)"));
		Click("Confirm");
		Assert.Contains(Host.Output, l => l.StartsWith("[analytics] AbortedInvention InventionName=GardenDung IsReplay=False TimePlayed="));
		Assert.Equal("MainMenu", SceneTransitionManager.CurrentSceneName);

		Load("GardenDung");
		SolveAndRun();
		Click("Back");
		Assert.Equal("MainMenu", SceneTransitionManager.CurrentSceneName);
	}

	[Fact]
	public void ProgressOutlivesARestartAndABrokenSaveStartsFresh()
	{
		// Solving KitchenKing after the other five completes the Kitchen group and unlocks
		// FrontWheel, and both survive a restart.
		SaveCompleted("KitchenBun", "KitchenSkiing", "KitchenBath", "KitchenCoffee", "KitchenWashingMachine");
		StartGame();
		Load("KitchenKing");
		SolveAndRun();
		Restart();
		Assert.True(ProgressManager.Instance.LevelProgress.HasInventionGroupBeenCompleted(InventionGroupType.Kitchen));
		Assert.True(ProgressManager.Instance.BikeProgress.IsBikePartUnlocked(BikePartType.FrontWheel));
		// In the menu the solved KitchenKing carries a Star child, while the unsolved GardenDung
		// has none.
		TESTFLAGS.SkipIntro = true;
		Click("Play");
		Host.RunSeconds(3);
		Click("Kitchen");
		Assert.Contains(Obj("KitchenKing").GetComponentsInChildren<Transform>(), t => t.name == "Star");
		Assert.DoesNotContain(Obj("GardenDung").GetComponentsInChildren<Transform>(), t => t.name == "Star");

		// A save that fails to load is logged as an error and starts level progress fresh, while
		// bike progress is kept.
		WonderIO.SaveText("broken", "PI3ProgressData");
		Restart();
		Assert.Contains(Host.Output, l => l.StartsWith("[error]"));
		Assert.False(ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted("KitchenKing"));
		Assert.True(ProgressManager.Instance.BikeProgress.IsBikePartUnlocked(BikePartType.FrontWheel));
		// Opening the save with FileShare.None can fail if the failed load still holds the file
		// open.
		File.Open(Path.Combine(dataPath, "PI3ProgressData"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();

		// A save from before a group existed starts that group fresh; a save naming a group twice
		// starts all fresh.
		var kitchen = new InventionGroupProgressData(InventionGroupType.Kitchen);
		kitchen.AddCompletedInvention("KitchenBun");
		WonderIO.SaveObject(new List<InventionGroupProgressData> { kitchen }, "PI3ProgressData");
		Restart();
		Assert.True(ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted("KitchenBun"));
		Assert.False(ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted("GardenDung"));
		WonderIO.SaveObject(new List<InventionGroupProgressData> { kitchen, kitchen }, "PI3ProgressData");
		Restart();
		Assert.False(ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted("KitchenBun"));
	}

	[Fact]
	public void DebugKeysCompleteOnceAndPlayTheRewardEffects()
	{
		StartGame();
		Load("TreeSwing");
		// A second G still leaves a single InventionCompleteRoutine, so the completion happens
		// once.
		Press(KeyCode.G);
		Press(KeyCode.G);
		Assert.Single(Obj("GameEventUI").GetComponents<InventionCompleteRoutine>());
		Assert.True(ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted("TreeSwing"));

		// R plays the TreeSwing medal reward with its plop, and E clears it within 1.6 s. C and T
		// show and clear the Saddle bike reward the same way.
		Press(KeyCode.R);
		Host.RunSeconds(3);
		Assert.True(Obj("TreeMedal").activeInHierarchy);
		Assert.False(Obj("KitchenMedal").activeSelf);
		Assert.True(Printed("[sound] plop"));
		Press(KeyCode.E);
		Host.RunSeconds(1.6f);
		Assert.False(Obj("Medals").activeSelf);

		Press(KeyCode.C);
		Host.RunSeconds(1);
		Assert.True(Obj("Saddle").activeSelf);
		Assert.True(Printed("[sound] BikePartReward"));
		Press(KeyCode.T);
		Host.RunSeconds(0.6f);
		Assert.False(Obj("Saddle").activeSelf);
	}
}
