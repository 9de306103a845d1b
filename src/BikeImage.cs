/*
 * Plays the click response of two EventTrigger hotspots in turn, two seconds apart, by calling
 * their click handlers directly. It then hooks each hotspot so that later user clicks are counted
 * by the outro analytics helper.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class BikeImage : MonoBehaviour {

	public EventTrigger pettsonSoundHotspot;
	public EventTrigger findusSoundHotSpot;
	
	public OutroAnalyticsHelper analyticsHelper;
	
	
	void Start () {
		StartCoroutine(SoundsRoutine());
	}

	private IEnumerator SoundsRoutine()
	{
        findusSoundHotSpot.OnPointerClick(null);
		// The listener is added after the scripted click, so that click is not counted.
		AddReportAnalyticsListener(findusSoundHotSpot);
		
        yield return new WaitForSeconds(2.0f);

        pettsonSoundHotspot.OnPointerClick(null);
		AddReportAnalyticsListener(pettsonSoundHotspot);
	}
	
	
	private void AddReportAnalyticsListener(EventTrigger trigger)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerClick;
		entry.callback.AddListener((eventData)=>{analyticsHelper.OnInteractedWithBikeImage(); });
		
		trigger.triggers.Add(entry);
	}

}
