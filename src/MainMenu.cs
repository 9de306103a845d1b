/*
 * Moves the main menu camera between an up position and a down position that holds the area
 * buttons. A static flag chooses which position a newly loaded menu starts in. The first play
 * click tweens the camera down, runs the long or short introduction, then reveals the area buttons
 * one by one. A progress reset from the settings window sends the menu back up and clears each
 * area button's saved state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

using System.Collections.Generic;

public class MainMenu : MonoBehaviour {
	public Vector3 cameraUpPosition;
	public Vector3 cameraDownPosition;
	
	public Button playButton;
	public GameObject areaButtonsGroup;
    private OpenSelectInventionMenuButton[] areaButtons;

    /// <summary>
    /// Static, so it survives the menu object being destroyed; MoveDown clears it, so later visits
    /// start down.
    /// </summary>
    private static bool startInUpPosition = true;
    private bool isUp;

    private static MainMenu instance;
    public static MainMenu Instance
    {
        get
        {
            return instance;
        }
    }

	void Awake() {
        instance = this;
        // Cached once, and it holds only the children active at Awake, since
        // GetComponentsInChildren skips inactive ones by default.
        areaButtons = areaButtonsGroup.GetComponentsInChildren<OpenSelectInventionMenuButton>();
    }

    void Start()
    {
        if(startInUpPosition)
        {
            StartInUpPosition();
        }
        else
        {
            StartInDownPosition();
        }

        AudioManager.Instance.PlayMusic();

        // Unsubscribed in OnDestroy so that a destroyed menu is not called.
        PI3SettingsWindow.resetProgressEvent += HandleResetProgressEvent;
    }

    public void HandleResetProgressEvent()
    {
        // Only when the menu is down are the characters silenced and sent off before the camera
        // goes back up.
        if (!isUp)
        {
            startInUpPosition = true;
            StartInUpPosition();

            GameEventUI.Instance.pettson.StopTalking();
            GameEventUI.Instance.findus.StopTalking();
            GameEventUI.Instance.pettson.Exit();
            GameEventUI.Instance.findus.Exit();
        }

        for (int i = 0; i < areaButtons.Length; i++)
        {
            areaButtons[i].ResetProgress();
        }
        // Writes the cleared button states to disk.
        PlayerPrefs.Save();
    }

    private void StartInUpPosition()
    {
        isUp = true;

        for(int i = 0; i < areaButtons.Length; i ++)
        {
            areaButtons[i].Hide();
        }

        Camera.main.transform.position = cameraUpPosition;
        // Both listeners run on the first click; BounceAndDisablePlayButton then removes all
        // listeners, so the button works only once.
        playButton.onClick.AddListener(MoveDown);
        playButton.onClick.AddListener(BounceAndDisablePlayButton);
    }

    private void StartInDownPosition()
    {
        isUp = false;
        Camera.main.transform.position = cameraDownPosition;

        if (ProgressManager.Instance.StartOutroOnReturnToMenu)
        {
            StartCoroutine(PlayPettsonOutro());
        }
    }

    private IEnumerator PlayPettsonOutro()
    {
        // Waits one frame before Pettson talks; clearing the flag makes the outro play only once.
        yield return null;
        Debug.Log("PettsonOutro?");

        GameEventUI.Instance.pettson.Talk(LocalizationKeys.AllDone_Pettson);
        ProgressManager.Instance.StartOutroOnReturnToMenu = false;
    }

    private void BounceAndDisablePlayButton()
    {
        playButton.onClick.RemoveAllListeners();

        playButton.GetComponent<RectTransform>().DOPunchScale(Vector3.one * 0.2f, 0.5f, 10, 1);
        AudioManager.Instance.PlaySFX(SFX.Load("ButtonClick"));
    }
	
	private void MoveDown() {
        startInUpPosition = false;
        isUp = false;
		Camera.main.transform.DOMove(cameraDownPosition, 0.5f).SetDelay(0.5f).SetEase(Ease.OutCubic).OnComplete(() => 
		{
            GameIntroductionRoutine introduction = gameObject.AddComponent<GameIntroductionRoutine>();
            // The short intro and a reveal with no pulsing are used once the long welcome is done
            // or the test flag skips it. Otherwise the reveal waits for the long intro and pulses
            // the Kitchen button.
            if (GameIntroductionRoutine.IsLongWelcomeCompleted() || TESTFLAGS.SkipIntro)
            {
                introduction.StartShortIntro();
                StartCoroutine(ShowAreaButtonsRoutine(InventionGroupType.None));
            }
            else
            {
                introduction.StartLongIntro(() =>
                {
                    StartCoroutine(ShowAreaButtonsRoutine(InventionGroupType.Kitchen));
                });
            }
		
		});
	}

    IEnumerator ShowAreaButtonsRoutine(InventionGroupType areaToPulse)
    {
        // Each button's plop is 0.05 higher in pitch and comes 0.1 s after the last, so the third
        // button plays at 1.10.
        float pitch = 1.0f;
        for (int i = 0; i < areaButtons.Length; i++)
        {
            bool pulseOnAppear = areaToPulse == InventionGroupType.None ? false : areaButtons[i].inventionGroup == areaToPulse;
            areaButtons[i].Appear(pulseOnAppear);
            AudioManager.Instance.PlaySFXWithPitch(SFX.Load("plop"), pitch);
            pitch += 0.05f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    public static bool MenuStartsInUpPosition()
    {
        return startInUpPosition;
    }

    void OnDestroy()
    {
        instance = null;

        PI3SettingsWindow.resetProgressEvent -= HandleResetProgressEvent;

    }

}
