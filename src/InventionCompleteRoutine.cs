/*
 * Runs the reward sequence after an invention is finished. Start records progress only for an
 * invention completed for the first time: that grants a gold star and saves. If this completion
 * finishes the invention's group, the next bike part is unlocked and saved. If all groups are then
 * done, analytics is notified and the outro is queued. The sequence starts on whichever comes
 * first, the invention finishing its play or the character being allowed to enter; each handler
 * drops both subscriptions, so it starts once. The coroutines then chain encouragement, star
 * speech and medal, bike part speech and effect, and the exit.
 */
using UnityEngine;
using System.Collections;

public class InventionCompleteRoutine : MonoBehaviour {

	public bool giveGoldStar ;
	public bool giveBikePart;

	private GameEventUI eventUI;
	private BikePartType bikePartToGive;

    private static RandomPool randomEncouragementPool = null;
	
    void Start() {
        eventUI = GameEventUI.Instance;

		string completedInvention = SceneTransitionManager.CurrentSceneName;
		InventionGroupType inventionGroup = InventionMapper.GetGroupOfInvention(completedInvention);

		// Progress is written before any effect plays, so the reward is saved even if the sequence
		// is cut short. Replaying a completed invention skips this block and gives no star.
		if(!ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted(completedInvention)) {
			giveGoldStar = true;
			ProgressManager.Instance.LevelProgress.SetInventionComplete(completedInvention);
            ProgressManager.Instance.LevelProgress.SaveProgress();
			
			if(ProgressManager.Instance.LevelProgress.HasInventionGroupBeenCompleted(inventionGroup)) {
				giveBikePart = true;
				
				bikePartToGive = ProgressManager.Instance.BikeProgress.GetNextBikePartToUnlock(); 
				ProgressManager.Instance.BikeProgress.UnlockNewBikePart(bikePartToGive);
                ProgressManager.Instance.BikeProgress.SaveProgressData();
				
				// Passes None as the group the selection menu centres on at start.
				SelectInventionMenu.SetCenteredGroupOnStart(InventionGroupType.None);
			}

			if(ProgressManager.Instance.LevelProgress.HasAllInventionGroupsBeenCompleted()) {
				PI3Analytics.OnCompletedAllInventions();

                ProgressManager.Instance.StartOutroOnReturnToMenu = true;
			}
		}
			
		InventionEventManager.Instance.completedInventionFinishedPlayingEvent += OnInventionFinishedPlaying;
		InventionEventManager.Instance.pettsonCanEnterEvent += OnPettsonCanEnter;
    }

	public void OnPettsonCanEnter() {
		InventionEventManager.Instance.completedInventionFinishedPlayingEvent -= OnInventionFinishedPlaying;
		InventionEventManager.Instance.pettsonCanEnterEvent -= OnPettsonCanEnter;
		StartInventionCompleteRoutine ();
	}

	public void OnInventionFinishedPlaying() {
		InventionEventManager.Instance.completedInventionFinishedPlayingEvent -= OnInventionFinishedPlaying;
		InventionEventManager.Instance.pettsonCanEnterEvent -= OnPettsonCanEnter;
		StartInventionCompleteRoutine ();
	}

	public void StartInventionCompleteRoutine() {
		eventUI.pettson.Enter(delegate {
			StartCoroutine(PettsonEncourageRoutine());
		});

        // The skip button is shown at once unless a bike part is coming.
        if(!giveBikePart) {
            SkipToNextInventionButton.Show(true);
        }
	}

	public IEnumerator PettsonEncourageRoutine() {
        float speechLength = eventUI.pettson.Talk(GetRandomEncouragement());
        
        yield return new WaitForSeconds(speechLength);

        // Without a new star, the character leaves after the encouragement and the component is
        // removed when the exit finishes.
        if(giveGoldStar) {
            yield return new WaitForSeconds(0.5f);

            speechLength = eventUI.pettson.Talk(LocalizationKeys.GoldStar_Pettson);
            StartCoroutine(WaitAndObtainStarReward(speechLength));
        } else {
            eventUI.pettson.Exit(delegate {
                Destroy(this);
            });
        }
	}

    /// <summary>
    /// Draws from a static pool shared across instances and recreated when empty. Values 1 and 2
    /// map to the first two lines, and any other value maps to the third.
    /// </summary>
    private LocalizationKeys GetRandomEncouragement() {
        if(randomEncouragementPool == null || randomEncouragementPool.IsEmpty()) {
            randomEncouragementPool = new RandomPool(3, 1);
        }
        int randomNumber = randomEncouragementPool.GetRandomNumber();
        if(randomNumber == 1) {
            return LocalizationKeys.Encouragement1_Pettson;
        } else if(randomNumber == 2) {
            return LocalizationKeys.Encouragement2_Pettson;
        } else {
            return LocalizationKeys.Encouragement3_Pettson;
        }
    }

    /// <summary>
    /// Waits out the star speech, then shows the medal and glow for 4 seconds. It then either hands
    /// off to the bike part step or fades the glow over 3 seconds and ends.
    /// </summary>
    public IEnumerator WaitAndObtainStarReward(float waitTime) {
        yield return new WaitForSeconds(waitTime);

		eventUI.starReward.PlayMedalRewardEffect();
		eventUI.glowEffect.StartGlow(1f);

        yield return new WaitForSeconds(4f);

        eventUI.starReward.EndMedalRewardEffect();

        if(giveBikePart) {
            float speechLength = eventUI.pettson.Talk(LocalizationKeys.BikePart_Pettson);
            StartCoroutine(WaitAndObtainBikePart(speechLength));   
        } else {
			eventUI.glowEffect.EndGlow(3f);

            eventUI.pettson.Exit();
            // Here the component is destroyed right after Exit is called, not in an Exit callback
            // as on the other paths.
            Destroy(this);
        }
    }

    /// <summary>
    /// Shows the bike part for 3 seconds, then ends it and the glow together before the character
    /// exits.
    /// </summary>
    public IEnumerator WaitAndObtainBikePart(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		eventUI.bikePartReward.PlayEffect (bikePartToGive);

		yield return new WaitForSeconds (3f);

		eventUI.bikePartReward.EndEffect ();
		eventUI.glowEffect.EndGlow(0.5f);

		eventUI.pettson.Exit (delegate {
            Destroy(this);
        });
    }

	/// <summary>
	/// Unsubscribes in case the component is destroyed before either start event arrives.
	/// </summary>
	void OnDestroy() {
		if(InventionEventManager.Instance != null) {
			InventionEventManager.Instance.completedInventionFinishedPlayingEvent -= OnInventionFinishedPlaying;
			InventionEventManager.Instance.pettsonCanEnterEvent -= OnPettsonCanEnter;
		}
	}
}
