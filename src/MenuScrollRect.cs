/*
 * Extends Unity's ScrollRect so the menu rests on whole pages. Dragging kills any running snap
 * tween, and release picks the page nearest the content's x and tweens there over 0.4 seconds with
 * OutQuad. Buttons instead step one page from the current index. currentItem is shared by
 * stepping, snapping and CenterOnItem, which jumps with no tween and raises neither event; static
 * events tell listeners when a scroll starts and when a snap lands.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Pages through the InventionGroup pages under content, in child order. A page is centered when
/// content's x is minus the page's x; a swipe snaps to the nearest page when released.
/// </summary>
public class MenuScrollRect : ScrollRect {
	public delegate void ScrollBeganEventHandler();
	public delegate void ScrollEndedEventHandler(float endPosition);
	public static event ScrollBeganEventHandler scrollBeganEvent;
	public static event ScrollEndedEventHandler scrollEndedEvent;

	private float scrollTime = 0.4f;
	private int currentItem;
	private Tween scrollTween;

	public void CenterOnItem(int index) {
		InventionGroup[] items = GetItems();
		KillScroll();
		currentItem = ClampIndex(index, items.Length);
		content.anchoredPosition = new Vector2(ItemPosition(items[currentItem]), content.anchoredPosition.y);
	}

	/// <summary>
	/// direction is +1 for the page to the right and -1 for the one to the left.
	/// </summary>
	public void StepToNextItem(int direction) {
		ThrowScrollBeganEvent();
		// The step is added to currentItem, not to the nearest page, so a step made while a snap
		// is still running goes on from that snap's target.
		ScrollToItem(currentItem + direction);
	}

	public override void OnBeginDrag(PointerEventData eventData) {
		KillScroll();
		base.OnBeginDrag(eventData);
		ThrowScrollBeganEvent();
	}

	public override void OnEndDrag(PointerEventData eventData) {
		base.OnEndDrag(eventData);
		ScrollToItem(GetNearestItem());
	}

	private void ScrollToItem(int index) {
		InventionGroup[] items = GetItems();
		KillScroll();
		currentItem = ClampIndex(index, items.Length);
		float endPosition = ItemPosition(items[currentItem]);
		scrollTween = content.DOAnchorPosX(endPosition, scrollTime).SetEase(Ease.OutQuad).OnComplete(() => {
			scrollTween = null;
			if(scrollEndedEvent != null)
				scrollEndedEvent(endPosition);
		});
	}

	private int GetNearestItem() {
		InventionGroup[] items = GetItems();
		int nearest = currentItem;
		float nearestDistance = float.MaxValue;
		for(int i = 0; i < items.Length; i++) {
			// Example: content at x -1150 with pages at 0, 1000 and 2000 gives targets 0, -1000
			// and -2000 and distances 1150, 150 and 850, so page 1 wins; on a tie the earlier page
			// stays.
			float distance = System.Math.Abs(content.anchoredPosition.x - ItemPosition(items[i]));
			if(distance < nearestDistance) {
				nearestDistance = distance;
				nearest = i;
			}
		}
		return nearest;
	}

	private InventionGroup[] GetItems() {
		return content.GetComponentsInChildren<InventionGroup>();
	}

	private float ItemPosition(InventionGroup item) {
		return item.RectTransform.anchoredPosition.x * -1;
	}

	private int ClampIndex(int index, int nrofItems) {
		if(index >= nrofItems) {
			index = nrofItems - 1;
		}
		if(index < 0) {
			index = 0;
		}
		return index;
	}

	private void KillScroll() {
		if(scrollTween != null) {
			// Kill(false) does not run OnComplete, so a snap cut short by a drag or a new step
			// raises no ended event.
			scrollTween.Kill(false);
			scrollTween = null;
		}
	}

	private void ThrowScrollBeganEvent() {
		if(scrollBeganEvent != null)
			scrollBeganEvent();
	}
}
