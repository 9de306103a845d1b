/*
 * Shows a miniature bike whose visible parts and "Notify" animation follow the saved bike
 * progress. Awake registers the static instance and caches the Animator. Start, and later
 * OnResetProgress, reapply part visibility and the notification flag from ProgressManager's bike
 * progress. OnDestroy clears the instance.
 */
using UnityEngine;

public class BicycleMiniature : MonoBehaviour
{
    private static BicycleMiniature instance;

    public OpenSelectInventionMenuButton areaButton;
    public GameObject bicycleParts;

    Animator animator;

    void Awake()
    {
        instance = this;

        animator = GetComponent<Animator>();
    }

    void Start()
    {
        SetPartsVisibleOrNot();
        SetNotificationActiveOrNot();
    }

    /// <summary>
    /// Null before Awake runs and again after this object is destroyed.
    /// </summary>
    public static BicycleMiniature Instance
    {
        get
        {
            return instance;
        }
    }

    public void OnClickedButton()
    {
        AudioManager.Instance.PlaySFX(SFX.Load("ButtonClick"));
        SceneTransitionManager.StartBikeBuildingScene();
    }

    /// <summary>
    /// Starts the scene only while the area button is active in the hierarchy, whereas
    /// OnClickedButton always starts it and plays a click sound.
    /// </summary>
    public void OnClick()
    {
        if (areaButton.gameObject.activeInHierarchy)
        {
            SceneTransitionManager.StartBikeBuildingScene();
        }
    }

    public void OnResetProgress()
    {
        SetPartsVisibleOrNot();
        SetNotificationActiveOrNot();
    }

    public void SetPartsVisibleOrNot()
    {
        BikePartTag[] bikePartTags = bicycleParts.GetComponentsInChildren<BikePartTag>();
        bool isBikeReplayUnlocked = ProgressManager.Instance.BikeProgress.IsBikeReplayUnlocked();

        for (int i = 0; i < bikePartTags.Length; i++)
        {
            // With replay unlocked every tagged part shows; otherwise only attached parts show. A
            // part tagged None is never hidden here and keeps its scene state.
            if (isBikeReplayUnlocked || ProgressManager.Instance.BikeProgress.IsBikePartAttachedToBike(bikePartTags[i].bikePartType))
            {
                bikePartTags[i].gameObject.SetActive(true);
            }
            else if (bikePartTags[i].bikePartType != BikePartType.None)
            {
                bikePartTags[i].gameObject.SetActive(false);
            }
        }
    }

    //Handles the notification gem from being shown/hidden on the bike button
    public void SetNotificationActiveOrNot()
    {

        // An empty progress list counts as all attached, so with nothing unlocked the flag is
        // false.
        if (ProgressManager.Instance.BikeProgress.AreAllUnlockedBikePartsAttached() || ProgressManager.Instance.BikeProgress.IsBikeReplayUnlocked())
		{
	            animator.SetBool("Notify", false);
		}
		else
		{
			animator.SetBool("Notify", true);
		}
    }

    void OnDestroy()
    {
        instance = null;
    }

}
