/*
 * Represents a loose part the player drags into the invention. A drop counts as placed when it
 * lands within snappingSensitivity of the matching object's position (2D distance) and the
 * PlacementCondition on the same object passes. The part then snaps in: the matching object is
 * shown, the icon is hidden, and the activateOnDrop and deactivateOnDrop lists are flipped. Any
 * other drop tweens back to the start position. Picking up a placed part requires a stopped
 * invention and a passing RemovalCondition; it reverses those effects and stops the invention. A
 * part without a matchingObject always returns to start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DetachedComponent : DraggableComponent, SanityCheck {
    public float snappingSensitivity = 1.5f;
    private bool isDetached = true;
    private bool useDefaultIconOnDrag = true;

    public GameObject matchingObject;

    public GameObject[] activateOnDrop;
    public GameObject[] deactivateOnDrop;

    private Condition placementCondition;
    private Condition removalCondition;

    private GameObject currentIcon;
    private GameObject defaultIcon;
    private GameObject dragIcon;

    private Vector3 startPos;
    private Vector3 inventionPos;

    private bool isFake;

    protected override void Awake() {

        // Parts without a DetachedBikePart are spread for wide screens before base.Awake calls
        // SaveTransformValues, so the saved values and startPos both hold the spread position.
        if(this.GetComponent<DetachedBikePart>() == null) {
            transform.position = InventorySpreader.GetSpreadPosition(transform);
        }
        base.Awake();
        placementCondition = GetComponent<PlacementCondition>();
        removalCondition = GetComponent<RemovalCondition>();


        // A child named DefaultIcon becomes the resting icon. Any other child becomes the drag
        // icon (the last one, if there are several), and its presence turns on icon swapping
        // during drags.
        foreach(Transform t in mTransform) {
            if(t.name == "DefaultIcon") {
                defaultIcon = t.gameObject;
            } else {
                dragIcon = t.gameObject;
                useDefaultIconOnDrag = false;
            }
        }

        currentIcon = defaultIcon;

        if(matchingObject != null) {
            inventionPos = matchingObject.transform.position;
        } else {
            isFake = true;
        }
        startPos = transform.position;
        if(dragIcon != null) {
            dragIcon.SetActive(false);
        }
    }

    public void SetInventionPosition(Vector3 pos) {
        inventionPos = pos;
    }

    public override bool CanBeginDrag() {
        if(isDetached) {
            return true;
        } else {
            // A placed part can only be pulled out while no run is active and its RemovalCondition
            // holds.
            return !InventionController.IsInventionRunning() && removalCondition.Evaluate();
        }

    }

    public override void BeginDrag(PointerEventData eventData) {
        if(!isDetached) {
            // The disconnect sound plays only when a placed part is pulled out, not when a loose
            // part is picked up.
            AudioManager.Instance.PlaySFX(SFX.Load("DisconnectPart"));
        }

        isDetached = true;
        SwitchIcon(false);
        EnableRenderersOnCurrentIcon(true);
        PutSpritesInDragLayer(true);
        InventionController.Instance.StopInvention();
        SetActivateOnDropListStatus(false);
        SetDeactivateOnDropListStatus(true);
        if(!isFake) {
            matchingObject.SetActive(false);
        }
        
        InventionEventManager.Instance.ThrowPickedUpComponentEvent();
    }

    public override void EndDrag(PointerEventData eventData) {
        if(isFake) {
            AudioManager.Instance.PlaySFX(SFX.Load("PlacePartWrong"));
            SnapToStartPos();
        } else {
            // Worked example: a part dropped at (1,1,5) with inventionPos (2,2,0) is sqrt(2) ≈
            // 1.41 away, which is within the default 1.5, so it snaps in (z is ignored).
            float currentDist = GetDistanceBetweenPoints(transform.position, inventionPos);
            if(currentDist <= snappingSensitivity && placementCondition.Evaluate()) {
                AudioManager.Instance.PlaySFX(SFX.Load("PlacePartRight"));
                SnapToInventionPos();
            } else {
                AudioManager.Instance.PlaySFX(SFX.Load("PlacePartWrong"));
                SnapToStartPos();
            }
        }
    }

    // Attempts to place the part in the invention, but doesn't play sfx or do any other feedback than the placement itself.
    public bool TryAutoPlace() {
        // Already placed parts count as success. Loose parts skip the distance check and need only
        // their placementCondition, so AutoSolve can retry parts whose condition depends on other
        // parts being placed first.
        if(isDetached) {
            if(placementCondition.Evaluate()) {
                SwitchIcon(false);
                SnapToInventionPos();
                return true;
            }
            return false;
        }

        return true;
    }

    public void SnapToInventionPos() {
        // The event fires before isDetached is cleared, so listeners still see HasBeenPlaced() as
        // false. InventionController stops a running invention in response to it.
        InventionEventManager.Instance.ThrowPlacedComponentEvent(this);
        isDetached = false;
        PutSpritesInDragLayer(false);
        // The icon is hidden because the matching object now shows the part.
        EnableRenderersOnCurrentIcon(false);
        transform.position = inventionPos;
        matchingObject.SetActive(true);
        SetActivateOnDropListStatus(true);
        SetDeactivateOnDropListStatus(false);
    }

    public bool HasBeenPlaced() {
        return !isDetached;
    }

    public void SnapToStartPos() {
        // The currently active icon's sprites go back to Default before SwitchIcon may deactivate
        // it, because GetComponentsInChildren skips inactive objects. The default icon's sprites
        // then move to DragLayer for the return trip.
        PutSpritesInDragLayer(false);
        SwitchIcon(true);
        PutSpritesInDragLayer(true);
        // Colliders stay off until the tween finishes, so the part cannot be grabbed mid-flight.
        EnableCollidersOnCurrentIcon(false);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", startPos, "time", GetTravelTime(startPos, transform.position), "easetype", iTween.EaseType.easeOutCirc, "oncomplete", "OnSnapToStartPosComplete", "oncompleteparams", 666));
    }

    public void OnSnapToStartPosComplete(int makeCompilerHappy) {
        // Restores the transform values saved in Awake once the tween has reached startPos.
        ResetTransformValues();
        PutSpritesInDragLayer(false);
        EnableCollidersOnCurrentIcon(true);
    }

    public void SetActivateOnDropListStatus(bool active) {
        for(int i = 0; i < activateOnDrop.Length; i++) {
            activateOnDrop[i].SetActive(active);
        }
    }

    public void SetDeactivateOnDropListStatus(bool active) {
        for(int i = 0; i < deactivateOnDrop.Length; i++) {
            deactivateOnDrop[i].SetActive(active);
        }
    }

    /// <summary>
    /// Travel time is distance divided by 17, clamped to 0.2–0.5 s. For example, a distance of 5
    /// gives about 0.29 s, a distance of 1 gives 0.2 s, and a distance of 10 gives 0.5 s.
    /// </summary>
    private float GetTravelTime(Vector3 pos1, Vector3 pos2) {
        float dist = GetDistanceBetweenPoints(pos1, pos2);
        float time = dist / 17f;
        return Mathf.Clamp(time, 0.2f, 0.5f);
    }

    /// <summary>
    /// Only x and y count, so parts at different depths still snap.
    /// </summary>
    private float GetDistanceBetweenPoints(Vector3 pos1, Vector3 pos2) {
        Vector3 distVector3D = pos1 - pos2;

        //Pythagorean theorem used to obtain the 2D distance
        float dist2D = Mathf.Sqrt(distVector3D.x * distVector3D.x + distVector3D.y * distVector3D.y);
        return dist2D;
    }

    private void SwitchIcon(bool useDefault) {
        // When there is no drag-icon child this does nothing, and currentIcon stays the default
        // icon.
        if(!useDefaultIconOnDrag) {
            defaultIcon.SetActive(useDefault);
            dragIcon.SetActive(!useDefault);

            currentIcon = useDefault ? defaultIcon : dragIcon;
        }
    }

    private void EnableCollidersOnCurrentIcon(bool enable) {
        Collider2D[] colliders = currentIcon.GetComponentsInChildren<Collider2D>();
        for(int i = 0; i < colliders.Length; i++) {
            colliders[i].enabled = enable;
        }
    }

    private void EnableRenderersOnCurrentIcon(bool enable) {
        Renderer[] renderers = currentIcon.GetComponentsInChildren<Renderer>();
        for(int i = 0; i < renderers.Length; i++) {
            renderers[i].enabled = enable;
        }
    }

    public void PerformSanityCheck() {
        if(activateOnDrop != null) {
            for(int i = 0; i < activateOnDrop.Length; i++) {
                if(activateOnDrop[i] == null) {
                    this.Log("DetachedComponent on gameobject " + this.gameObject.name + " has empty slots in its activateOnDrop list! Clean up!");
                }
            }
        }

        if(deactivateOnDrop != null) {
            for(int i = 0; i < deactivateOnDrop.Length; i++) {
                if(deactivateOnDrop[i] == null) {
                    this.Log("DetachedComponent on gameobject " + this.gameObject.name + " has empty slots in its deactivateOnDrop list! Clean up!");
                }
            }
        }
    }
}
