/*
 * Drives the main menu through the test host and checks what it shows, plays and stores: the long
 * and short intro, character clicks, the area page menu and its arrows, invention buttons, the
 * bicycle miniature, the star glitter effect, area medals and the interaction lock. The helpers
 * find objects by name under every scene root. Clicks are followed by one frame so that results
 * are in place before the asserts. Sounds are counted from the host's output log. Each test starts
 * the game itself, and StartAndPlay skips the intro through a test flag and waits two seconds for
 * the menu to settle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuJobTests : GameTest
{
	/// <summary>
	/// Searches each root in order and returns the first match. Inactive objects are found too,
	/// because Walk compares names without checking active state. Returns null when nothing
	/// matches.
	/// </summary>
	static GameObject Obj(string name)
	{
		return Host.Roots.Select(r => Walk(r.transform, name)).FirstOrDefault(g => g != null);
	}

	/// <summary>
	/// Pre-order depth-first search: a node is tested before its children, so an ancestor beats a
	/// descendant with the same name.
	/// </summary>
	static GameObject Walk(Transform t, string name)
	{
		if(t.gameObject.name == name) return t.gameObject;
		foreach(Transform child in t) {
			GameObject found = Walk(child, name);
			if(found != null) return found;
		}
		return null;
	}

	/// <summary>
	/// Runs one frame after the click so that effects applied on the next frame are visible to the
	/// caller's asserts.
	/// </summary>
	static void Click(string name)
	{
		Host.Click(Obj(name));
		Host.RunFrame();
	}

	/// <summary>
	/// Counts lines by prefix only, so any longer sound key with the same start is counted as well.
	/// </summary>
	static int Sounds(string prefix)
	{
		return Host.Output.Count(l => l.StartsWith("[sound] " + prefix));
	}

	static Character Pettson { get { return GameEventUI.Instance.pettson; } }
	static Character Findus { get { return GameEventUI.Instance.findus; } }
	/// <summary>
	/// Horizontal position of the page content. The tests expect each page step to move it 1000
	/// units to the left.
	/// </summary>
	static float ContentX { get { return Obj("Content").GetComponent<RectTransform>().anchoredPosition.x; } }

	static bool Shown(string arrow)
	{
		// An arrow counts as shown only when it is both clickable and fully opaque. During a page
		// move both arrows are disabled and the pressed one is faded.
		return Obj(arrow).GetComponent<Button>().interactable && Obj(arrow).GetComponent<Image>().color.a == 1;
	}

	void StartAndPlay()
	{
		// Set before StartGame so that the start already runs with the intro skipped.
		TESTFLAGS.SkipIntro = true;
		StartGame();
		Click("Play");
		Host.RunSeconds(2);
	}

	[Fact]
	public void PlayGivesTheLongIntroOnceThenTheShortOne()
	{
		// The camera starts at height 10 with the area buttons hidden, and after Play it has
		// reached 0 within 1.1 seconds.
		StartGame();
		Assert.Equal(10, Camera.main.transform.position.y);
		Assert.False(Obj("Kitchen").activeSelf);

		Click("Play");
		Assert.True(Printed("[sound] ButtonClick"));
		Host.RunSeconds(1.1f);
		Assert.Equal(0, Camera.main.transform.position.y);
		var subtitles = new List<string>();
		// Steps frames until the bicycle miniature appears, at most 600 of them. A subtitle is
		// recorded only while the panel is visible and only when it differs from the last one, so
		// each line is stored once.
		for(int i = 0; i < 600 && !Obj("Bicycle").activeSelf; i++) {
			Host.RunFrame();
			string text = Obj("SubtitleText").GetComponent<Text>().text;
			if(Obj("SubtitlePanel").activeSelf && subtitles.LastOrDefault() != text) subtitles.Add(text);
		}
		Assert.True(Pettson.IsShowing() && Findus.IsShowing());
		// Builds seven keys whose speakers alternate: odd numbers are Findus lines, even numbers
		// are Pettson lines. For example, i=1 gives LongGameIntro1_Findus and i=2 gives
		// LongGameIntro2_Pettson. Voices add _English, and subtitles are the localized text of the
		// same keys in the same order.
		var keys = Enumerable.Range(1, 7).Select(i => "LongGameIntro" + i + (i % 2 == 1 ? "_Findus" : "_Pettson")).ToList();
		Assert.Equal(keys.Select(k => "[sound] " + k + "_English"), Host.Output.Where(l => l.StartsWith("[sound] LongGameIntro")));
		Assert.Equal(keys.Select(k => Localization.Instance.Localize(k)), subtitles);
		// Seven plops: the first at default pitch, then each one 0.05 higher, from 1.05 up to
		// 1.30.
		Assert.Equal(new[] { "[sound] plop", "[sound] plop pitch=1.05", "[sound] plop pitch=1.10", "[sound] plop pitch=1.15",
			"[sound] plop pitch=1.20", "[sound] plop pitch=1.25", "[sound] plop pitch=1.30" }, Host.Output.Where(l => l.StartsWith("[sound] plop")));
		Assert.Equal(1, PlayerPrefs.GetInt("LongWelcomeCompleted"));
		// Keeps the largest scale seen over 30 frames. The kitchen button must pulse above 1.05
		// while the garden button stays at 1.
		float kitchen = 1, garden = 1;
		for(int i = 0; i < 30; i++, Host.RunFrame()) {
			kitchen = Mathf.Max(kitchen, Obj("Kitchen").transform.localScale.x);
			garden = Mathf.Max(garden, Obj("Garden").transform.localScale.x);
		}
		Assert.True(kitchen > 1.05f && garden == 1);

		// The long welcome is now stored as completed, so Play gives the short intro: tree and
		// bicycle are visible by 1.7 s and the first short line plays by 2 s. Clicking Garden
		// keeps the second short line from playing.
		Restart();
		Click("Play");
		Host.RunSeconds(1.7f);
		Assert.True(Obj("Tree").activeSelf && Obj("Bicycle").activeSelf);
		Host.RunSeconds(0.3f);
		Assert.True(Printed("[sound] ShortGameIntro1_Pettson_English"));
		Click("Garden");
		Host.RunSeconds(3);
		Assert.Equal(0, Sounds("LongGameIntro") + Sounds("ShortGameIntro2"));
	}

	[Fact]
	public void CharacterClickSpeaksOnceAtATimeOnTheMenuOnly()
	{
		// A character click right after the menu appears plays nothing; after the 3.5 s wait
		// clicks are answered.
		StartAndPlay();
		Click("Pettson");
		Assert.Equal(0, Sounds("PettsonClick"));
		Host.RunSeconds(3.5f);

		// Repeated clicks while Pettson speaks play his line only once, yet Findus can speak at
		// the same time. isSpeaking clears within about 1.1 s, after which a click plays again.
		Click("Pettson");
		Click("Pettson");
		Click("Findus");
		Assert.Equal(1, Sounds("PettsonClick"));
		Assert.Equal(1, Sounds("FindusClick"));
		Assert.True(Pettson.animator.bools["isSpeaking"]);
		Host.RunSeconds(1.1f);
		Assert.False(Pettson.animator.bools["isSpeaking"]);
		Click("Pettson");
		Assert.Equal(2, Sounds("PettsonClick"));

		// A second line cuts the first, and its exit, short; he exits after the second line.
		Pettson.EnterTalkExit(LocalizationKeys.AllDone_Pettson);
		Host.RunSeconds(0.5f);
		Pettson.EnterTalkExit(LocalizationKeys.GoldStar_Pettson);
		Host.RunSeconds(0.7f);
		Assert.True(Pettson.IsShowing());
		Host.RunSeconds(0.5f);
		Assert.False(Pettson.IsShowing());

		// Inside an invention scene a click is passed to characterClickedEvent instead of playing
		// a click line, so the count stays at 2.
		SceneManager.LoadScene("KitchenBun");
		Host.RunSeconds(1);
		var clicked = new List<CharacterName>();
		InventionEventManager.Instance.characterClickedEvent += clicked.Add;
		Click("Pettson");
		Assert.Equal(new[] { CharacterName.Pettson }, clicked);
		Assert.Equal(2, Sounds("PettsonClick"));
	}

	[Fact]
	public void AreaMenuOpensOnItsPageStepsSnapsAndCloses()
	{
		StartAndPlay();
		// Garden opens the menu straight on its own page at x -1000 and hides both characters.
		Click("Garden");
		Assert.True(Obj("SelectInventionMenu").activeSelf);
		Assert.False(Pettson.IsShowing() || Findus.IsShowing() || Pettson.animator.bools["isSpeaking"]);
		Assert.Equal(-1000, ContentX);
		Assert.True(Shown("Left") && Shown("Right"));

		// A step lasts about 0.6 s and moves the content one page, from -1000 to -2000.
		Click("Right");
		Assert.False(Obj("Left").GetComponent<Button>().interactable || Obj("Right").GetComponent<Button>().interactable);
		Assert.True(Obj("Right").GetComponent<Image>().color.a < 1);
		Host.RunSeconds(0.6f);
		Assert.Equal(-2000, ContentX);
		Assert.True(Shown("Left") && Shown("Right"));

		// A leftward drag on a page also moves one page forward, and the arrows stay hidden until
		// the snap ends at -3000.
		Host.Drag(Obj("LakePage"), new Vector3(-5, 0, 0));
		Assert.False(Shown("Left"));
		Host.RunSeconds(0.6f);
		Assert.Equal(-3000, ContentX);
		Assert.True(Shown("Left") && Shown("Right"));

		// Clicking the backdrop closes the menu and brings the characters back. Escape closes an
		// open menu without asking the app to quit.
		Click("Backdrop");
		Assert.False(Obj("SelectInventionMenu").activeSelf);
		Assert.True(Pettson.IsShowing() && Findus.IsShowing());
		Click("Lake");
		Host.PressKey(KeyCode.Escape);
		Host.RunFrame();
		Assert.False(Obj("SelectInventionMenu").activeSelf);
		Assert.False(Host.QuitRequested);
		Assert.True(Pettson.IsShowing() && Findus.IsShowing());
	}

	[Fact]
	public void InventionButtonStartsItsSceneAndTheMenuRemembersTheArea()
	{
		// GardenDung is saved as complete before the game starts, so its button shows a star and
		// GardenCarrot's does not.
		var progress = new LevelProgressData();
		progress.SetInventionComplete("GardenDung");
		progress.SaveProgress();
		StartAndPlay();
		Click("Garden");
		Assert.Equal("GardenDung", Obj("GardenDung").GetComponentInChildren<Text>().text);
		Assert.True(Walk(Obj("GardenDung").transform, "Star").activeSelf);
		Assert.False(Walk(Obj("GardenCarrot").transform, "Star").activeSelf);

		// The invention button plays exactly one click and switches the active scene within that
		// frame.
		int clicks = Count("[sound] ButtonClick");
		Click("GardenCarrot");
		Assert.Equal(clicks + 1, Count("[sound] ButtonClick"));
		Assert.Equal("GardenCarrot", SceneManager.GetActiveScene().name);
		Host.RunSeconds(1);

		// Back loads MainMenu with the area menu reopened on the garden page, so the chosen area
		// survives the scene load.
		Click("Back");
		Host.RunFrame();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.True(Obj("SelectInventionMenu").activeSelf);
		Assert.Equal(-1000, ContentX);
	}

	[Fact]
	public void BicycleMiniatureShowsPartsAndNotifiesAndOpensTheBike()
	{
		StartAndPlay();
		// With no bike progress, no part is visible and the miniature does not notify.
		Animator miniature = Obj("Bicycle").GetComponent<Animator>();
		Assert.DoesNotContain(Obj("BikeParts").GetComponentsInChildren<BikePartTag>(), p => p.gameObject.activeSelf);
		Assert.False(miniature.bools.GetValueOrDefault("Notify"));

		// No save call follows these bike calls, yet the restart reads them. Only the attached
		// front wheel shows, and the unlocked but unattached rear wheel turns Notify on.
		var bike = new BicycleProgressData();
		bike.UnlockNewBikePart(BikePartType.FrontWheel);
		bike.UnlockNewBikePart(BikePartType.RearWheel);
		bike.AttachBikePart(BikePartType.FrontWheel);
		Restart();
		Click("Play");
		Host.RunSeconds(2);
		Assert.True(Obj("FrontWheel").activeSelf);
		Assert.False(Obj("RearWheel").activeSelf);
		Assert.True(Obj("Bicycle").GetComponent<Animator>().bools["Notify"]);

		// Once replay is unlocked, every part, inactive ones included, must be active, and Notify
		// is off. Clicking the miniature then opens the assembly scene.
		bike.UnlockBikeReplay();
		Restart();
		Click("Play");
		Host.RunSeconds(2);
		Assert.All(Obj("BikeParts").GetComponentsInChildren<BikePartTag>(true), p => Assert.True(p.gameObject.activeSelf));
		Assert.False(Obj("Bicycle").GetComponent<Animator>().bools["Notify"]);
		Click("Bicycle");
		Assert.Equal("BicycleAssembly", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void KeyLSpawnsAStarThatSpinsFadesAndGoes()
	{
		// Key L adds exactly one child under StarGlitter. It rotates within 1 s, fades below 0.9
		// alpha by 2.5 s and is destroyed by 3.1 s; Unity's overloaded == then reports the
		// reference as null.
		StartGame();
		Host.PressKey(KeyCode.L);
		Host.RunFrame();
		Transform star = Obj("StarGlitter").transform.Cast<Transform>().Single();
		Host.RunSeconds(1);
		Assert.NotEqual(0, star.localEulerAngles.z);
		Host.RunSeconds(1.5f);
		Assert.True(star.GetComponent<Image>().color.a < 0.9f);
		Host.RunSeconds(0.6f);
		Assert.True(star == null);
		Assert.Empty(Obj("StarGlitter").transform.Cast<Transform>());
	}

	[Fact]
	public void LongWelcomeFollowsTheTestFlags()
	{
		// The stored flag is overridden by the test flags: fresh progress forces false over a
		// stored true, and complete progress forces true.
		Assert.False(GameIntroductionRoutine.IsLongWelcomeCompleted());
		GameIntroductionRoutine.SetLongWelcomeCompleted(true);
		Assert.True(GameIntroductionRoutine.IsLongWelcomeCompleted());
		TESTFLAGS.AlwaysStartWithFreshProgress = true;
		Assert.False(GameIntroductionRoutine.IsLongWelcomeCompleted());
		GameIntroductionRoutine.ResetIntroFlags();
		TESTFLAGS.StartWithCompleteProgress = true;
		Assert.True(GameIntroductionRoutine.IsLongWelcomeCompleted());
	}

	[Fact]
	public void AreaButtonTurnsIntoAMedalOnceAndResetClearsIt()
	{
		StartAndPlay();
		// Completing every kitchen invention and reloading MainMenu plays the medal effect once
		// and stores button state 1. The next load goes straight to the idle medal.
		foreach(string invention in InventionMapper.GetInventionsInGroup(InventionGroupType.Kitchen)) {
			ProgressManager.Instance.LevelProgress.SetInventionComplete(invention);
		}
		SceneManager.LoadScene("MainMenu");
		Host.RunFrame();
		Assert.Equal("AreaButtonMedalEffect", Obj("Kitchen").GetComponent<Animator>().currentState);
		Assert.Equal(1, PlayerPrefs.GetInt("PI3_ButtonState_Kitchen"));
		SceneManager.LoadScene("MainMenu");
		Host.RunFrame();
		Assert.Equal("AreaButtonIdleMedal", Obj("Kitchen").GetComponent<Animator>().currentState);

		// A confirmed reset clears the stored state and hides Kitchen. After Play the button runs
		// its show animation again.
		Obj("SettingsWindow").SetActive(true);
		Click("ResetProgress");
		Click("Confirm");
		Assert.Equal(0, PlayerPrefs.GetInt("PI3_ButtonState_Kitchen"));
		Assert.False(Obj("Kitchen").activeSelf);
		Click("Play");
		Host.RunSeconds(2);
		Assert.Equal("AreaButtonShow", Obj("Kitchen").GetComponent<Animator>().currentState);
	}

	[Fact]
	public void ArrowsHideAtTheFirstAndLastPage()
	{
		StartAndPlay();
		// Kitchen is the first page, so the left arrow is hidden. Tree is the last page, at -5000,
		// so the right arrow is hidden.
		Click("Kitchen");
		Assert.True(!Shown("Left") && Shown("Right"));
		Click("Backdrop");
		Click("Tree");
		Assert.True(Shown("Left") && !Shown("Right"));
		Assert.Equal(-5000, ContentX);
	}

	[Fact]
	public void InteractionLockKeepsItsKey()
	{
		// The holder may take the lock again and any other key is refused. Unlocking with a wrong
		// key changes nothing, and after the holder unlocks, any key can take it.
		InteractionLock interactionLock = new GameObject("lock").AddComponent<InteractionLock>();
		Assert.True(interactionLock.TryTakeLock("a"));
		Assert.False(interactionLock.TryTakeLock("b"));
		Assert.True(interactionLock.TryTakeLock("a"));
		interactionLock.Unlock("b");
		Assert.True(interactionLock.IsLockedBy("a"));
		interactionLock.Unlock("a");
		Assert.False(interactionLock.IsLocked || interactionLock.IsLockedBy("a"));
		Assert.True(interactionLock.TryTakeLock("b"));
	}
}
