/*
 * Counts bike and pancake image interactions during the outro. When destroyed, it reports the time
 * since Start and whether each image was touched at least once.
 */
using UnityEngine;

public class OutroAnalyticsHelper : MonoBehaviour {
	
	private float startTime;
	
	private int nrofBikeImageInteractions;
	private int nrofPancakeImageInteractions;

	private static OutroAnalyticsHelper instance = null;
    public static OutroAnalyticsHelper Instance
    {
        get
        {
            return instance;
        }
    }
	private void Awake() {
        instance = this;
    }

	private void Start () {
		startTime = Time.time;
	}
	
	public void OnInteractedWithBikeImage()
	{
		nrofBikeImageInteractions++;
	}
	
	public void OnInteractedWithPancakeImage()
	{
		nrofPancakeImageInteractions++;
	}

	private void OnDestroy()
	{
		instance = null;
		
		// Only whether each count is above zero is reported, not the counts themselves.
		bool bikeInteract = nrofBikeImageInteractions > 0;
		bool pancakeInteract = nrofPancakeImageInteractions > 0;

		float playTime = Time.time - startTime;
		PI3Analytics.OnQuitOutro(playTime, bikeInteract, pancakeInteract);

	}
}
