using UnityEngine;

/// <summary>
/// Holds the saved progress. Made on first use and kept across scene loads; the data is read from
/// the save files when it is made.
/// </summary>
public class ProgressManager : MonoBehaviour {
	private static ProgressManager instance = null;
	public static ProgressManager Instance {
		get {
			if(instance == null) {
				GameObject obj = new GameObject("ProgressManager");
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<ProgressManager>();
				instance.Init();
			}
			return instance;
		}
	}

	private LevelProgressData levelProgress;
	private BicycleProgressData bikeProgress;

	public LevelProgressData LevelProgress {
		get { return levelProgress; }
	}

	public BicycleProgressData BikeProgress {
		get { return bikeProgress; }
	}

	public bool StartOutroOnReturnToMenu { get; set; }

	private void Init() {
		levelProgress = new LevelProgressData();
		bikeProgress = new BicycleProgressData();
	}

	/// <summary>
	/// Clears and saves both, so the reset also holds after a restart.
	/// </summary>
	public void ResetProgress() {
		levelProgress.ClearProgress();
		levelProgress.SaveProgress();
		bikeProgress.ClearProgress();
		bikeProgress.SaveProgressData();
	}
}
