/*
 * A button that slides in or out of view and starts the next invention scene. In Start it finds
 * that scene. If the current group is completed, it walks on through the group and then into the
 * first invention of the next group; otherwise it asks for the next invention within the group. It
 * then hides until Show(true) is called through the static instance.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SkipToNextInventionButton : MonoBehaviour
{
    private static SkipToNextInventionButton instance = null;

    private RectTransform rectTfm;

    private static Vector3 inPosition = Vector3.zero;
    /// <summary>
    /// Show tweens between these two; out is 130 right and 130 down from in.
    /// </summary>
    private static Vector3 outPosition = new Vector3(130, -130, 0);

    private string nextInventionSceneName = string.Empty;

    private void Start()
    {
        instance = this;
        rectTfm = GetComponent<RectTransform>();

        SetNextInventionSceneNameIfPossible();

        GetComponent<Button>().onClick.AddListener(OnClick);

        // Deactivated after the lookup, so the instance and scene name are ready before any Show
        // call.
        gameObject.SetActive(false);
    }

    public static void Show(bool show)
    {
        if (show)
        {
            instance.gameObject.SetActive(true);
            instance.rectTfm.DOAnchorPos3D(inPosition, 0.5f).SetEase(Ease.OutQuad);
        }
        else
        {
            // Deactivated only once the slide finishes, so the motion stays visible.
            instance.rectTfm.DOAnchorPos3D(outPosition, 0.5f).SetEase(Ease.InQuad).OnComplete(delegate
            {
                instance.gameObject.SetActive(false);
            });
        }
    }

    public void OnClick()
    {
        // Empty when no next invention was found, so the click does nothing.
        if (!string.IsNullOrEmpty(nextInventionSceneName))
        {
            SceneTransitionManager.StartInvention(nextInventionSceneName);
        }
    }

    private void SetNextInventionSceneNameIfPossible()
    {
        string currentInventionName = SceneTransitionManager.CurrentSceneName;
        InventionGroupType currentGroup = InventionMapper.GetGroupOfInvention(currentInventionName);

        if (ProgressManager.Instance.LevelProgress.HasInventionGroupBeenCompleted(currentGroup))
        {
            nextInventionSceneName = GetNextInvention(currentInventionName, currentGroup);
        }
        else
        {
            // The return value is ignored here; the last argument is true here and false in
            // GetNextInvention.
            ProgressManager.Instance.LevelProgress.GetNextInventionInGroup(out nextInventionSceneName, currentInventionName, true);
        }
    }

    private string GetNextInvention(string currentInvention, InventionGroupType currentGroup)
    {
        string nextInventionName;
        if (ProgressManager.Instance.LevelProgress.GetNextInventionInGroup(out nextInventionName, currentInvention, false))
        {
            return nextInventionName;
        }

        //Get first invention in next group!
        InventionGroupType nextGroup = ProgressManager.Instance.LevelProgress.GetNextInventionGroup(currentGroup);
        ProgressManager.Instance.LevelProgress.GetFirstInventionInGroup(out nextInventionName, nextGroup, false);

        return nextInventionName;
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
