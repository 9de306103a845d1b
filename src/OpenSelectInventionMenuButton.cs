/*
 * An area button on the main menu that opens the selection menu for its invention group and shows
 * a medal once that group is completed. A PlayerPrefs int per group records whether the medal
 * effect has played. As a result the effect runs only the first time completion is seen, and later
 * visits jump straight to the idle medal.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OpenSelectInventionMenuButton : MonoBehaviour
{
    public InventionGroupType inventionGroup;

    private Animator animator;
    private RectTransform rectTfm;
    private Tween pulseTween;

    private void Awake()
    {
        rectTfm = gameObject.GetComponent<RectTransform>();
        animator = gameObject.GetComponent<Animator>();

        // A button with group None gets no click handler and no medal state.
        if (inventionGroup != InventionGroupType.None)
        {
            GetComponent<Button>().onClick.AddListener(OpenSelectInventionMenu);
            if (ButtonHasTransformedToMedal() || TESTFLAGS.StartWithCompleteProgress)
            {
                SetToMedalImmediate();
            }
            else if (ButtonShouldTransformToMedal())
            {
                TransformToMedal();
            }
        }
    }

    public void OpenSelectInventionMenu()
    {
        PI3Analytics.OnClickedAreaButton(inventionGroup);
        
        GameEventUI.Instance.pettson.StopTalking();
        GameEventUI.Instance.findus.StopTalking();
        GameEventUI.Instance.pettson.Exit();
        GameEventUI.Instance.findus.Exit();

        // An endless loop can't be completed, so the pulse is rewound to put the scale back before
        // the click punch.
        if (pulseTween != null)
        {
            pulseTween.Rewind();
            pulseTween.Kill();
            pulseTween = null;
        }
        
        rectTfm.DOPunchScale(Vector3.one * 0.2f, 0.5f, 10, 1);
        SelectInventionMenu.Open(inventionGroup);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Appear(bool pulseOnComplete)
    {
        gameObject.SetActive(true);
        if (inventionGroup != InventionGroupType.None)
        {
            if (ButtonHasTransformedToMedal() || TESTFLAGS.StartWithCompleteProgress)
            {
                SetToMedalImmediate();
            }
            else if (ButtonShouldTransformToMedal())
            {
                TransformToMedal();
            }
            else
            {
                animator.Play("AreaButtonShow");
            }
        }
        
        // Both branches scale the button up from zero with an overshoot; only the pulsed branch
        // starts the endless pulse when that finishes.
        if (pulseOnComplete)
        {
            rectTfm.DOScale(Vector3.zero, 0.5f).From().SetEase(Ease.OutBack).OnComplete(() =>
            {
                Pulse();
            });
        }
        else
        {
            rectTfm.DOScale(Vector3.zero, 0.5f).From().SetEase(Ease.OutBack);

        }
    }

    public void Pulse()
    {
        // Guarded so repeated calls don't stack loops; the tween is stopped in
        // OpenSelectInventionMenu or ResetProgress.
        if (pulseTween == null)
        {
            // SetLoops(-1) repeats forever: a 0.2 punch over 1 s with 2 vibrations.
            pulseTween = rectTfm.DOPunchScale(Vector3.one * 0.2f, 1.0f, 2, 0).SetLoops(-1);
        }
    }

    private string ButtonStatePPKey
    {
        get
        {
            // For the group Kitchen, the key is "PI3_ButtonState_Kitchen".
            return "PI3_ButtonState_" + inventionGroup.ToString();
        }
    }

    /// <summary>
    /// 1 means the medal effect has already played; 0 or a missing key means it has not.
    /// </summary>
    private bool ButtonHasTransformedToMedal()
    {
        return (PlayerPrefs.GetInt(ButtonStatePPKey, 0) == 1);
    }

    private bool ButtonShouldTransformToMedal()
    {
        // True only when the group is complete but its key is still 0, meaning the effect has not
        // played yet.
        if (ProgressManager.Instance.LevelProgress.HasInventionGroupBeenCompleted(inventionGroup))
        {
            return (PlayerPrefs.GetInt(ButtonStatePPKey, 0) == 0);
        }
        return false;
    }

    private void SetToMedalImmediate()
    {
        animator.Play("AreaButtonIdleMedal");
    }

    private void TransformToMedal()
    {
        // Saved before playing, so the effect is not repeated on the next load.
        PlayerPrefs.SetInt(ButtonStatePPKey, 1);
        animator.Play("AreaButtonMedalEffect");
    }

    public void ResetProgress()
    {
        // Sets the key back to 0; MainMenu writes it to disk with PlayerPrefs.Save after resetting
        // all buttons.
        if (ButtonHasTransformedToMedal())
        {
            PlayerPrefs.SetInt(ButtonStatePPKey, 0);
        }

        if (pulseTween != null)
        {
            pulseTween.Rewind();
            pulseTween.Kill();
            pulseTween = null;
        }
    }
}
