/*
 * Exercises small utility systems end to end: file save and load helpers, the build stamp,
 * analytics events, tween samples and sound helpers. Each test starts from a clean GameTest host
 * and checks effects by reading the lines the host prints, such as "[analytics]" and "[sound]"
 * entries, or by inspecting files under dataPath and transforms in loaded scenes. Tests share only
 * the helpers below, which read the host output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class UtilityJobTests : GameTest
{
	/// <summary>
	/// Compares formatted strings rather than floats, so drift smaller than the printed precision
	/// does not fail the check; z is always expected to be 0.
	/// </summary>
	static void AssertAt(float x, float y, Transform t)
	{
		Assert.Equal(new Vector3(x, y, 0).ToString(), t.position.ToString());
	}

	/// <summary>
	/// Counts output lines by prefix, so lines with trailing detail, such as a random clip suffix,
	/// are still counted.
	/// </summary>
	static int CountStarting(string prefix)
	{
		return Host.Output.Count(l => l.StartsWith(prefix));
	}

	[Fact]
	public void WonderIOSavesLoadsAndDeletesFiles()
	{
		var progress = new List<InventionGroupProgressData> { new InventionGroupProgressData(InventionGroupType.Lake), new InventionGroupProgressData(InventionGroupType.Tree) };
		progress[0].AddCompletedInvention("LakePike");
		Directory.CreateDirectory(Path.Combine(dataPath, "saves/old"));
		WonderIO.SaveObject(progress, "Progress", "saves/old");
		var loaded = WonderIO.LoadObject<List<InventionGroupProgressData>>("Progress", "saves/old");
		// Compares group type, size and completed names as strings, because the loaded list holds
		// new objects that would not be equal by reference.
		Assert.Equal(progress.Select(g => g.groupType + ":" + g.nrofInventionsInGroup + ":" + string.Join(",", g.completedInventions)),
			loaded.Select(g => g.groupType + ":" + g.nrofInventionsInGroup + ":" + string.Join(",", g.completedInventions)));
		// Without the subfolder the same name is looked up elsewhere, so the load returns null
		// rather than the saved list.
		Assert.Null(WonderIO.LoadObject<List<InventionGroupProgressData>>("Progress"));

		WonderIO.SaveText("first line\nsecond", "notes.txt");
		Assert.Equal("first line\nsecond", WonderIO.LoadText("notes.txt"));
		// A missing text file reads back as empty text rather than throwing.
		Assert.Equal("", WonderIO.LoadText("missing.txt"));

		WonderIO.SaveImagePNG(new Texture2D(5, 3), "picture.png");
		WonderIO.SaveImageJPG(new Texture2D(7, 4), "photo.jpg", "saves", 90);
		// Checks only the leading header bytes of each written file to confirm the format written
		// by each save call.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(Path.Combine(dataPath, "picture.png")).Take(4));
		Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, File.ReadAllBytes(Path.Combine(dataPath, "saves/photo.jpg")).Take(3));
		Texture2D png = WonderIO.LoadImage("picture.png");
		Texture2D jpg = WonderIO.LoadImage("photo.jpg", "saves");
		Texture2D none = WonderIO.LoadImage("photo.jpg");
		// Widths and heights come from the saved textures; a missing image still loads as a 2 by 2
		// texture instead of null.
		Assert.Equal(new[] { 5, 3, 7, 4, 2, 2 }, new[] { png.width, png.height, jpg.width, jpg.height, none.width, none.height });

		Assert.True(WonderIO.FileExists("photo.jpg", "saves"));
		WonderIO.DeleteFile("photo.jpg", "saves");
		Assert.False(WonderIO.FileExists("photo.jpg", "saves"));
		// Checks the disk directly too, so DeleteFile must remove the file, not just hide it from
		// FileExists.
		Assert.False(File.Exists(Path.Combine(dataPath, "saves/photo.jpg")));
	}

	[Fact]
	public void BuildInfoIsStampedOnceAndRegistered()
	{
		StartGame();
		BaseComponentVersionData info = AppSettings.BaseComponentVersionData;
		Assert.NotNull(info);
		string stamped = info.GetBuildData();
		// Expected stamp is "Machine: <name> \nBuildDate: yyyy-MM-dd HH:mm:ss", with a space
		// before the newline.
		var format = new Regex("^Machine: " + Regex.Escape(Environment.MachineName) + @" \nBuildDate: \d{4}-\d\d-\d\d \d\d:\d\d:\d\d$");
		Assert.Matches(format, stamped);

		// The last 8 characters are the HH:mm:ss time; waiting until the clock second changes
		// makes any new stamp differ from the old one.
		string second = stamped.Substring(stamped.Length - 8);
		while (DateTime.Now.ToString("HH:mm:ss") == second) Thread.Sleep(20);
		// OnEnable on already stamped data must keep the stamp, while UpdateBuildDate below must
		// replace it.
		info.OnEnable();
		Assert.Equal(stamped, info.GetBuildData());
		info.UpdateBuildDate();
		Assert.NotEqual(stamped, info.GetBuildData());
		Assert.Matches(format, info.GetBuildData());
	}

	[Fact]
	public void AnalyticsEventsReachTheServiceAndOneShotsSendOnce()
	{
		StartGame();
		SceneManager.LoadScene("GardenDung");
		// A short run lets the scene start and send its StartedInvention event.
		Host.RunSeconds(0.1f);
		Assert.True(Printed("[analytics] StartedInvention InventionName=GardenDung IsReplay=False"));
		PI3Analytics.OnCompletedInvention(2.5f);
		PI3Analytics.OnCompleteInventionReplay();
		PI3Analytics.OnCompletedAllInventions();
		PI3Analytics.OnToggledSubtitlesSetting(false);
		// Marking the invention complete before starting again makes the next start report
		// IsReplay=True and the previously-completed event.
		ProgressManager.Instance.LevelProgress.SetInventionComplete("GardenDung");
		PI3Analytics.OnStartedInvention();
		PI3Analytics.OnAbortedInvention(3);
		PI3Analytics.OnResetProgress();
		Assert.True(Printed("[analytics] CompletedInvention InventionName=GardenDung TimeTaken=2.5"));
		Assert.True(Printed("[analytics] WatchedInventionConsequenceAgain InventionName=GardenDung"));
		Assert.True(Printed("[analytics] CompletedAllInventions LastCompletedInventionName=GardenDung"));
		Assert.True(Printed("[analytics] ToggledSubtitles CurrentLanguage=English SubtitlesOn=False"));
		Assert.True(Printed("[analytics] StartedInvention InventionName=GardenDung IsReplay=True"));
		Assert.True(Printed("[analytics] StartedPreviouslyCompletedInvention InventionName=GardenDung"));
		Assert.True(Printed("[analytics] AbortedInvention InventionName=GardenDung IsReplay=True TimePlayed=3"));
		Assert.True(Printed("[analytics] ResetProgress AllInventionsComplete=False BikeComplete=False"));

		PI3Analytics.OnCompletedBike();
		// Before the bike replay is unlocked, completing the bike sends no replay event.
		Assert.False(Printed("[analytics] ReplayedBikePuzzle"));
		ProgressManager.Instance.BikeProgress.UnlockBikeReplay();
		PI3Analytics.OnCompletedBike();
		// CompletedBike is a one-shot, so the second completion adds only ReplayedBikePuzzle.
		Assert.Equal(1, Count("[analytics] CompletedBike"));
		Assert.True(Printed("[analytics] ReplayedBikePuzzle"));

		PI3Analytics.OnClickedAreaButton(InventionGroupType.Lake);
		PI3Analytics.OnClickedAreaButton(InventionGroupType.Tree);
		PI3Analytics.OnQuitOutro(4, true, false);
		PI3Analytics.OnQuitOutro(5, false, true);
		// Only the first area click is reported; the Tree click adds nothing.
		Assert.Equal(new[] { "[analytics] FirstSelectedArea AreaName=Lake" }, Host.Output.Where(l => l.Contains("FirstSelectedArea")));
		Assert.True(Printed("[analytics] WatchedOutroFirstTime TimeSpentInScene=4 InteractedWithBikeImage=True InteractedWithPancakeImage=False"));
		Assert.True(Printed("[analytics] WatchedOutro TimeSpentInScene=5 InteractedWithBikeImage=False InteractedWithPancakeImage=True"));

		Restart();
		// The one-shot record survives Restart, so an already sent name returns false and prints
		// nothing.
		Assert.False(AnalyticsBase.OneShotEvent("FirstSelectedArea", null));
		PI3Analytics.OnQuitOutro(6, false, false);
		Assert.Equal(0, CountStarting("[analytics] FirstSelectedArea") + CountStarting("[analytics] WatchedOutroFirstTime"));
		Assert.True(Printed("[analytics] WatchedOutro TimeSpentInScene=6 InteractedWithBikeImage=False InteractedWithPancakeImage=False"));
		// A name never sent before returns true and prints its parameters as Key=Value.
		Assert.True(AnalyticsBase.OneShotEvent("Fresh", new Dictionary<string, object> { { "Key", 1 } }));
		Assert.True(Printed("[analytics] Fresh Key=1"));
	}

	[Fact]
	public void DOTweenSamplesMoveTheirTargets()
	{
		StartGame();
		SceneManager.LoadScene("DOTweenSamples");
		Host.RunFrame();
		Transform cubeA = GameObject.Find("CubeA").transform, cubeB = GameObject.Find("CubeB").transform;
		Transform target = GameObject.Find("Target").transform;

		// Positions are sampled at whole seconds of the sample scene's tweens; after nine seconds
		// cubeA is back at its one-second position.
		Host.RunSeconds(1);
		AssertAt(-5, 3, cubeA);
		AssertAt(1, 3, cubeB);
		AssertAt(3, 2, target);
		Assert.Equal(135, target.eulerAngles.y, 2);
		Assert.Equal(1, target.localScale.y, 2);

		Host.RunSeconds(1);
		AssertAt(-3, 1, cubeA);
		AssertAt(3, 1, cubeB);
		AssertAt(4, 2, target);
		Assert.Equal(0.2f, target.localScale.y, 2);

		Host.RunSeconds(1);
		AssertAt(3, 2, target);
		Assert.Equal(1, target.localScale.y, 2);

		Host.RunSeconds(6);
		AssertAt(-5, 3, cubeA);
		AssertAt(0, -2, target);
		Assert.Equal(0, target.eulerAngles.y, 2);
	}

	[Fact]
	public void SmallHelpersPlaySoundsAndTurnOffNavigation()
	{
		StartGame();
		// Navigation events are already off once the game has started.
		Assert.False(EventSystem.current.sendNavigationEvents);

		SceneManager.LoadScene("Outro");
		Host.RunSeconds(1);
		// The Outro plays the bike ride sound on load, and clicking the hotspot plays it again.
		Assert.Equal(1, Count("[sound] FindusBikeRide"));
		Host.Click(GameObject.Find("FindusHotspot"));
		Assert.Equal(2, Count("[sound] FindusBikeRide"));
		Assert.Contains(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip.name == "FindusBikeRide");

		Host.RunSeconds(7);
		GameObject grammophone = GameObject.Find("Grammophone");
		int cranks = CountStarting("[sound] Crank");
		Host.Click(grammophone);
		Assert.Equal(cranks + 1, CountStarting("[sound] Crank"));
		// Each click plays one clip picked from Crank1 to Crank3.
		Assert.Matches("^\\[sound\\] Crank[123]$", Host.Output.Last(l => l.StartsWith("[sound] Crank")));

		RandomAudioFromEvent crank = grammophone.GetComponent<RandomAudioFromEvent>();
		AudioClip[] clips = crank.clips;
		// With no clips, the click plays nothing.
		crank.clips = new AudioClip[0];
		Host.Click(grammophone);
		// Clips are restored so the next click checks only a null audio source, which must also
		// play nothing.
		crank.clips = clips;
		crank.audioSource = null;
		Host.Click(grammophone);
		Assert.Equal(cranks + 1, CountStarting("[sound] Crank"));
	}
}
