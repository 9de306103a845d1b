/*
 * Loads scenes by name through Unity's SceneManager, using the fixed names of the menu, bicycle
 * and outro scenes, and reports which scene is active.
 */
using UnityEngine.SceneManagement;

/// <summary>
/// Every invention has its own scene, named after the invention.
/// </summary>
public static class SceneTransitionManager {
	private const string mainMenuSceneName = "MainMenu";
	private const string bicycleAssemblySceneName = "BicycleAssembly";
	private const string outroSceneName = "Outro";

	/// <summary>
	/// Asks SceneManager for the active scene on every read.
	/// </summary>
	public static string CurrentSceneName {
		get { return SceneManager.GetActiveScene().name; }
	}

	/// <summary>
	/// The name comparisons are exact and case-sensitive.
	/// </summary>
	public static bool CurrentSceneIsMainMenu() {
		return CurrentSceneName == mainMenuSceneName;
	}

	public static bool CurrentSceneIsBicycleAssembly() {
		return CurrentSceneName == bicycleAssemblySceneName;
	}

	/// <summary>
	/// The invention name is used directly as the scene name.
	/// </summary>
	public static void StartInvention(string inventionName) {
		SceneManager.LoadScene(inventionName);
	}

	public static void StartMainMenu() {
		SceneManager.LoadScene(mainMenuSceneName);
	}

	public static void StartBikeBuildingScene() {
		SceneManager.LoadScene(bicycleAssemblySceneName);
	}

	public static void StartOutro() {
		SceneManager.LoadScene(outroSceneName);
	}
}
