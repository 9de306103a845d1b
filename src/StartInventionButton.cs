/*
 * Starts its named invention on click, after telling the selection menu which group to reopen on.
 * The star shows only for completed inventions and is hidden on progress reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartInventionButton : MonoBehaviour {
	
	public string inventionToStart;

    public GameObject star;

	// Use this for initialization
	void Start () 
	{
		GetComponent<Button>().onClick.AddListener(StartInvention);
        if (!ProgressManager.Instance.LevelProgress.HasInventionBeenCompleted(inventionToStart))
        {
            star.SetActive(false);
        }

        Text text = GetComponentInChildren<Text>();
        if (text != null)
        {
            // The label shows the raw invention name.
            text.text = inventionToStart; 
        }
    }
	
	public void StartInvention()
	{
        AudioManager.Instance.PlaySFX(SFX.Load("ButtonClick"));

        SelectInventionMenu.OnClickedStartInventionButton(inventionToStart);

        SceneTransitionManager.StartInvention(inventionToStart);
    }

    public void OnResetProgress()
    {
        star.SetActive(false);
    }
}
