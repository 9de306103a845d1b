/*
 * Walks the settings flow behind the parental gate: entering a birth year by keyboard or keypad,
 * the accepted age range, volume sliders, links, subtitles, progress reset, language choice and
 * the stack of Escape handlers. Helpers click, press keys or type and then run one frame. Results
 * are read from host log lines tagged by kind, such as sound, analytics, mixer, url and scene.
 * AnswerGate opens settings and answers the gate in a single step, so every test that needs the
 * settings window starts with it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SettingsJobTests : GameTest
{
	/// <summary>
	/// The analytics lines logged once a gate answer is judged.
	/// </summary>
	const string Granted = "[analytics] UsedParentalGate success=True";
	const string Refused = "[analytics] UsedParentalGate success=False";

	static GameObject Find(string name, GameObject under = null)
	{
		// Searches under the given object, or under every root, inactive objects included.
		var all = (under != null ? new[] { under } : Host.Roots).SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).Where(g => g.name == name).ToList();
		// When several objects share the name, an active one wins, then the first inactive one;
		// null if there is none.
		return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
	}

	static bool Active(string name) { GameObject go = Find(name); return go != null && go.activeInHierarchy; }
	static string Shown(string name) { return Find(name).GetComponent<Text>().text; }
	/// <summary>
	/// The birth year for a given age this calendar year; age 13 gives the current year minus 13.
	/// </summary>
	static string Year(int age) { return (DateTime.Today.Year - age).ToString(); }
	static void Click(string name) { Host.Click(Find(name)); Host.RunFrame(); }
	static void Key(KeyCode key) { Host.PressKey(key); Host.RunFrame(); }
	static void Type(string text) { Host.TypeText(text); Host.RunFrame(); }
	static int Voices() { return Host.Output.Count(l => l.StartsWith("[sound] LongGameIntro")); }

	/// <summary>
	/// Settings opens the gate first. The year field is focused, the text typed and the answer
	/// confirmed with Return.
	/// </summary>
	static void AnswerGate(string typed)
	{
		Click("Settings");
		Click("YearOfBirth");
		Type(typed);
		Key(KeyCode.Return);
	}

	[Fact]
	public void ParentalGateAsksTheYearByKeyboardOrKeypad()
	{
		StartGame();
		Click("Settings");
		Assert.True(Active("ParentalGatePopup(Clone)") && Active("OK"));
		Click("YearOfBirth");
		// While the field is focused the shown text ends with cursor markup after the digits.
		Type("19");
		Host.RunSeconds(0.6f);
		Assert.Equal("19<color=#FFFFFFFF>|</color>", Shown("YearOfBirth"));
		// The field keeps at most four digits: 19 followed by 857 gives 1985, Backspace leaves 198
		// and 0 makes 1980.
		Type("857");
		Key(KeyCode.Backspace);
		Assert.StartsWith("198<", Shown("YearOfBirth") + "<");
		Type("0");
		Key(KeyCode.Return);
		// A passed gate logs success, opens settings and removes the popup.
		Assert.True(Printed(Granted) && Active("SettingsWindow") && !Active("ParentalGatePopup(Clone)"));

		// In the same scene a passed gate is not asked again; after MainMenu is reloaded it is.
		Click("CloseSettings");
		Click("Settings");
		Assert.True(Active("SettingsWindow") && !Active("ParentalGatePopup(Clone)"));

		SceneManager.LoadScene("MainMenu");
		Host.RunFrame();
		Click("Settings");
		// Closing the gate or pressing Escape logs nothing and opens nothing, and Escape does not
		// quit. Only the first answer has been logged.
		Click("CloseGate");
		Assert.False(Active("ParentalGatePopup(Clone)") || Active("SettingsWindow"));
		Click("Settings");
		Key(KeyCode.Escape);
		Assert.False(Active("ParentalGatePopup(Clone)") || Host.QuitRequested);
		Assert.Single(Host.Output, l => l.Contains("UsedParentalGate"));

		// With a touch keyboard supported, OK is hidden and the year field opens a keypad, raising
		// the gate window to y 75. Keys 1, 9, 8, 8, 2 stop at 1988, and Backspace and 0 give 1980.
		TouchScreenKeyboard.isSupported = true;
		Click("Settings");
		Assert.False(Active("OK"));
		Click("YearOfBirth");
		Assert.True(Active("Keypad(Clone)"));
		Assert.Equal(75f, Find("GateWindow").transform.localPosition.y);
		foreach (char digit in "19882") Click("Key" + digit);
		Click("KeyBackspace");
		Click("Key0");
		Assert.Equal("1980", Shown("YearOfBirth").Split('<')[0]);
		Click("KeyOk");
		Assert.Equal(2, Count(Granted));
		Assert.False(Active("Keypad(Clone)") || Active("ParentalGatePopup(Clone)"));
	}

	[Fact]
	public void GateAcceptsAgesThirteenToHundredTwenty()
	{
		// Ages 12 and 121 fail and 13 and 120 pass, so both ends of 13 to 120 are accepted; a
		// three-digit year and a non-digit entry fail. On failure the Fail state plays and the
		// refusal is logged only after about a second. The popup is gone either way.
		foreach (var (typed, passes) in new[] { (Year(12), false), (Year(13), true), (Year(120), true), (Year(121), false), ("198", false), ("19x0", false) }) {
			StartGame();
			AnswerGate(typed);
			if (!passes) {
				Assert.Equal("Fail", Find("GateWindow").GetComponent<Animator>().currentState);
				Assert.DoesNotContain(Host.Output, l => l.Contains("UsedParentalGate"));
				Host.RunSeconds(1f);
			}
			Assert.True(Printed(passes ? Granted : Refused), typed);
			Assert.Equal(passes, Active("SettingsWindow"));
			Assert.False(Active("ParentalGatePopup(Clone)"));
		}
	}

	[Fact]
	public void SettingsSetVolumeOpenLinksAndHideSubtitles()
	{
		StartGame();
		// At start the mixer is set to 0.0 for both levels, and the sfx slider reads 1.
		Assert.True(Printed("[mixer] sfxLevel=0.0") && Printed("[mixer] musicLevel=0.0"));
		Click("Play");
		Host.RunSeconds(2.5f);
		Assert.True(Active("SubtitlePanel"));
		AnswerGate(Year(40));
		Assert.True(Printed("[analytics] OpenedSettingsWindow"));
		Assert.Equal(1f, Find("Sfx").GetComponent<Slider>().value);

		// The toggle hides the panel at once while voices keep playing. Switched on again, the
		// panel is back within three seconds.
		Click("Subtitles");
		Assert.False(Active("SubtitlePanel"));
		int voices = Voices();
		Host.RunSeconds(3f);
		Assert.True(Voices() > voices && !Active("SubtitlePanel"));
		Click("Subtitles");
		Host.RunSeconds(3f);
		Assert.True(Active("SubtitlePanel"));
		Click("Subtitles");

		// Slider 0 gives -80.0 and 0.5 gives -6.0. Both levels and the subtitle toggle are
		// restored after the restart below.
		Host.SetSlider(Find("Sfx"), 0f);
		Host.SetSlider(Find("Music"), 0.5f);
		Assert.True(Printed("[mixer] sfxLevel=-80.0") && Printed("[mixer] musicLevel=-6.0"));

		// Each link logs a url, and support adds platform, language and scene. RateUs logs nothing
		// on this platform but opens a store page on Android.
		foreach (string link in new[] { "Facebook", "Support", "Privacy", "Website", "RateUs" }) Click(link);
		Assert.True(Printed("[url] https://www.facebook.com/Zenvotia/") && Printed("[url] http://zenvotia.se/privacypolicy") && Printed("[url] http://zenvotia.com"));
		Assert.True(Printed("[url] http://www.zenvotia.com/support?app=PI3_LinuxPlayer&lang=English&scene=MainMenu"));
		Assert.True(Printed("[analytics] OpenedWebPageFromSettings Page=Support"));
		Assert.DoesNotContain(Host.Output, l => l.Contains("RateUs"));
		Application.platform = RuntimePlatform.Android;
		Click("RateUs");
		Assert.True(Printed("[url] market://details?id=com.example.game"));

		Click("CloseSettings");
		Restart();
		Assert.True(Printed("[mixer] sfxLevel=-80.0") && Printed("[mixer] musicLevel=-6.0"));
		AnswerGate(Year(40));
		Assert.Equal(0.5f, Find("Music").GetComponent<Slider>().value);
		Assert.False(Find("Subtitles").GetComponent<Toggle>().isOn);
	}

	[Fact]
	public void ResetProgressClearsEverythingAfterConfirm()
	{
		StartGame();
		// Kitchen is complete, the front wheel attached and the long welcome marked before the
		// restart. Visiting KitchenBun and coming back leaves kitchen button state 1.
		foreach (string invention in InventionMapper.GetInventionsInGroup(InventionGroupType.Kitchen)) ProgressManager.Instance.LevelProgress.SetInventionComplete(invention);
		ProgressManager.Instance.LevelProgress.SaveProgress();
		ProgressManager.Instance.BikeProgress.UnlockNewBikePart(BikePartType.FrontWheel);
		ProgressManager.Instance.BikeProgress.AttachBikePart(BikePartType.FrontWheel);
		GameIntroductionRoutine.SetLongWelcomeCompleted(true);
		Restart();
		Click("Play");
		Host.RunSeconds(2f);
		Click("Kitchen");
		Click("KitchenBun");
		Host.RunSeconds(1f);
		Click("Back");
		Host.RunSeconds(1f);
		Key(KeyCode.Escape);
		Host.RunSeconds(1f);
		Assert.True(Active("FrontWheel") && Find("Star", Find("KitchenBun")).activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("PI3_ButtonState_Kitchen", 0));

		AnswerGate(Year(40));
		// Cancel keeps progress. Confirm logs the reset; clears stars, parts and button state;
		// returns the camera to (0, 10, -10); and hides Pettson.
		Click("ResetProgress");
		Click("Cancel");
		Host.RunSeconds(0.6f);
		Assert.True(ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted("KitchenBun") && !Active("ResetProgressPopup(Clone)"));
		Click("ResetProgress");
		Click("Confirm");
		Host.RunSeconds(0.6f);
		Assert.True(Printed("[analytics] ResetProgress AllInventionsComplete=False BikeComplete=False"));
		Assert.False(Find("Star", Find("KitchenBun")).activeSelf || Find("FrontWheel").activeSelf || Active("Kitchen"));
		Assert.Equal(0, PlayerPrefs.GetInt("PI3_ButtonState_Kitchen", 0));
		Assert.Equal(new Vector3(0, 10, -10), Camera.main.transform.position);
		Assert.False(Find("Pettson").GetComponent<Animator>().bools["isShowing"]);

		Click("CloseSettings");
		// After the reset Play gives the long intro again, and the cleared progress is still empty
		// after a restart.
		Click("Play");
		Host.RunSeconds(2f);
		Assert.True(Printed("[sound] LongGameIntro1_Findus_English"));
		SceneManager.LoadScene("KitchenSkiing");
		Host.RunSeconds(2f);
		Assert.Equal(2, Count("[sound] GeneralInstruction_Pettson_English"));
		Restart();
		Assert.False(ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted("KitchenBun") || ProgressManager.Instance.BikeProgress.IsBikePartUnlocked(BikePartType.FrontWheel));
	}

	[Fact]
	public void LanguageChoiceSwitchesTextAndVoicesAndIsKept()
	{
		StartGame();
		AnswerGate(Year(40));
		// Choosing Swedish logs one change, and choosing it again logs nothing. Voices and
		// subtitles then use Swedish.
		Click("Swedish");
		Assert.True(Printed("[analytics] ChangedLanguageSetting fromLanguage=English toLanguage=Swedish"));
		Click("Swedish");
		Assert.Single(Host.Output, l => l.Contains("ChangedLanguageSetting"));
		Click("CloseSettings");
		Click("Play");
		Host.RunSeconds(2.5f);
		Assert.True(Printed("[sound] LongGameIntro1_Findus_Swedish"));
		Assert.Equal("God morgon! Är du vaken?", Shown("SubtitleText"));

		Restart();
		// Toggles cleared by hand are set again from the stored choice when the gate is passed.
		// Setting French then gives English voice lines.
		Find("Swedish").GetComponent<Toggle>().isOn = Find("German").GetComponent<Toggle>().isOn = false;
		AnswerGate(Year(40));
		Host.RunFrame();
		Assert.Equal(new[] { false, true, false }, new[] { "English", "Swedish", "German" }.Select(l => Find(l).GetComponent<Toggle>().isOn));
		Localization.Instance.SetLanguage(SystemLanguage.French);
		Click("CloseSettings");
		Click("Play");
		Host.RunSeconds(2.5f);
		Assert.True(Printed("[sound] ShortGameIntro1_Pettson_English"));
	}

	[Fact]
	public void BackButtonGoesToTheLatestHandlerOnly()
	{
		StartGame();
		// In Outro, Escape loads MainMenu, which is logged for the second time after startup.
		// QuitApplication requests quit and logs it.
		SceneManager.LoadScene("Outro");
		Host.RunFrame();
		AndroidBackButton back = Find("Home").GetComponent<AndroidBackButton>();
		Key(KeyCode.Escape);
		Host.RunSeconds(0.6f);
		Assert.Equal(2, Count("[scene] MainMenu"));
		back.QuitApplication();
		Assert.True(Host.QuitRequested && Printed("[quit]"));

		TESTFLAGS.SkipIntro = true;
		StartGame();
		Click("Play");
		Host.RunSeconds(2f);
		// Escape handlers act as a stack: the gate opened last closes first, then the area menu,
		// and only with none left does Escape quit.
		Click("Kitchen");
		Click("Settings");
		Key(KeyCode.Escape);
		Assert.True(Active("SelectInventionMenu") && !Active("ParentalGatePopup(Clone)"));
		Key(KeyCode.Escape);
		Assert.False(Active("SelectInventionMenu") || Host.QuitRequested);
		Key(KeyCode.Escape);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void HandlerRegisteringAgainMovesToTheFront()
	{
		TESTFLAGS.SkipIntro = true;
		StartGame();
		Click("Play");
		Host.RunSeconds(2f);
		Click("Kitchen");
		AnswerGate(Year(40));
		// Opening the garden menu after settings puts its handler in front, so Escape closes the
		// menu first, then settings, and only then quits.
		Click("Garden");
		Key(KeyCode.Escape);
		Assert.True(Active("SettingsWindow") && !Active("SelectInventionMenu"));
		Key(KeyCode.Escape);
		Assert.False(Active("SettingsWindow") || Host.QuitRequested);
		Key(KeyCode.Escape);
		Assert.True(Host.QuitRequested);
	}
}
