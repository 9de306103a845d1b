// Example host: the "MainMenu" scene, built as its scene file would hold it.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds the main menu in code. It makes the camera and event system, MainMenu with its camera
/// positions and play button, one area button per invention group plus the bicycle miniature, and
/// the event UI with both characters. It also builds the paged invention picker and the settings
/// window behind a parental gate. Area buttons and picker pages both take their order from
/// InventionGroupType with None skipped, so they line up group by group.
/// </summary>
static class MainMenuScene {
	/// <summary>
	/// Group page n of the picker sits at x = n × 1000 inside the scroll content.
	/// </summary>
	const float pageWidth = 1000;

	public static void Build() {
		// The camera starts at y 10, the same as cameraUpPosition. DisableNavigationEvents goes on
		// the EventSystem object that Scene returns.
		Make.Scene(10).AddComponent<DisableNavigationEvents>();
		Make.Add<InventionEventManager>("InventionEventManager");

		MainMenu menu = Make.Add<MainMenu>("MainMenu");
		menu.gameObject.AddComponent<AndroidEscapeQuitter>();
		menu.cameraUpPosition = new Vector3(0, 10, -10);
		menu.cameraDownPosition = new Vector3(0, 0, -10);
		menu.playButton = Make.Btn("Play", null, 0, -200);

		Transform areas = Make.Go("AreaButtons").transform;
		menu.areaButtonsGroup = areas.gameObject;
		// x is raised by 250 before each use, so the first area button lands at -625 and the next
		// ones at -375, -125, and so on.
		float x = -875;
		foreach(InventionGroupType group in Enum.GetValues(typeof(InventionGroupType))) {
			if(group == InventionGroupType.None) continue;
			Button area = Make.Btn(group.ToString(), areas, x += 250, 150);
			// The area button gets an Animator with no clips.
			Make.Anim(area.gameObject);
			area.gameObject.AddComponent<OpenSelectInventionMenuButton>().inventionGroup = group;
			area.gameObject.AddComponent<InventionGroupTag>().inventionGroup = group;
		}
		// The bicycle button is a child of AreaButtons too, placed below the row at y -150.
		BuildBicycleMiniature(areas);

		GameEventUI ui = Make.EventUI(true, true);
		Make.Add<UIStarGlitter>("StarGlitter", ui.transform, 0, 300).starPrefab = Resources.Load<GameObject>(Prefabs.Star);

		BuildSelectInventionMenu();
		BuildSettings();
	}

	static void BuildBicycleMiniature(Transform areas) {
		Button bicycle = Make.Btn("Bicycle", areas, 0, -150);
		Make.Anim(bicycle.gameObject);
		BicycleMiniature miniature = bicycle.gameObject.AddComponent<BicycleMiniature>();
		// The bicycle's OpenSelectInventionMenuButton gets no inventionGroup, so it keeps the
		// field's default value.
		miniature.areaButton = bicycle.gameObject.AddComponent<OpenSelectInventionMenuButton>();
		miniature.bicycleParts = Make.Go("BikeParts", bicycle.transform);
		foreach(BikePartType part in Enum.GetValues(typeof(BikePartType))) {
			// Adds one BikePartTag image per bike part, skipping None, under BikeParts.
			if(part != BikePartType.None) Make.Img(part.ToString(), miniature.bicycleParts.transform).gameObject.AddComponent<BikePartTag>().bikePartType = part;
		}
		// A bicycle click goes to the miniature, not straight to the menu button.
		bicycle.onClick.AddListener(miniature.OnClickedButton);
	}

	static void BuildSelectInventionMenu() {
		SelectInventionMenu menu = Make.Add<SelectInventionMenu>("SelectInventionMenu");
		MenuScrollRect scroll = menu.gameObject.AddComponent<MenuScrollRect>();
		// The backdrop doubles as the cover panel, and clicking it closes the menu.
		menu.coverPanel = Make.Img("Backdrop", menu.transform).gameObject;
		menu.coverPanel.AddComponent<CloseSelectInventionMenuOnClick>();
		scroll.content = Make.Go("Content", menu.transform).GetComponent<RectTransform>();
		int page = 0;
		foreach(InventionGroupType group in Enum.GetValues(typeof(InventionGroupType))) {
			if(group == InventionGroupType.None) continue;
			GameObject groupPage = Make.Go(group + "Page", scroll.content, page++ * pageWidth, 0);
			groupPage.AddComponent<InventionGroup>().inventionGroupType = group;
			int i = 0;
			foreach(string invention in InventionMapper.GetInventionsInGroup(group)) {
				// Three columns at -300, 0 and 300 come from i % 3. The first three buttons sit at
				// y 150 and every later one at -150. Example: i = 4 gives x 0, y -150.
				Button button = Make.Btn(invention, groupPage.transform, i % 3 * 300 - 300, i++ < 3 ? 150 : -150);
				StartInventionButton start = button.gameObject.AddComponent<StartInventionButton>();
				start.inventionToStart = invention;
				// The label starts empty.
				Make.Txt("Label", button.transform, "");
				// The star image sits at 60, 60 inside the button and is stored on
				// StartInventionButton.
				start.star = Make.Img("Star", button.transform, 60, 60).gameObject;
			}
		}
		menu.leftScrollButton = Arrow("Left", menu.transform, -850);
		menu.rightScrollButton = Arrow("Right", menu.transform, 850);
	}

	/// <summary>
	/// Each arrow button gets an ImageFader as well as the scroll component that is returned.
	/// </summary>
	static ScrollInventionMenuButton Arrow(string name, Transform parent, float x) {
		GameObject arrow = Make.Btn(name, parent, x, 0).gameObject;
		arrow.AddComponent<ImageFader>();
		return arrow.AddComponent<ScrollInventionMenuButton>();
	}

	static void BuildSettings() {
		// The window starts inactive. The gate's unlock listener opens it, and CloseSettings hides
		// it again.
		GameObject window = Make.Go("SettingsWindow", null, 0, 0, false);
		Transform w = window.transform;
		SettingsWindow settings = window.AddComponent<SettingsWindow>();
		// SettingsWindow and PI3SettingsWindow share one object, and each is given its own
		// controls.
		PI3SettingsWindow pi3Settings = window.AddComponent<PI3SettingsWindow>();
		// The mixer is loaded from AudioManager.MixerPath.
		settings.masterMixer = Resources.Load<AudioMixer>(AudioManager.MixerPath);
		settings.musicSlider = Make.Add<Slider>("Music", w, -300, 200);
		settings.sfxSlider = Make.Add<Slider>("Sfx", w, -300, 120);
		pi3Settings.textingToggle = Make.Add<Toggle>("Subtitles", w, -300, 40);
		pi3Settings.resetProgressButton = Make.Btn("ResetProgress", w, -300, -40);
		Make.Btn("Facebook", w, 300, 200, settings.OpenFacebookPage);
		Make.Btn("Support", w, 300, 120, settings.OpenSupportPage);
		Make.Btn("Privacy", w, 300, 40, settings.OpenPrivacyPolicyPage);
		Make.Btn("RateUs", w, 300, -40, settings.OpenRateUsPage);
		Make.Btn("Website", w, 300, -120, settings.OpenZenvotiaPage);
		Make.Btn("CloseSettings", w, 600, 350, () => window.SetActive(false));

		ToggleGroup languages = Make.Add<ToggleGroup>("Languages", w, -300, -200);
		SelectLanguage select = languages.gameObject.AddComponent<SelectLanguage>();
		select.group = languages;
		// Both the event and the listeners below are set here, as a scene file would hold them.
		select._onChangedLanguage = new SelectLanguage.OnChangedLanguageEvent();
		float x = -150;
		foreach(SystemLanguage language in new[] { SystemLanguage.English, SystemLanguage.Swedish, SystemLanguage.German }) {
			// x is raised before each use, so English, Swedish and German land at 0, 150 and 300.
			Toggle toggle = Make.Add<Toggle>(language.ToString(), languages.transform, x += 150, 0);
			toggle.group = languages;
			// All three toggles report to the same OnChangedLanguageFlag handler.
			toggle.onValueChanged.AddListener(select.OnChangedLanguageFlag);
		}

		Button button = Make.Btn("Settings", null, 850, 480);
		ParentalGate gate = button.gameObject.AddComponent<ParentalGate>();
		gate._onUnlockedGate = new ParentalGate.UnlockedParentalGateEvent();
		gate._onClosedGate = new ParentalGate.ClosedParentalGateEvent();
		gate._onUnlockedGate.AddListener(() => window.SetActive(true));
		// A click only starts age verification. The window opens from _onUnlockedGate, and
		// _onClosedGate gets no listener.
		button.onClick.AddListener(gate.DoAgeVerification);
	}
}
