/*
 * Switches between the play and stop images as invention start and stop events arrive, starting on
 * play. On click it plays a sound and asks the controller to start or stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartStopInventionButton : MonoBehaviour
{

    public Button button;
    public Image playButton;
    public Image stopButton;

    void Start()
    {
        SetButtonAppearance(true);

        //listen for events
        InventionEventManager.Instance.startInventionEvent += () => SetButtonAppearance(false);
        InventionEventManager.Instance.stopInventionEvent += () => SetButtonAppearance(true);

        button.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        AudioManager.Instance.PlaySFX(SFX.Load("ButtonClick"));
        InventionController.Instance.StartOrStop();
    }

    private void SetButtonAppearance(bool isPlayButton)
    {
        playButton.enabled = isPlayButton;
        stopButton.enabled = !isPlayButton;
    }
}
