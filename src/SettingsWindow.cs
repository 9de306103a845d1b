/*
 * Settings panel for volume levels and external web pages. While enabled it holds the back button,
 * which hides it, and binds the two optional sliders, filling them from saved levels. Slider moves
 * are converted to decibels and sent to the mixer. Disabling removes the listeners and saves the
 * slider values; each link method logs an analytics event and opens a page.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;


public class SettingsWindow : MonoBehaviour, IAndroidBackButtonHandler
{
    public AudioMixer masterMixer;
    public Slider sfxSlider;
    public Slider musicSlider;

    /// <summary>
    /// Public static PlayerPrefs keys, so the static getters below and other code read the same
    /// stored levels.
    /// </summary>
    public static string sfxLevelPPKey = "SFX_LEVEL_PPKEY";
    public static string musicLevelPPKey = "MUSIC_LEVEL_PPKEY";

    private void OnEnable()
    {
        AndroidBackButtonListener.NotifyMe(this);

        UnityEngine.Analytics.Analytics.CustomEvent("OpenedSettingsWindow");

        if (sfxSlider != null)
        {
            // The value is set before AddListener, so filling the slider does not call the mixer
            // callback here.
            sfxSlider.value = GetStoredSfxLevel();
            sfxSlider.onValueChanged.AddListener(OnSfxSliderChanged);
        }
        else
        {
            Debug.Log("No SFX Slider detected in SettingsWindow. (This may be intentional on old projects)", this);
        }

        if (musicSlider != null)
        {
            musicSlider.value = GetStoredMusicLevel();
            musicSlider.onValueChanged.AddListener(OnMusicSliderChanged);
        }
        else
        {
            Debug.Log("No Music Slider detected in SettingsWindow. (This may be intentional on old projects)", this);
        }
    }

    private void OnDisable()
    {
        AndroidBackButtonListener.RemoveMe(this);

        if (sfxSlider != null)
        {
            sfxSlider.onValueChanged.RemoveListener(OnSfxSliderChanged);
        }

        // Unity object truth test, equivalent to the null check above.
        if (musicSlider)
        {
            musicSlider.onValueChanged.RemoveListener(OnMusicSliderChanged);
        }

        // Saving happens on disable, so levels persist however the panel closes, including by the
        // back button.
        SaveSettings();
    }

    public void HandleAndroidBackButton()
    {
        gameObject.SetActive(false);
    }

    public static float GetStoredSfxLevel()
    {
        // Full volume 1 when nothing is stored; clamped so that a stored 1.5 reads as 1.
        float volume = PlayerPrefs.GetFloat(sfxLevelPPKey, 1f);
        volume = Mathf.Clamp01(volume);
        return volume;
    }

    public static float GetStoredMusicLevel()
    {
        float volume = PlayerPrefs.GetFloat(musicLevelPPKey, 1f);
        volume = Mathf.Clamp01(volume);
        return volume;
    }

    public void OnSfxSliderChanged(float newValue)
    {
        // The mixer parameter takes decibels, so the linear slider value is converted first.
        masterMixer.SetFloat("sfxLevel", VolumeConverter.LinearToDecibel(newValue));
    }

    public void OnMusicSliderChanged(float newValue)
    {
        masterMixer.SetFloat("musicLevel", VolumeConverter.LinearToDecibel(newValue));
    }

    public void SaveSettings()
    {
        Debug.Log("Save Settings");

        if (sfxSlider != null)
        {
            PlayerPrefs.SetFloat(sfxLevelPPKey, sfxSlider.value);
        }

        if (musicSlider != null)
        {
            PlayerPrefs.SetFloat(musicLevelPPKey, musicSlider.value);
        }
    }

	public void OpenFacebookPage()
	{
		ReportAnalytics ("Facebook");
		Application.OpenURL ("https://www.facebook.com/Zenvotia/");
	}

	public void OpenSupportPage()
	{
		ReportAnalytics ("Support");

		string currentScene = SceneManager.GetActiveScene ().name;

        // The support link carries the app id with the platform, the current language and the
        // active scene as query values.
        string url = "http://www.zenvotia.com/support?app=" + AppSettings.GetAppIdForUrl() + "_" + Application.platform.ToString() +
            "&lang=" + Localization.Instance.CurrentLanguage.ToString() +
            "&scene=" + currentScene;

		Debug.Log (url);
        Application.OpenURL (url);
	}

	public void OpenPrivacyPolicyPage()
	{
		ReportAnalytics ("PrivacyPolicy");
		Application.OpenURL ("http://zenvotia.se/privacypolicy");
	}

	public void OpenRateUsPage()
	{
        string rateUsUrl = AppSettings.GetRateUsUrl();

        // Skips both analytics and opening when no rate link is set, whether null or empty.
        if (rateUsUrl != null && rateUsUrl.Length > 0)
        {
            ReportAnalytics ("RateUs");
            Application.OpenURL (rateUsUrl);
        }
	}

	public void OpenZenvotiaPage()
	{
		ReportAnalytics ("Zenvotia");

		// Swedish opens a separate site; every other language opens the default one.
		if (Localization.Instance.CurrentLanguage == SystemLanguage.Swedish)
		{
			Application.OpenURL ("http://zenvotia.se");
		}
		else
		{
			Application.OpenURL ("http://zenvotia.com");
		}
	}

	private void ReportAnalytics(string openedPage)
	{
		AnalyticsBase.SimpleEvent ("OpenedWebPageFromSettings", "Page", openedPage);
	}
}
