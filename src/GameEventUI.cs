/*
 * Holds references to the shared reward effects, speech bubble, characters and text panel, exposed
 * through a static Instance set in Awake. It starts the invention introduction. On the first
 * completed-invention event it sees, it adds an InventionCompleteRoutine component that drives the
 * reward sequence. Instance is cleared on destroy only if it still points to this object.
 */
using UnityEngine;

public class GameEventUI : MonoBehaviour {

	public GlowFadeEffect glowEffect;
	public StarRewardEffect starReward;
	public BikePartRewardEffect bikePartReward;

	public SpeechBubble speechBubble;
	public Character pettson;
	public Character findus;
	public TextPanel textPanel;

	/// <summary>
	/// Per-instance flag, so the completion routine is added at most once in this component's
	/// lifetime, whether triggered by the event or by the G key.
	/// </summary>
	private bool isFirstInventionCompleteEvent = true;
	private static GameEventUI instance = null;
	public static GameEventUI Instance {
		get {
			return instance;
		}
	}

	void Awake () {
		instance = this;
	}

    void Start () {
		if(InventionEventManager.Instance != null) {
			InventionEventManager.Instance.completedInventionEvent += HandleInventionCompleteEvent;
		}
	}
	
	void Update () {
		if (Input.GetKeyDown (KeyCode.G)) {
			HandleInventionCompleteEvent ();
		}
	}

    public void StartInventionIntroduction() {
		if(!TESTFLAGS.NoStarsOrPettsonPlease) {
			gameObject.AddComponent<IntroduceInventionRoutine>();
		}
	}

	/// <summary>
	/// Takes both characters' locks only when neither is locked, so a caller gets both locks or
	/// none. Returns false otherwise.
	/// </summary>
	public bool TryLockCharacters(string key) {
		if(!pettson.Lock.IsLocked && !findus.Lock.IsLocked) {
			pettson.Lock.TryTakeLock(key);
			findus.Lock.TryTakeLock(key);
			return true;
		}
		return false;
	}
		
	public void HandleInventionCompleteEvent() {
		if(!TESTFLAGS.NoStarsOrPettsonPlease && isFirstInventionCompleteEvent) {
			isFirstInventionCompleteEvent = false;
        	gameObject.AddComponent<InventionCompleteRoutine>();
		}
	}

	void OnDestroy() {
		if(InventionEventManager.Instance != null) {
			InventionEventManager.Instance.completedInventionEvent -= HandleInventionCompleteEvent;
		}
		if(instance == this) {
			instance = null;
		}
	}
}
