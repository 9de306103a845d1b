/*
 * Settings window with a subtitle toggle stored in PlayerPrefs and a reset button that opens a
 * confirmation popup. Confirming resets progress, refreshes the bike miniature and menu, clears
 * the intro and tutorial flags, and raises the static resetProgressEvent. Listeners are added in
 * OnEnable and removed in OnDisable, so reopening the window never stacks them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PI3SettingsWindow : MonoBehaviour
{
    private const string textingPPKey = "PI3TextingSettingPPKey";

    

    public delegate void ResetProgressEventHandler();
    public static ResetProgressEventHandler resetProgressEvent;

    public Button resetProgressButton;
    public Toggle textingToggle;

    ConfirmPopup resetProgressConfirmPopup;



    void OnEnable()
    {
        // Set before the listener is added, so loading the saved value does not fire
        // OnTextingSettingChanged.
        textingToggle.isOn = IsTextingOn();

        textingToggle.onValueChanged.AddListener(OnTextingSettingChanged);
        resetProgressButton.onClick.AddListener(OnClickedResetProgressButton);
    }

    void OnDisable()
    {
        textingToggle.onValueChanged.RemoveListener(OnTextingSettingChanged);
        resetProgressButton.onClick.RemoveListener(OnClickedResetProgressButton);
    }


    public void OnTextingSettingChanged(bool newValue)
    {
        PI3Analytics.OnToggledSubtitlesSetting(newValue);

        int newSettingValue = (newValue) ? 1 : 0;
        PlayerPrefs.SetInt(textingPPKey, newSettingValue);

        GameEventUI.Instance.textPanel.OnToggledSubtitles(newValue);
    }

    public void OnClickedResetProgressButton()
    {
        // The field prevents a second popup while one is open; closing clears it.
        if (resetProgressConfirmPopup == null)
        {
            resetProgressConfirmPopup = ConfirmPopup.Open("Prefabs/ResetProgressPopup");
            resetProgressConfirmPopup.confirmButton.onClick.AddListener(ResetProgress);
            resetProgressConfirmPopup.cancelButton.onClick.AddListener(CloseConfirmResetProgressPopup);
        }
    }

    public void ResetProgress()
    {
        // Analytics goes first so it reports the state before the reset.
        PI3Analytics.OnResetProgress();

        ProgressManager.Instance.ResetProgress();
        SelectInventionMenu.OnResetProgress();
        // Needs the miniature to exist, since its Instance is null after it is destroyed.
        BicycleMiniature.Instance.OnResetProgress();

        GameIntroductionRoutine.ResetIntroFlags();
        IntroduceInventionRoutine.ResetTutorialFlag();

        if (resetProgressEvent != null)
        {
            resetProgressEvent();
        }

        CloseConfirmResetProgressPopup();
    }

    public void CloseConfirmResetProgressPopup()
    {
        resetProgressConfirmPopup.CloseAndDestroy();
        resetProgressConfirmPopup = null;
    }

    public static bool IsTextingOn()
    {
        // Defaults to 1, so subtitles are on until the player turns them off.
        return (PlayerPrefs.GetInt(textingPPKey, 1) == 1);
    }
}
