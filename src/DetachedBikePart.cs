/*
 * Sets up one loose bike part from saved progress. A locked part is hidden together with its slot
 * object, and an attached part is hidden. Otherwise the slot object is hidden and the part listens
 * for placement. On placement it records the attachment and, once all unlocked parts are attached,
 * tells BicycleAssemblyRoutines either to encourage or to finish the bike.
 */
using UnityEngine;

public class DetachedBikePart : MonoBehaviour {

	public BikePartType bikePartType;
	private DetachedComponent detachedComponent;

	// Use this for initialization
	void Start () {
		detachedComponent = GetComponent<DetachedComponent> ();

		if (ProgressManager.Instance.BikeProgress.IsBikePartUnlocked (bikePartType)) {
			if (ProgressManager.Instance.BikeProgress.IsBikePartAttachedToBike (bikePartType)) {
				Debug.Log ("Bike part is attached!");
				gameObject.SetActive (false);
			} else {
				detachedComponent.matchingObject.SetActive (false);
				InventionEventManager.Instance.placedComponentEvent += OnAttachedBikePart;
			}
		} else {
			detachedComponent.matchingObject.SetActive (false);
			gameObject.SetActive (false);
		}
			
	}

	public void OnAttachedBikePart(DetachedComponent placedComponent)
	{
		// The event fires for every placed component, so only this part's own component counts.
		if (placedComponent == detachedComponent) {
			ProgressManager.Instance.BikeProgress.AttachBikePart (bikePartType);
			if (ProgressManager.Instance.BikeProgress.AreAllUnlockedBikePartsAttached ()) {
				if (ProgressManager.Instance.BikeProgress.AreAllBikePartsUnlocked ()) {
					// The bike completes only when every part is both unlocked and attached; the
					// replay flag then makes the next Awake detach all parts.
					BicycleAssemblyRoutines.OnBikeAssemblyComplete ();
					ProgressManager.Instance.BikeProgress.UnlockBikeReplay ();
				} else {
					BicycleAssemblyRoutines.OnAttachedBikePart ();
				}
			}
		}
	}

	void Update()
	{
		// Pressing B snaps this part straight into its invention position.
		if (Input.GetKeyDown (KeyCode.B)) {
			detachedComponent.SnapToInventionPos ();
		}
	}
}
