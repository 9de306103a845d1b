using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The subtitle panel. It sits on the panel object itself, which starts inactive; showing and
/// hiding switch that object on and off, fading the background in between.
/// </summary>
public class TextPanel : MonoBehaviour {
	public Text text;
	public Image background;

	private float fadeTime = 0.25f;
	private bool shownColorStored;
	private Color shownColor;
	private Tween fadeTween;

	public void SetText(LocalizationKeys lineKey) {
		text.LocalizeText(Localization.Instance.Localize(lineKey.ToString()));
	}

	/// <summary>
	/// Shows only while subtitles are turned on.
	/// </summary>
	public void Show(bool show, bool animate) {
		if(show && !PI3SettingsWindow.IsTextingOn()) {
			return;
		}
		StoreShownColor();
		KillFade();

		if(show) {
			gameObject.SetActive(true);
			background.color = shownColor;
			if(animate) {
				fadeTween = background.DOFade(0f, fadeTime).From();
			}
		} else if(animate && gameObject.activeSelf) {
			fadeTween = background.DOFade(0f, fadeTime).OnComplete(Hide);
		} else {
			Hide();
		}
	}

	public void OnToggledSubtitles(bool isOn) {
		if(!isOn) {
			StoreShownColor();
			KillFade();
			Hide();
		}
	}

	private void StoreShownColor() {
		if(!shownColorStored) {
			shownColorStored = true;
			shownColor = background.color;
		}
	}

	private void KillFade() {
		if(fadeTween != null) {
			fadeTween.Kill(false);
			fadeTween = null;
		}
	}

	private void Hide() {
		fadeTween = null;
		gameObject.SetActive(false);
		background.color = shownColor;
	}
}
