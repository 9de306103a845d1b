/*
 * Provides the base for draggable objects. Unity EventSystem drag callbacks are filtered to a
 * single pointer. Once CanBeginDrag allows it, the object follows that pointer in world space, and
 * subclasses react through the BeginDrag, Drag and EndDrag hooks. Awake saves the transform so
 * subclasses can restore it later.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableComponent : ResetableTransform, IBeginDragHandler, IDragHandler, IEndDragHandler {

    protected bool isDragging;
    private int dragPointerID;
    private Vector3 lastDragPos;


    protected virtual void Awake() {
        SaveTransformValues();
    }

    protected void PutSpritesInDragLayer(bool setDragLayer) {
        int sortingLayer = setDragLayer ? SortingLayer.NameToID("DragLayer") : SortingLayer.NameToID("Default");
        // Only active child sprites are switched, since GetComponentsInChildren skips inactive
        // objects by default.
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        for(int i = 0; i < sprites.Length; i++) {
            sprites[i].sortingLayerID = sortingLayer;
        }
    }

    // Handles input beginning when thouching the button
    public void OnBeginDrag(PointerEventData eventData) {
        // The first allowed pointer owns the drag; other touches are ignored until it ends.
        if(!isDragging && CanBeginDrag()) {
            isDragging = true;
            dragPointerID = eventData.pointerId;
            lastDragPos = Camera.main.ScreenToWorldPoint(eventData.position);
            BeginDrag(eventData);
        }
    }

    // Handles input for dragging
    public void OnDrag(PointerEventData eventData) {
        if(isDragging && eventData.pointerId == dragPointerID) {
            Vector3 dragPos = Camera.main.ScreenToWorldPoint(eventData.position);
            Vector3 deltaDrag = dragPos - lastDragPos;
            // Zeroing z means only x and y follow the pointer, so the object keeps its depth.
            deltaDrag.z = 0;
            mTransform.position += deltaDrag;
            lastDragPos = dragPos;
            Drag(eventData);
        }
    }

    // Handles input for after finger leaves the button
    public void OnEndDrag(PointerEventData eventData) {
        if(isDragging && eventData.pointerId == dragPointerID) {
            isDragging = false;
            EndDrag(eventData);
        }
    }

    public virtual bool CanBeginDrag() {
        return true;
    }

    public virtual void BeginDrag(PointerEventData eventData) {

    }

    public virtual void Drag(PointerEventData eventData) {

    }

    public virtual void EndDrag(PointerEventData eventData) {

    }





}
