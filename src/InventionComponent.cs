/*
 * Represents a part of the built invention that animates during a run. On the start event it plays
 * the first AnimationCondition, scanning from the last, that both evaluates true and plays, and it
 * reports that animation's length to InventionController. On the stop event it puts that animator
 * into "Stopped" and restores the transform. With disableOnStart set, it hides itself after
 * initialising its children.
 */
using UnityEngine;

public class InventionComponent : ResetableTransform, Initable {
    public bool disableOnStart = true;
    private AnimationCondition[] animationConditions;
    private Animator selectedAnimator;

    private bool inited = false;

    void Awake() {
        SaveTransformValues();
        animationConditions = this.GetComponents<AnimationCondition>();
    }

    private void Start() {
        Init();
    }

    public void Init() {
        if(!inited) {
            inited = true;
            InventionEventManager.Instance.startInventionEvent += StartInventionEventHandler;
            InventionEventManager.Instance.stopInventionEvent += StopInventionEventHandler;
            if(disableOnStart) {
                // Inactive objects never receive Start, so child Initables are initialised here
                // before hiding. This keeps their event subscriptions working.
                var initablesInChildren = GetComponentsInChildren<Initable>();
                foreach(var initable in initablesInChildren) {
                    initable.Init();
                }

                this.gameObject.SetActive(false);
            }
        }

        
    }

    public void StartInventionEventHandler() {
        selectedAnimator = null;
        if(gameObject.activeInHierarchy) {
            // The loop runs from the end, so later AnimationCondition components on the object
            // take priority.
            for(int i = animationConditions.Length - 1; i >= 0; i--) {
                float animationTimeInSeconds;
                if(animationConditions[i].Evaluate() && animationConditions[i].PlayAnimation(out selectedAnimator, out animationTimeInSeconds)) {
                    InventionController.ComponentWillAnimateForSeconds(animationTimeInSeconds);
                    break;
                }
            }
        }
    }

    public void StopInventionEventHandler() {
        // Components that were inactive at start select no animator and are not reset.
        if(selectedAnimator != null) {
            selectedAnimator.Play("Stopped");
            ResetTransformValues();
        }
    }
}
