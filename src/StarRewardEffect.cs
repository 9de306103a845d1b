/*
 * Plays and reverses a DOTween medal animation for the invention group of the current scene.
 * ActivateProperMedal shows the medal group, keeps the child tagged with the scene's group and
 * hides the others. PlayMedalRewardEffect spins, scales and punches that medal, then drops its
 * tail, with sounds timed on the sequence. EndMedalRewardEffect retracts the tail, spins and
 * shrinks the medal, then restores its scale and hides the group, so the next play starts from
 * full size.
 */
using UnityEngine;
using DG.Tweening;

public class StarRewardEffect : MonoBehaviour {

	public GameObject medalsGroup;
	public RectTransform medalTail;
	private RectTransform medal;

    /// <summary>
    /// If no child matches, medal keeps its previous value, which is null on first use.
    /// </summary>
    private void ActivateProperMedal() {
		medalsGroup.SetActive (true);

		InventionGroupTag[] inventionGroups = medalsGroup.GetComponentsInChildren<InventionGroupTag> ();
		InventionGroupType activeInventionGroup = InventionMapper.GetGroupOfInvention (SceneTransitionManager.CurrentSceneName);

		for (int i = 0; i < inventionGroups.Length; i++) {
			if (inventionGroups [i].inventionGroup == activeInventionGroup) {
				medal = inventionGroups [i].GetComponent<RectTransform> ();
			} else {
				inventionGroups [i].gameObject.SetActive (false);
			}
		}
	}

	public void PlayMedalRewardEffect() {

		ActivateProperMedal ();

		Sequence sequence = DOTween.Sequence();
	    // Appended steps run back to back: move 0.1 s, spin 2 s, punch 0.5 s, then tail 0.75 s.
	    // The tail therefore starts dropping at 2.6 s, next to the plop at 2.65 s.
	    sequence.Append(medal.DOAnchorPosX(0f, 0.1f));
	    // -3600 degrees is ten turns clockwise. FastBeyond360 keeps the full turns instead of
	    // taking the shortest path.
	    sequence.Append(medal.DOLocalRotate(Vector3.forward * 360f * -10f, 2f, RotateMode.FastBeyond360).SetEase(Ease.OutSine));
	    sequence.Append(medal.DOPunchScale(Vector3.one * 0.2f, 0.5f, 10, 1f));
		sequence.AppendCallback(delegate {
			medalTail.gameObject.SetActive(true);
		});
		sequence.Append(medalTail.DOAnchorPosY(-98f, 0.75f).SetEase(Ease.OutBounce));
		// Inserted at 0, the scale-up from zero runs alongside the move and spin for the first 1.5
		// s.
		sequence.Insert(0f, medal.DOScale(	Vector3.zero, 1.5f).From()
								.SetEase(Ease.InSine));

		sequence.InsertCallback (0.2f, delegate {
			AudioManager.Instance.PlaySFX(SFX.Load("CoinSpin"));
		});
		sequence.InsertCallback (0f, delegate {
			AudioManager.Instance.PlaySFXWithPitch(SFX.Load("PancakeFan"), 0.9f);
		});
		sequence.InsertCallback (2f, delegate {
			AudioManager.Instance.PlaySFX(SFX.Load("pricePling"));
		});
		sequence.InsertCallback (2.65f, delegate {
			AudioManager.Instance.PlaySFX(SFX.Load("plop"));
		});
		sequence.Play();
	}

	public void EndMedalRewardEffect() {
		Sequence sequence = DOTween.Sequence();
		sequence.Append (medalTail.DOAnchorPosY (0f, 0.5f).SetEase (Ease.OutQuart));
		sequence.AppendCallback (delegate {
			medalTail.gameObject.SetActive (false);
		});
		// Six full turns over 1 s, starting after the 0.5 s tail retraction. The 1 s shrink
		// inserted at 0.5 s ends at the same moment.
		sequence.Append (medal.DOLocalRotate (Vector3.forward * 360f * 6f, 1f, RotateMode.FastBeyond360));
		sequence.Insert (0.5f, medal.DOScale (	Vector3.zero, 1f));
		sequence.InsertCallback (0.4f, delegate {
			AudioManager.Instance.PlaySFXWithPitch(SFX.Load("CoinSpin"), 1.75f);
		});
		sequence.OnComplete (delegate {
			medal.localScale = Vector3.one;
			medalsGroup.SetActive(false);
		});
	}

	/// <summary>
	/// The R and E keys play and end the effect.
	/// </summary>
	private void Update() {
		if (Input.GetKeyDown (KeyCode.R)) {
			PlayMedalRewardEffect();
		} else if (Input.GetKeyDown (KeyCode.E)) {
			EndMedalRewardEffect();
		}
	}
}
