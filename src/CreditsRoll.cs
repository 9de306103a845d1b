/*
 * Scrolls a credits panel upward with a DOTween anchor tween over duration seconds, narrowing it
 * to 500 units on wide screens. OnComplete fades to black and then returns to the main menu.
 */
using UnityEngine;
using DG.Tweening;

public class CreditsRoll : MonoBehaviour {
	
	public float duration;

	private RectTransform rectTfm;
	
	void Start () {
		rectTfm = GetComponent<RectTransform>();
		
		if(InventorySpreader.IsWideScreen())
		{
			rectTfm.sizeDelta = new Vector2(500, rectTfm.sizeDelta.y);
		}

		RollCredits();
	}
	
	public void RollCredits()
	{
        rectTfm.DOAnchorPosY(rectTfm.sizeDelta.y, duration);
	}
	
	public void OnComplete()
	{
        Fade.FadeScreen(0.0f, 1.0f, 0.5f, Color.black, () =>
        {
            SceneTransitionManager.StartMainMenu();
        });
	}
}
