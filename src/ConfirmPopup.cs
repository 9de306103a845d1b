/*
 * A popup instantiated from a Resources prefab path. It scales in on Start, plays a click sound on
 * either button, and registers for the Android back button, which invokes the cancel button.
 * CloseAndDestroy scales it out and then destroys it, and OnDestroy unregisters it from the
 * back-button listener.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ConfirmPopup : MonoBehaviour, IAndroidBackButtonHandler {

	public Button confirmButton;
	public Button cancelButton;
	public Button screenOverlay;
	public RectTransform popupWindow;

	bool isOpen;

	public static ConfirmPopup Open (string resourcePath)
	{
		GameObject obj = (GameObject)Instantiate (Resources.Load (resourcePath));
		return obj.GetComponent<ConfirmPopup> ();
	}

	void Start ()
	{
		isOpen = true;
		AnimateWindowOpen ();
		cancelButton.onClick.AddListener (PlayButtonClickSound);
		confirmButton.onClick.AddListener (PlayButtonClickSound);
		AndroidBackButtonListener.NotifyMe (this);
	}

	void AnimateWindowOpen ()
	{
		// From() animates from zero up to the current scale, and OutBack gives a slight overshoot.
		popupWindow.DOScale (Vector3.zero, 0.5f).From ().SetEase (Ease.OutBack);
	}

	public void CloseAndDestroy ()
	{
		// The isOpen guard keeps repeated calls from starting a second shrink tween.
		if (isOpen) {
			isOpen = false;
			popupWindow.DOScale (Vector3.zero, 0.5f).SetEase (Ease.InBack).OnComplete (() => Destroy (gameObject));
		}
	}
	private void PlayButtonClickSound()
	{
		AudioManager.Instance.PlaySFX (SFX.Load ("ButtonClick"));
	}

	public void HandleAndroidBackButton ()
	{
		cancelButton.onClick.Invoke ();
	}

	void OnDestroy ()
	{
		AndroidBackButtonListener.RemoveMe (this);
	}
}
