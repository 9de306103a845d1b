/*
 * Shows and hides the reward image for one bike part with DOTween. PlayEffect finds the Image in
 * bikeParts whose object name equals the enum value's name and activates it. It then scales the
 * part up from zero and punches it while its child images fade in, and plays a sound at 0.75
 * seconds. EndEffect fades and shrinks the same part and deactivates it. EndEffect uses fields
 * that PlayEffect sets, so PlayEffect must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BikePartRewardEffect : MonoBehaviour {


	public Image[] bikeParts;
	private RectTransform bikePartRectUsedInEffect;
	private Image[] bikePartImagesUsedInEffect;


	/// <summary>
	/// The C and T keys start the effect for the saddle and end it.
	/// </summary>
	void Update () {
		if (Input.GetKeyDown (KeyCode.C)) {
			PlayEffect (BikePartType.Saddle);
		} else if (Input.GetKeyDown (KeyCode.T)) {
			EndEffect ();
		}
	}

	public void PlayEffect(BikePartType bikePartType) {
		bikePartRectUsedInEffect = GetBikePart (bikePartType);
		bikePartImagesUsedInEffect = bikePartRectUsedInEffect.GetComponentsInChildren<Image> ();
		bikePartRectUsedInEffect.gameObject.SetActive (true);

		Sequence sequence = DOTween.Sequence ();
		sequence.Append (bikePartRectUsedInEffect.DOScale (Vector3.zero, 0.75f)
						.From ());
		sequence.Append (bikePartRectUsedInEffect.DOPunchScale (Vector3.one * 0.4f, 0.5f, 10, 0f));
		// At 0.75 s the scale-from-zero step ends and the punch begins, so the sound lands on the
		// punch.
		sequence.InsertCallback (0.75f, delegate {
			AudioManager.Instance.PlaySFX (SFX.Load ("BikePartReward"));
		});
		sequence.Play ();

		for (int i = 0; i < bikePartImagesUsedInEffect.Length; i++) {
			bikePartImagesUsedInEffect[i].DOFade (0f, 0.5f).From ();
		}
	}

	/// <summary>
	/// Returns null when no entry's name matches the enum name, for example when no object is named
	/// Saddle for BikePartType.Saddle.
	/// </summary>
	private RectTransform GetBikePart(BikePartType bikePartType) {
		for (int i = 0; i < bikeParts.Length; i++) {
			if (bikeParts [i].name == bikePartType.ToString ()) {
				return bikeParts [i].GetComponent<RectTransform> ();
			}
		}
		return null;
	}

	public void EndEffect() {
		for (int i = 0; i < bikePartImagesUsedInEffect.Length; i++) {
			bikePartImagesUsedInEffect[i].DOFade (0f, 1f);
		}
		bikePartRectUsedInEffect.DOScale (Vector3.zero, 0.5f).SetEase (Ease.InBack).OnComplete (() => {
			bikePartRectUsedInEffect.gameObject.SetActive (false);
		});
	}
}
