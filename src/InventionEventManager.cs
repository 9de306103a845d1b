/*
 * Serves as the central event hub for an invention scene, reached through Instance, which Awake
 * sets to the newest manager. Each Throw method raises one event. InventionController throws
 * start, stop, completed and finished-playing; DetachedComponent throws picked-up and placed;
 * AnimationEvents throws Pettson-can-enter. AnimationEvents, InventionComponent,
 * InventionController and InventionBackButton subscribe. Subscribers that unsubscribe in OnDestroy
 * check Instance for null first.
 */
using UnityEngine;

public class InventionEventManager : MonoBehaviour {
    #region Singleton behaviour
    private static InventionEventManager instance;

    public static InventionEventManager Instance {
        get {
            return instance;
        }
    }

    void Awake() {
        // The last manager to run Awake becomes the instance.
        instance = this;
    }
    #endregion

    #region Event definitions
    public delegate void CharachterWasClickedEventHandler(CharacterName character);
    public delegate void CompletedInventionEventHandler();
    public delegate void CompletedInventionFinishedPlayingEventHandler();
    public delegate void PettsonCanEnterEventHandler();
    public delegate void PickedUpComponentEventHandler();
    public delegate void PlacedComponentEventHandler(DetachedComponent placedComponent);
    public delegate void SpeechBubbleWasClickedEventHandler();

    public delegate void StartInventionEventHandler();
    public delegate void StopInventionEventHandler();
    #endregion

    #region Events
    public event StartInventionEventHandler startInventionEvent;
    public event StopInventionEventHandler stopInventionEvent;
    public event PickedUpComponentEventHandler pickedUpComponentEvent;
    public event PlacedComponentEventHandler placedComponentEvent;
    public event CompletedInventionEventHandler completedInventionEvent;
    public event CompletedInventionFinishedPlayingEventHandler completedInventionFinishedPlayingEvent;
    public event CharachterWasClickedEventHandler characterClickedEvent;
    public event SpeechBubbleWasClickedEventHandler speechBubbleClickedEvent;
    public event PettsonCanEnterEventHandler pettsonCanEnterEvent;

    #endregion

    #region Event invocation
    public void ThrowStartInventionEvent() {
        // Each Throw method checks for null because invoking an event with no subscribers would
        // throw a NullReferenceException.
        if(startInventionEvent != null)
            startInventionEvent();
    }

    public void ThrowStopInventionEvent() {
        if(stopInventionEvent != null)
            stopInventionEvent();
    }

    public void ThrowPickedUpComponentEvent() {
        if(pickedUpComponentEvent != null)
            pickedUpComponentEvent();
    }

    public void ThrowPlacedComponentEvent(DetachedComponent placedComponent) {
        if(placedComponentEvent != null)
            placedComponentEvent(placedComponent);
    }

    public void ThrowCompletedInventionEvent() {
        if(completedInventionEvent != null)
            completedInventionEvent();
    }

    public void ThrowCompletedInventionFinishedPlayingEvent() {
        if(completedInventionFinishedPlayingEvent != null)
            completedInventionFinishedPlayingEvent();
    }

    public void ThrowCharacterClickedEvent(CharacterName characterName) {
        if(characterClickedEvent != null)
            characterClickedEvent(characterName);
    }

    public void ThrowSpeechBubbleClickedEvent() {
        if(speechBubbleClickedEvent != null)
            speechBubbleClickedEvent();
    }

    public void ThrowPettsonCanEnterEvent() {
        if(pettsonCanEnterEvent != null)
            pettsonCanEnterEvent();
    }

    #endregion

    void OnDestroy() {
        // Subscriptions belong to this instance and are lost with it; a newer manager stays the
        // instance.
        if(instance == this)
            instance = null;
    }
}
