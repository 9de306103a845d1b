// Example host: the "Outro" scene: two pictures in turn, the grammophone, the credits and home.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the Outro scene. It makes the grammophone record, an image manager given two pictures and
/// a 6-second switch time, the credits roll and a Home button. The bike picture has two click
/// hotspots that play character sounds. The pancake picture holds the music source and a
/// grammophone button wired to PlayOneShotRandom over three crank clips. Home and the Android back
/// key both call the credits' OnComplete.
/// </summary>
static class OutroScene {
	public static void Build() {
		Make.Scene();
		OutroAnalyticsHelper analytics = Make.Add<OutroAnalyticsHelper>("OutroAnalyticsHelper");

		// The record plays quietly from the start, as on Play On Awake, and is faded up later.
		AudioSource music = Make.Add<AudioSource>("GrammophoneMusic");
		music.clip = Resources.Load<AudioClip>("Music/Grammophone");
		music.loop = true;
		music.volume = 0.2f;
		music.Play();

		OutroImageManager images = Make.Add<OutroImageManager>("OutroImageManager");
		images.switchImageAfterSeconds = 6;
		// GrammophoneAudio shares an object with the music source it is meant to fade.
		images.grammophone = music.gameObject.AddComponent<GrammophoneAudio>();

		GameObject bikePicture = Picture("BikeImage");
		BikeImage bikeImage = bikePicture.AddComponent<BikeImage>();
		bikeImage.analyticsHelper = analytics;
		bikeImage.findusSoundHotSpot = Hotspot("FindusHotspot", bikePicture.transform, 200, 0, "FindusBikeRide");
		bikeImage.pettsonSoundHotspot = Hotspot("PettsonHotspot", bikePicture.transform, -200, 0, "PettsonBikeRide");

		GameObject pancakePicture = Picture("PancakeImage");
		PancakeImage pancakeImage = pancakePicture.AddComponent<PancakeImage>();
		pancakeImage.grammophoneAudio = music;
		pancakeImage.grammophoneButton = Make.Btn("Grammophone", pancakePicture.transform, 300, -100);
		RandomAudioFromEvent crank = pancakeImage.grammophoneButton.gameObject.AddComponent<RandomAudioFromEvent>();
		crank.audioSource = crank.gameObject.AddComponent<AudioSource>();
		crank.clips = new[] { Make.Sfx("Crank1"), Make.Sfx("Crank2"), Make.Sfx("Crank3") };
		pancakeImage.grammophoneButton.onClick.AddListener(crank.PlayOneShotRandom);
		// The order here is the order the manager receives: bike first, then pancake.
		images.outroImages = new[] { bikePicture.GetComponent<OutroImage>(), pancakePicture.GetComponent<OutroImage>() };

		// Anchored at the screen's bottom edge, as in the scene: the roll starts at anchored y 0.
		CreditsRoll credits = Make.Add<CreditsRoll>("Credits", Make.Go("CreditsAnchor", null, -600, -540).transform);
		credits.duration = 30;
		// The roll is 600 wide and 1600 tall.
		credits.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 1600);
		Make.Txt("CreditsText", credits.transform, "Thanks for playing!\nGame design, pictures, music and code: the team");

		Button home = Make.Btn("Home", null, -850, 480, credits.OnComplete);
		AndroidBackButton back = home.gameObject.AddComponent<AndroidBackButton>();
		back._onEscapeClicked = new AndroidBackButton.EscapePressedEvent();
		// The back key ends the credits exactly as Home does.
		back._onEscapeClicked.AddListener(credits.OnComplete);
	}

	static GameObject Picture(string name) {
		// Pictures start inactive and carry an Image and an OutroImage.
		GameObject picture = Make.Go(name, null, 0, 0, false);
		picture.AddComponent<Image>();
		picture.AddComponent<OutroImage>();
		return picture;
	}

	/// <summary>
	/// Loads the clip once at build time. The click entry then plays that same clip on every
	/// PointerClick.
	/// </summary>
	static EventTrigger Hotspot(string name, Transform parent, float x, float y, string sound) {
		GameObject spot = Make.Go(name, parent, x, y);
		PlaySoundThroughAudioManager player = spot.AddComponent<PlaySoundThroughAudioManager>();
		AudioClip clip = Make.Sfx(sound);
		EventTrigger trigger = spot.AddComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerClick;
		entry.callback.AddListener(data => player.PlaySFX(clip));
		trigger.triggers.Add(entry);
		return trigger;
	}
}
