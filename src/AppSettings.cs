using UnityEngine;

public static class AppSettings {
	private const string appIdForUrl = "PI3";
	private const string androidStoreUrl = "market://details?id=";

	public static BaseComponentVersionData BaseComponentVersionData { get; set; }

	public static string GetAppIdForUrl() {
		return appIdForUrl;
	}

	/// <summary>
	/// Null where the app has no store page to rate it on.
	/// </summary>
	public static string GetRateUsUrl() {
		if(Application.platform == RuntimePlatform.Android) {
			return androidStoreUrl + Application.identifier;
		}
		return null;
	}
}
