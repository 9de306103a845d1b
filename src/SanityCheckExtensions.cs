using UnityEngine;

public static class SanityCheckExtensions {
	
	
	/// <summary>
	/// Extension for SanityCheck. Adds fancy debugging!
	/// </summary>
	/// <param name="sanityCheck">Reference object</param>
	/// <param name="message">Message</param>
	public static void Log( this SanityCheck sanityCheck, string message  )
	{
        string messageColor = "#07FFF4";
        Debug.Log("<color=" + messageColor + ">" + message + "</color>");
	}
	
}
