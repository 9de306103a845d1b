// Example host: helpers that make scene objects and wire them as Unity's scene files would.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Factory helpers that the scene builders share. Each makes a GameObject, optionally under a
/// parent at a local x, y, adds components and fills the fields a scene file would hold. Go is the
/// base of every other helper. Part, Character and EventUI assemble whole objects from the simpler
/// helpers, and Scene supplies the camera and event system.
/// </summary>
static class Make {
	public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) {
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so x, y are relative to the parent, or to the
		// world when there is none.
		if(parent != null) go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		// Deactivation comes last, after the object is placed.
		if(!active) go.SetActive(false);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) where T : Component {
		return Go(name, parent, x, y, active).AddComponent<T>();
	}

	public static Image Img(string name, Transform parent, float x = 0, float y = 0, bool active = true) {
		return Add<Image>(name, parent, x, y, active);
	}

	public static SpriteRenderer Spr(string name, Transform parent, float x = 0, float y = 0) {
		return Add<SpriteRenderer>(name, parent, x, y);
	}

	public static Text Txt(string name, Transform parent, string text, float x = 0, float y = 0) {
		Text t = Add<Text>(name, parent, x, y);
		t.text = text;
		return t;
	}

	public static Button Btn(string name, Transform parent, float x, float y, UnityEngine.Events.UnityAction onClick = null) {
		GameObject go = Go(name, parent, x, y);
		// Every button gets an Image on the same object, added before the Button.
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		// A null onClick leaves the button with no listener.
		if(onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	public static Animator Anim(GameObject go, params AnimationClip[] clips) {
		Animator animator = go.AddComponent<Animator>();
		// Clips are appended in the order given. With no clips the Animator has none.
		animator.clips.AddRange(clips);
		return animator;
	}

	public static AnimationClip Clip(string name, float length, params AnimationEvent[] events) {
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.events.AddRange(events);
		return clip;
	}

	public static AnimationEvent Ev(float time, string functionName, object argument = null) {
		return new AnimationEvent(time, functionName, argument);
	}

	public static AudioClip Sfx(string name) {
		return SFX.Load(name);
	}

	/// <summary>
	/// Camera and event system, which every scene has. Scene objects are placed in world units,
	/// UI objects in pixels from the screen's centre.
	/// </summary>
	public static GameObject Scene(float cameraY = 0) {
		// The camera looks from z -10. cameraY lets a scene start the camera raised, as the main
		// menu does with 10.
		Add<Camera>("Main Camera").transform.position = new Vector3(0, cameraY, -10);
		return Add<EventSystem>("EventSystem").gameObject;
	}

	/// <summary>
	/// Null arrays become empty ones, and oneNeedsToBeInactive is always empty. Example:
	/// Cond&lt;AnimationCondition&gt;(part) gives three empty arrays.
	/// </summary>
	public static T Cond<T>(GameObject go, GameObject[] needsToBeActive = null, GameObject[] needsToBeInactive = null) where T : Condition {
		T condition = go.AddComponent<T>();
		condition.needsToBeActive = needsToBeActive ?? new GameObject[0];
		condition.needsToBeInactive = needsToBeInactive ?? new GameObject[0];
		condition.oneNeedsToBeInactive = new GameObject[0];
		return condition;
	}

	/// <summary>
	/// A loose part; matchingObject null makes it a fake part.
	/// </summary>
	public static GameObject Part(string name, Transform parent, float x, float y, GameObject matchingObject, GameObject[] placeNeeds, GameObject[] removeNeedsInactive) {
		GameObject go = Go(name, parent, x, y);
		// The Collider2D sits on the DefaultIcon child, not on the part's root.
		Spr("DefaultIcon", go.transform).gameObject.AddComponent<Collider2D>();
		DetachedComponent part = go.AddComponent<DetachedComponent>();
		part.matchingObject = matchingObject;
		// The drop lists start empty, and callers may replace them after Part returns.
		part.activateOnDrop = new GameObject[0];
		part.deactivateOnDrop = new GameObject[0];
		// placeNeeds become the PlacementCondition's needsToBeActive, and removeNeedsInactive
		// become the RemovalCondition's needsToBeInactive.
		Cond<PlacementCondition>(go, placeNeeds);
		Cond<RemovalCondition>(go, null, removeNeedsInactive);
		return go;
	}

	public static Character Character(CharacterName name, Transform parent, float x, float y) {
		GameObject go = Go(name.ToString(), parent, x, y);
		go.AddComponent<Image>();
		Character character = go.AddComponent<Character>();
		character.characterName = name;
		// Each clip fires its completion event at 0.5 s, its last moment.
		character.animator = Anim(go, Clip("isShowing=True", 0.5f, Ev(0.5f, "OnEnterComplete")),
			Clip("isShowing=False", 0.5f, Ev(0.5f, "OnExitComplete")));
		// The blink and side-eye overlays both sit 100 above the character's centre.
		character.blink = Img(name + "Blink", go.transform, 0, 100);
		character.eyesToSide = Img(name + "EyesToSide", go.transform, 0, 100);
		return character;
	}

	/// <summary>
	/// GameEventUI with the subtitle panel and the characters a scene uses.
	/// </summary>
	public static GameEventUI EventUI(bool withPettson, bool withFindus) {
		GameEventUI ui = Add<GameEventUI>("GameEventUI");
		// A character that is not asked for leaves its field unset.
		if(withPettson) ui.pettson = Character(CharacterName.Pettson, ui.transform, -700, -300);
		if(withFindus) ui.findus = Character(CharacterName.Findus, ui.transform, 700, -300);
		// The subtitle panel starts inactive at y -480. Its text starts empty.
		GameObject panel = Go("SubtitlePanel", ui.transform, 0, -480, false);
		ui.textPanel = panel.AddComponent<TextPanel>();
		ui.textPanel.background = panel.AddComponent<Image>();
		ui.textPanel.text = Txt("SubtitleText", panel.transform, "");
		return ui;
	}
}

/// <summary>
/// A listener with a fixed argument, as a scene or prefab stores one; kept by Instantiate.
/// </summary>
class PersistentCall : MonoBehaviour {
	/// <summary>
	/// The object that receives the message.
	/// </summary>
	public GameObject target;
	public string method;
	/// <summary>
	/// The single value passed with the message; null sends none.
	/// </summary>
	public object argument;

	/// <summary>
	/// Adds the call as a component on go, so it travels with that object.
	/// </summary>
	public static PersistentCall On(GameObject go, GameObject target, string method, object argument) {
		PersistentCall call = go.AddComponent<PersistentCall>();
		call.target = target;
		call.method = method;
		call.argument = argument;
		return call;
	}

	/// <summary>
	/// Calls the named method through SendMessage, with the stored argument.
	/// </summary>
	public void Run() {
		target.SendMessage(method, argument);
	}

	/// <summary>
	/// Ignores the event data, so it can serve as an EventTrigger callback.
	/// </summary>
	public void Run(BaseEventData data) {
		Run();
	}
}
