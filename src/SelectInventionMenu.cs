/*
 * The invention selection menu: a scrolling strip of invention groups with left and right arrows,
 * reached through static methods on one instance. Open activates it, centers the requested group
 * and registers for the Android back button; Close does the reverse and brings the characters back
 * in. The arrows fade out while a scroll runs and fade back in when it settles. A static group set
 * when an invention starts reopens the menu on that group at the next load.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectInventionMenu : MonoBehaviour, IAndroidBackButtonHandler
{
    private static SelectInventionMenu instance = null;

    public delegate void OnMenuOpened();
    public static event OnMenuOpened menuOpenedEvent;
    
    private MenuScrollRect menuScrollRect;

    /// <summary>
    /// Static, so it outlives the scene; None means the menu starts closed.
    /// </summary>
    private static InventionGroupType centeredGroupOnStart;

    public GameObject coverPanel;

    private InventionGroup[] groupsInMenu;
    private int centeredGroupIndex;

    public ScrollInventionMenuButton rightScrollButton;
    public ScrollInventionMenuButton leftScrollButton;

    private float scrollButtonFadeTime = 0.15f;


    void Awake()
    {
        instance = this;
		
		menuScrollRect = GetComponent<MenuScrollRect>();
		// These are forced active so Awake's child lookups find them; Start may then hide the
		// whole menu.
		menuScrollRect.content.gameObject.SetActive(true);
		coverPanel.SetActive(true);
		rightScrollButton.gameObject.SetActive(true);
		leftScrollButton.gameObject.SetActive(true);
		
		groupsInMenu = GetComponentsInChildren<InventionGroup>();

        MenuScrollRect.scrollBeganEvent += HandleScrollBeganEvent;
        MenuScrollRect.scrollEndedEvent += HandleScrollEndedEvent;

        
    }

    void Start()
    {
        rightScrollButton.Button.onClick.AddListener(() => OnClickedScrollButton(1));
        leftScrollButton.Button.onClick.AddListener(() => OnClickedScrollButton(-1));

        if (centeredGroupOnStart == InventionGroupType.None)
        {
            // Awake and Start have already run before this deactivation, so the event hooks and
            // arrow listeners are in place before the first Open.
            gameObject.SetActive(false);
        }
        else
        {
            Open(centeredGroupOnStart);
        }
    }

    public static bool WillStartOpen()
    {
        if (centeredGroupOnStart == InventionGroupType.None)
        {
            return false;
        }
        return true;
    }

    public static void Open(InventionGroupType centeredItem)
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(true);
            instance.CenterOnInventionGroup(centeredItem);

            AndroidBackButtonListener.NotifyMe(instance);

            if (menuOpenedEvent != null)
            {
                menuOpenedEvent();
            }
        }
    }

    private void CenterOnInventionGroup(InventionGroupType centeredItem)
    {
		// The local index defaults to 0, so an unknown group centers the first item and leaves the
		// field and arrow visibility unchanged.
		int centeredGroupIndex = 0;
        for(int i = 0; i < groupsInMenu.Length; i ++)
        {
            if(groupsInMenu[i].inventionGroupType == centeredItem)
            {
				centeredGroupIndex = i;
                this.centeredGroupIndex = i;
                
                leftScrollButton.SetVisible(i > 0);
                rightScrollButton.SetVisible(i < groupsInMenu.Length-1);
                break;
            }
        }
        
        menuScrollRect.CenterOnItem(centeredGroupIndex);

        // Cleared after use, so a later load starts closed unless this is set again.
        centeredGroupOnStart = InventionGroupType.None;
    }

    public static void OnClickedStartInventionButton(string inventionToStart)
    {
        centeredGroupOnStart = InventionMapper.GetGroupOfInvention(inventionToStart);
    }

    public static void OnResetProgress()
    {
        // includeInactive true also finds buttons on hidden pages.
        StartInventionButton[] sceneButtons = instance.gameObject.GetComponentsInChildren<StartInventionButton>(true);
        for(int i = 0; i < sceneButtons.Length; i ++)
        {
            sceneButtons[i].OnResetProgress();
        }
    }

    public static void Close()
    {
        if (instance != null)
        {
            AndroidBackButtonListener.RemoveMe(instance);

            instance.gameObject.SetActive(false);

            GameEventUI.Instance.pettson.Enter();
            GameEventUI.Instance.findus.Enter();
        }
    }

    public void HandleScrollBeganEvent()
    {
        leftScrollButton.FadeOut(scrollButtonFadeTime);
        rightScrollButton.FadeOut(scrollButtonFadeTime);
    }

    public void HandleScrollEndedEvent(float endPosition )
    {
        for(int i = 0; i < groupsInMenu.Length; i ++)
        {
			// The end position is compared with each group's negated x, so an item at x 800
			// matches an end position of -800.
			float itemPosition = groupsInMenu[i].RectTransform.anchoredPosition.x * -1;
            // Approximately allows for float error; if no group matches, the arrows stay faded
            // out.
            if(Mathf.Approximately(endPosition, itemPosition))
            {
                centeredGroupIndex = i;

                if(i > 0)
                {
                    leftScrollButton.FadeIn(scrollButtonFadeTime);
                }

                if(i < groupsInMenu.Length -1)
                {
                    rightScrollButton.FadeIn(scrollButtonFadeTime);
                }
            }
        }
    }

    public void OnClickedScrollButton(int direction)
    {
        AudioManager.Instance.PlaySFX(SFX.Load("ButtonClick"));

        leftScrollButton.FadeOut(scrollButtonFadeTime);
        // The arrows fade before the step; HandleScrollEndedEvent fades the right ones back in.
        rightScrollButton.FadeOut(scrollButtonFadeTime);

        menuScrollRect.StepToNextItem(direction);
    }

    public void HandleAndroidBackButton()
    {
        Close();
    }

    public static void SetCenteredGroupOnStart(InventionGroupType centeredGroup)
    {
        centeredGroupOnStart = centeredGroup;
    }

    private void OnDestroy()
    {
        instance = null;
        MenuScrollRect.scrollBeganEvent -= HandleScrollBeganEvent;
        MenuScrollRect.scrollEndedEvent -= HandleScrollEndedEvent;
    }
}
