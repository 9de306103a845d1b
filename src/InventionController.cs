/*
 * Acts as the scene-wide singleton that runs the invention. RunInvention throws the start event,
 * and animated components answer by reporting their durations. A coroutine then checks whether
 * every detached part is placed, raises completion events and analytics, and stops the run after
 * the longest reported duration. Stopping, whether by timer, StartOrStop or a placed part, throws
 * the stop event and silences the pooled sources that PlaySFX hands out. The static helpers use
 * the instance set in Awake.
 */
using UnityEngine;
using System.Collections;

public class InventionController : MonoBehaviour {
    private AudioSourcePool audioPool;
    private float waitTimeBeforeStop;
    private bool inventionIsRunning;

    private DetachedComponent[] detachedComponents;

    private float startTime;
    private bool hasWatchedConsequenceOnce;
    private float inventionStartTime;

    private static InventionController instance = null;
    public static InventionController Instance {
        get { return instance; }
    }

    void Awake() {
        instance = this;
        audioPool = gameObject.AddComponent<AudioSourcePool>();
        audioPool.InitPools(15, 0);
        if(GameObject.Find("BUILDING_TEMPLATES") != null) {
            GameObject.DestroyImmediate(GameObject.Find("BUILDING_TEMPLATES"));
        }
    }

    // Use this for initialization
    void Start() {
        startTime = Time.time;
        SelectInventionMenu.SetCenteredGroupOnStart(InventionMapper.GetGroupOfInvention(SceneTransitionManager.CurrentSceneName));
        // Both spellings of the group name are accepted.
        GameObject detachedObjectsGroup = GameObject.Find("DetatchedObjects");
        if(detachedObjectsGroup == null) {
            detachedObjectsGroup = GameObject.Find("DetachedObjects");
        }
        if(detachedObjectsGroup != null) { 
            detachedComponents = detachedObjectsGroup.GetComponentsInChildren<DetachedComponent>();
        } else {
            // With no group, detachedComponents stays null and InventionIsSolved always returns
            // false.
            Debug.LogError("Couldn't find 'DetachedObjects' group! Create one and put all detached components there, or invention will be unsolveable!");
        }
        

        if(!SceneTransitionManager.CurrentSceneIsBicycleAssembly()) {
            GameEventUI.Instance.StartInventionIntroduction();
            PI3Analytics.OnStartedInvention();
        }

        InventionEventManager.Instance.placedComponentEvent += OnPlacedComponent;
    }

    // Used to determin time it took to solve
    public static float GetStartTime() {
        // Returns the time this controller's Start ran, not when the current run began.
        return instance.startTime;
    }

    public static bool IsInventionRunning() {
        return instance.inventionIsRunning;
    }

    //Runs sound effects and animations for the invention
    public void StartOrStop() {
        if(inventionIsRunning) {
            StopInvention();
        } else {
            RunInvention();
        }
    }

    public void RunInvention() {
        if(!inventionIsRunning) {
            inventionIsRunning = true;
            inventionStartTime = Time.time;
            // StartCoroutine runs the routine up to its first yield immediately, which resets
            // waitTimeBeforeStop to zero. Only then does the start event let components raise it;
            // swapping these two lines would wipe the reported durations.
            StartCoroutine(WaitForAnimationsRoutine());
            InventionEventManager.Instance.ThrowStartInventionEvent();
        }
    }

    

    public void StopInvention() {
        if(inventionIsRunning) {
            inventionIsRunning = false;
            InventionEventManager.Instance.ThrowStopInventionEvent();
            audioPool.StopAllSounds();
        }
    }

    public void OnPlacedComponent(DetachedComponent component) {
        StopInvention();
    }

    public void AutoSolve() {
        bool solvedSomething = true;
        // Passes repeat until one full pass succeeds for every part, because placing one part can
        // change the objects another part's placement condition checks.
        for(int i = 0; i < detachedComponents.Length; i++) {
            if(!detachedComponents[i].TryAutoPlace()) {
                solvedSomething = false;
            }
        }
        if(!solvedSomething) {
            AutoSolve();
        }

    }

    IEnumerator WaitForAnimationsRoutine() {
        waitTimeBeforeStop = 0;
        // Waiting one frame lets every start-event handler report its animation length first.
        yield return null;

        if(inventionIsRunning) {
            bool inventionCompleted = InventionIsSolved();

            if(inventionCompleted) {
                // A completion is sent to analytics only if saved progress does not already record
                // this invention. Later completed runs in the same scene count as replays.
                if(!ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted(SceneTransitionManager.CurrentSceneName)) {
                    PI3Analytics.OnCompletedInvention(Time.time - startTime);
                }
                AudioManager.Instance.PlaySFX(SFX.Load("InventionCompleteBling"));
                InventionEventManager.Instance.ThrowCompletedInventionEvent();
                if(hasWatchedConsequenceOnce) {
                    PI3Analytics.OnCompleteInventionReplay();
                } else {
                    hasWatchedConsequenceOnce = true;
                }
            }

            float elapsedTime = 0;

            // For example, if components reported 2 s and 3.5 s, the loop waits about 3.5 s unless
            // the run is stopped sooner.
            while(inventionIsRunning && elapsedTime < waitTimeBeforeStop) {
                yield return null;
                elapsedTime += Time.deltaTime;
            }

            // A run stopped during the wait ends here silently; the finished event follows only a
            // run that played out in full.
            if(inventionIsRunning) {
                StopInvention();

                if(inventionCompleted) {
                    InventionEventManager.Instance.ThrowCompletedInventionFinishedPlayingEvent();
                }
            }
        }
    }

    private bool InventionIsSolved() {
        if(detachedComponents != null) {
            for(int i = 0; i < detachedComponents.Length; i++) {
                if(!detachedComponents[i].HasBeenPlaced()) {
                    return false;
                }
            }

            return true;
        }
        return false;
    }

    public static void ComponentWillAnimateForSeconds(float s) {
        // Keeps the longest duration. Reports of 2.5 s and then 4 s leave 4 s, and a later 1 s
        // changes nothing.
        instance.waitTimeBeforeStop = Mathf.Max(instance.waitTimeBeforeStop, s);
    }

    public static AudioSource PlaySFX(AudioClip clip, bool loop) {
        // The source may be null, in which case the clip is not played; callers must check for
        // this.
        AudioSource source = instance.audioPool.GetPooled2DAudioSource(1);
        if(source != null) {
            source.clip = clip;
            source.loop = loop;
            source.Play();
        }
        return source;

    }

    void OnDestroy() {
        instance = null;
        if(InventionEventManager.Instance != null) {
            InventionEventManager.Instance.placedComponentEvent -= OnPlacedComponent;
        }
    }
}
