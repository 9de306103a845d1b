/*
 * Plays the bicycle assembly and outro scenes through the host's simulated frames, clicks, drags
 * and key presses. It then checks object states, saved progress and the [sound], [scene] and
 * [analytics] lines the game printed. Progress is set directly through ProgressManager, and fresh
 * BicycleProgressData objects check what was stored. Load requests a scene and runs two frames
 * before objects are looked up. RunSeconds lets timed dialogue, pictures and scene changes play
 * out.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BikeOutroJobTests : GameTest
{
	static GameObject Obj(string name)
	{
		return Host.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Single(t => t.name == name).gameObject;
	}

	static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Host.RunFrame();
		Host.RunFrame();
	}

	static void Unlock(params BikePartType[] parts)
	{
		foreach (BikePartType part in parts) {
			ProgressManager.Instance.BikeProgress.UnlockNewBikePart(part);
		}
	}

	[Fact]
	public void BuildingTheBikeEndsInTheOutroAndUnlocksReplay()
	{
		StartGame();
		Host.Click(Obj("Play"));
		Host.RunFrame();
		// Six parts are unlocked but only five attached, which leaves Pedals as the only part to
		// place, so the scene opens on the last-part line.
		Unlock(BikePartType.FrontWheel, BikePartType.RearWheel, BikePartType.Frame, BikePartType.Handlebar, BikePartType.Saddle, BikePartType.Pedals);
		foreach (BikePartType part in new[] { BikePartType.FrontWheel, BikePartType.RearWheel, BikePartType.Frame, BikePartType.Handlebar, BikePartType.Saddle }) {
			ProgressManager.Instance.BikeProgress.AttachBikePart(part);
		}

		Load("BicycleAssembly");
		Host.RunSeconds(1);
		Assert.True(Printed("[sound] BikeLastPart_Findus_English"));
		Assert.False(Obj("Saddle").activeSelf);
		Assert.True(Obj("SaddleOnBike").activeSelf);
		Assert.False(Obj("PedalsOnBike").activeSelf);

		// Dropping Pedals on its spot completes the bike at once, with the fanfare, the analytics
		// line and a saved attachment, but the Outro scene has not started yet.
		Host.Drag(Obj("Pedals"), Obj("PedalsOnBike").transform.position);
		Assert.True(Printed("[sound] BikeCompleteFanfare"));
		Assert.True(Printed("[analytics] CompletedBike"));
		Assert.True(new BicycleProgressData().IsBikePartAttachedToBike(BikePartType.Pedals));
		Assert.False(Printed("[scene] Outro"));

		// Nine more seconds let the closing Findus and Pettson lines play before the Outro scene
		// starts and replay is unlocked.
		Host.RunSeconds(9);
		Assert.True(Printed("[sound] BikeCompleted1_Findus_English"));
		Assert.True(Printed("[sound] BikeCompleted4_Pettson_English"));
		Assert.True(Printed("[scene] Outro"));
		Assert.True(ProgressManager.Instance.BikeProgress.IsBikeReplayUnlocked());

		// Back in the assembly scene every part is loose again, while the main menu shows all six
		// parts.
		Load("BicycleAssembly");
		Assert.True(Obj("Saddle").activeSelf);
		Assert.False(Obj("SaddleOnBike").activeSelf);
		Load("MainMenu");
		Assert.All(new[] { "FrontWheel", "RearWheel", "Frame", "Handlebar", "Saddle", "Pedals" }, part => Assert.True(Obj(part).activeSelf));

		Load("BicycleAssembly");
		Host.RunSeconds(1);
		// Key B replays the finished puzzle: the bike is whole again, the replay is reported and
		// the fanfare count reaches 2.
		Host.PressKey(KeyCode.B);
		Host.RunFrame();
		Assert.True(Obj("SaddleOnBike").activeSelf);
		Assert.True(Printed("[analytics] ReplayedBikePuzzle"));
		Assert.Equal(2, Count("[sound] BikeCompleteFanfare"));
	}

	[Fact]
	public void FindusIntroLineFollowsProgressAndAnEarlyAttachEncourages()
	{
		StartGame();
		Load("BicycleAssembly");
		Host.RunSeconds(1);
		Assert.Equal(1, Count("[sound] BikeInstruction_Findus_English"));

		// With one part unlocked, the first-part line plays, and RearWheel, still locked, is
		// hidden both loose and on the bike.
		Unlock(BikePartType.FrontWheel);
		Load("BicycleAssembly");
		Host.RunSeconds(1);
		Assert.True(Printed("[sound] BikeFirstPart_Findus_English"));
		Assert.False(Obj("RearWheel").activeSelf);
		Assert.False(Obj("RearWheelOnBike").activeSelf);
		// An early attach plays one encouragement, and 0.9 s later Findus is still speaking with
		// the subtitle panel shown.
		Host.Drag(Obj("FrontWheel"), Obj("FrontWheelOnBike").transform.position);
		Assert.Equal(1, Count("[sound] Encouragement1_Findus_English"));
		Host.RunSeconds(0.9f);
		Assert.True(Obj("Findus").GetComponent<Animator>().bools["isSpeaking"] && Obj("SubtitlePanel").activeSelf);
		Assert.True(new BicycleProgressData().IsBikePartAttachedToBike(BikePartType.FrontWheel));

		Unlock(BikePartType.RearWheel);
		Load("BicycleAssembly");
		Host.RunSeconds(1);
		Assert.True(Printed("[sound] BikeMoreParts_Findus_English"));
		Assert.False(Obj("FrontWheel").activeSelf);
		Host.Drag(Obj("RearWheel"), Obj("RearWheelOnBike").transform.position);
		Assert.Equal(2, Count("[sound] Encouragement1_Findus_English"));

		// With both unlocked parts attached and nothing new unlocked, the instruction line plays
		// again, and no completion or replay follows.
		Load("BicycleAssembly");
		Host.RunSeconds(1);
		Assert.Equal(2, Count("[sound] BikeInstruction_Findus_English"));
		Assert.False(Printed("[sound] BikeCompleteFanfare"));
		Assert.False(ProgressManager.Instance.BikeProgress.IsBikeReplayUnlocked());
	}

	[Fact]
	public void OutroPlaysItsPicturesAndCreditsAndReportsOnLeaving()
	{
		StartGame();
		foreach (string invention in InventionMapper.GetAllInventionNames().Where(n => n != "TreeArtist")) {
			ProgressManager.Instance.LevelProgress.SetInventionComplete(invention);
		}
		Host.Click(Obj("Play"));
		Host.RunFrame();
		Load("TreeArtist");
		Host.PressKey(KeyCode.G);
		Host.RunFrame();
		Host.Click(Obj("Back"));
		Host.RunSeconds(1);
		Assert.Equal(1, Count("[sound] AllDone_Pettson_English"));

		SceneManager.LoadScene("Outro");
		Host.RunFrame();
		AudioSource music = Obj("GrammophoneMusic").GetComponent<AudioSource>();
		RectTransform credits = Obj("Credits").GetComponent<RectTransform>();
		float creditsStartY = credits.anchoredPosition.y;
		Host.RunFrame();
		// The first picture, BikeImage, opens with Findus's ride sound; clicking his hotspot
		// brings Pettson's ride and lowers the music to 0.2.
		Host.RunSeconds(0.6f);
		Assert.True(Obj("BikeImage").activeSelf);
		Assert.True(Printed("[sound] FindusBikeRide"));
		Assert.False(Printed("[sound] PettsonBikeRide"));
		Host.Click(Obj("FindusHotspot"));
		Host.RunSeconds(2);
		Assert.True(Printed("[sound] PettsonBikeRide"));
		Assert.Equal(0.2f, music.volume);

		// Six more seconds restore the music, swap to PancakeImage and play one Crank sound and
		// the Grammophone, which a click plays again.
		Host.RunSeconds(6);
		Assert.Equal(1f, music.volume);
		Assert.False(Obj("BikeImage").activeSelf);
		Assert.True(Obj("PancakeImage").activeSelf);
		Assert.Equal(1, Host.Output.Count(l => l.StartsWith("[sound] Crank")));
		Assert.Equal(1, Count("[sound] Grammophone"));
		Host.Click(Obj("Grammophone"));
		Assert.Equal(2, Count("[sound] Grammophone"));

		Host.RunSeconds(25);
		Assert.True(Obj("PancakeImage").activeSelf);
		Assert.Equal(creditsStartY + 1600f, credits.anchoredPosition.y);
		Assert.Equal(500f, credits.sizeDelta.x);

		// Home reports the first viewing with both clicks above counted as interactions, and
		// AllDone is not played again.
		Host.Click(Obj("Home"));
		Host.RunSeconds(1);
		Assert.Equal(3, Count("[scene] MainMenu"));
		Assert.Contains(Host.Output, l => l.StartsWith("[analytics] WatchedOutroFirstTime ") && l.EndsWith(" InteractedWithBikeImage=True InteractedWithPancakeImage=True"));
		Assert.Equal(1, Count("[sound] AllDone_Pettson_English"));
	}

	[Fact]
	public void OutroIsReportedOnceAsFirstTimeThenAsRegularWithoutAutomaticPlaysCounted()
	{
		StartGame();
		Load("Outro");
		Host.RunSeconds(1);
		Load("MainMenu");
		Assert.Contains(Host.Output, l => l.StartsWith("[analytics] WatchedOutroFirstTime "));

		// After a restart the viewing is reported as regular, and eight seconds of pictures and
		// sounds playing on their own leave both interaction flags False.
		Restart();
		Load("Outro");
		Host.RunSeconds(8);
		Load("MainMenu");
		Assert.DoesNotContain(Host.Output, l => l.StartsWith("[analytics] WatchedOutroFirstTime"));
		Assert.Contains(Host.Output, l => l.StartsWith("[analytics] WatchedOutro ") && l.EndsWith(" InteractedWithBikeImage=False InteractedWithPancakeImage=False"));
	}
}
