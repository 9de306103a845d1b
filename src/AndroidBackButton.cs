/*
 * Fires an inspector-assigned event when Escape or the Android back button goes down, and offers a
 * quit action that event can call.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class AndroidBackButton : MonoBehaviour
{
	[System.Serializable]
	public class EscapePressedEvent : UnityEvent {}

	public EscapePressedEvent _onEscapeClicked;

	/// <summary>
	/// Static, so clearing it silences every instance at once.
	/// </summary>
	public static bool invokeEvent = true;

	private void Update ()
	{
		if(invokeEvent && Input.GetKeyDown(KeyCode.Escape))
		{
			_onEscapeClicked.Invoke ();
		}
	}

	public void QuitApplication()
	{
		Debug.Log ("Quit by ESC/Android Back Button");
		Application.Quit ();
	}
}
