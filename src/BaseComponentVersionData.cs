/*
 * Keeps a build stamp of machine name and local date-time, filled once on first enable, and
 * registers itself as AppSettings.BaseComponentVersionData so other code can call GetBuildData.
 */
using UnityEngine;
using System;

[ExecuteInEditMode][Serializable]
public class BaseComponentVersionData : ScriptableObject
{
	[SerializeField] string buildDate;
	[SerializeField] string machineName;

	public void OnEnable()
	{
		// A null date means no stamp has been stored yet; a stored stamp is kept on later enables
		// until UpdateBuildDate overwrites both fields.
		if (buildDate == null)
		{
			buildDate = GetCurrentDate ();
			machineName = GetMachineName ();
		}
		AppSettings.BaseComponentVersionData = this;
	}

	private string GetCurrentDate()
	{
		string currentDate = System.DateTime.Now.ToString("yyyy-MM-dd");
		// The leading space joins date and time, on a 24-hour clock.
		string currentTime = System.DateTime.Now.ToString(" HH:mm:ss");
		return currentDate + currentTime;
	}

	private string GetMachineName()
	{
		return System.Environment.MachineName;
	}

	public string GetBuildData()
	{
		return "Machine: " + machineName + " \nBuildDate: " + buildDate;
	}

	public void UpdateBuildDate()
	{
		buildDate = GetCurrentDate ();
		machineName = GetMachineName ();
	}
}
