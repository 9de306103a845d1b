/*
 * Quits the application on the back button whenever it is the newest registered handler, from
 * Awake until it is destroyed.
 */
using UnityEngine;

public class AndroidEscapeQuitter : MonoBehaviour, IAndroidBackButtonHandler
{
    private void Awake()
    {
        AndroidBackButtonListener.NotifyMe(this);
    }

    public void HandleAndroidBackButton()
    {
        Application.Quit();
    }

    private void OnDestroy()
    {
        AndroidBackButtonListener.RemoveMe(this);
    }
}
