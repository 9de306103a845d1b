/*
 * Builds analytics event payloads for invention play, settings, progress reset, bike completion
 * and the outro, and sends them through AnalyticsBase. Invention events take the invention name
 * from SceneTransitionManager.CurrentSceneName, so they describe whichever scene is current at the
 * call. Several events read ProgressManager state at call time, so their values depend on being
 * sent before that state changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PI3Analytics 
{
    // ---------------------------------------
    // Inventions
    // ---------------------------------------

    public static void OnStartedInvention()
    {
        string inventionName = SceneTransitionManager.CurrentSceneName;
        // Replay means the invention was already marked complete when it was started; a replay
        // also sends a separate simple event.
        bool isReplay = ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted(inventionName);

        Dictionary<string, object> customValueDict = new Dictionary<string, object> {
            { "InventionName", inventionName },
            { "IsReplay", isReplay},
        };
        AnalyticsBase.AnalyticsEvent("StartedInvention", customValueDict);
        if (isReplay)
        {
            AnalyticsBase.SimpleEvent("StartedPreviouslyCompletedInvention",
                "InventionName", inventionName);
        }
    }

    public static void OnCompletedInvention(float timeTaken)
    {
        Dictionary<string, object> customValueDict = new Dictionary<string, object> {
            { "InventionName", SceneTransitionManager.CurrentSceneName },
            { "TimeTaken", timeTaken},
        };
        AnalyticsBase.AnalyticsEvent("CompletedInvention", customValueDict);
    }

    public static void OnAbortedInvention(float timePlayed)
    {
        string inventionName = SceneTransitionManager.CurrentSceneName;
        // Same replay test as OnStartedInvention, so aborting an already completed invention is
        // tagged as a replay.
        bool isReplay = ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted(inventionName);

        Dictionary<string, object> customValueDict = new Dictionary<string, object> {
            { "InventionName", inventionName },
            { "IsReplay", isReplay},
            { "TimePlayed", timePlayed},
        };
        AnalyticsBase.AnalyticsEvent("AbortedInvention", customValueDict);
    }

    public static void OnCompletedAllInventions()
    {
        // The current scene is reported as the last invention completed.
        AnalyticsBase.SimpleEvent("CompletedAllInventions",
            "LastCompletedInventionName", SceneTransitionManager.CurrentSceneName);
    }


    // ---------------------------------------
    // Settings
    // ---------------------------------------

    public static void OnToggledSubtitlesSetting(bool isOn)
    {
        Dictionary<string, object> customValueDict = new Dictionary<string, object> {
            { "CurrentLanguage", Localization.Instance.CurrentLanguage.ToString() },
            { "SubtitlesOn", isOn },
        };
        AnalyticsBase.AnalyticsEvent("ToggledSubtitles", customValueDict);
    }

    public static void OnResetProgress()
    {
        // Both values describe progress before the reset, so this must run before
        // ProgressManager.ResetProgress, as PI3SettingsWindow.ResetProgress does.
        bool isInventionGameCompleted = ProgressManager.Instance.LevelProgress.HasAllInventionGroupsBeenCompleted();
        // The replay unlock is what gets reported as bike completion.
        bool isBikePuzzleCompleted = ProgressManager.Instance.BikeProgress.IsBikeReplayUnlocked();

        Dictionary<string, object> customValueDict = new Dictionary<string, object> {
            { "AllInventionsComplete", isInventionGameCompleted },
            { "BikeComplete", isBikePuzzleCompleted },
        };
        AnalyticsBase.AnalyticsEvent("ResetProgress", customValueDict);
    }


    // ---------------------------------------
    // Other
    // ---------------------------------------

    public static void OnClickedAreaButton(InventionGroupType area)
    {
        Dictionary<string, object> customValueDict = new Dictionary<string, object> {
            { "AreaName", area.ToString() },
        };
        // Sent through OneShotEvent under the name FirstSelectedArea, carrying the area's enum
        // name.
        AnalyticsBase.OneShotEvent("FirstSelectedArea", customValueDict);
    }

    public static void OnCompletedBike()
    {
        AnalyticsBase.OneShotEvent("CompletedBike", null);
        // Reads the replay flag at call time: if it is already set, the completion is also logged
        // as a replay.
        if (ProgressManager.Instance.BikeProgress.IsBikeReplayUnlocked())
        {
            AnalyticsBase.AnalyticsEvent("ReplayedBikePuzzle", null);
        }
    }

    public static void OnQuitOutro(float watchedForSeconds, bool interactedWithBikeImage, bool interactedWithPancakeImage)
    {
        Dictionary<string, object> customValueDict = new Dictionary<string, object> {
            { "TimeSpentInScene", watchedForSeconds },
            { "InteractedWithBikeImage", interactedWithBikeImage },
            { "InteractedWithPancakeImage", interactedWithPancakeImage },
        };

        // OneShotEvent reports whether it sent the event; when it did not, the same payload is
        // sent as WatchedOutro instead.
        bool sentOneShotEvent = AnalyticsBase.OneShotEvent("WatchedOutroFirstTime", customValueDict);
        if (!sentOneShotEvent)
        {
            AnalyticsBase.AnalyticsEvent("WatchedOutro", customValueDict);
        }
    }

    public static void OnCompleteInventionReplay()
    {
        AnalyticsBase.SimpleEvent("WatchedInventionConsequenceAgain",
                "InventionName", SceneTransitionManager.CurrentSceneName);
    }
}
