/*
 * Routes the back button to one handler: the most recently registered. A lazily created scene
 * object checks Escape each frame and calls only the first entry of a list kept newest-first.
 * Removing a handler hands the key back to whichever one registered before it.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IAndroidBackButtonHandler
{
    void HandleAndroidBackButton();
}

public class AndroidBackButtonListener : MonoBehaviour
{
    private static AndroidBackButtonListener instance = null;

    /// <summary>
    /// Creates the listener object on first use; Init has to run before Update reads the list.
    /// </summary>
    private static AndroidBackButtonListener Listener
    {
        get
        {
            if (instance == null)
            {
                GameObject newObj = new GameObject("AndroidBackButtonListener");
                instance = newObj.AddComponent<AndroidBackButtonListener>();
                instance.Init();
            }

            return instance;
        }
    }

    private List<IAndroidBackButtonHandler> eventHandlers;

    private void Init()
    {
        eventHandlers = new List<IAndroidBackButtonHandler>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && eventHandlers.Count > 0)
        {
            eventHandlers[0].HandleAndroidBackButton();
        }
    }

    public static void NotifyMe(IAndroidBackButtonHandler handler)
    {
        if (Listener.eventHandlers.Contains(handler))
        {
            Listener.eventHandlers.Remove(handler);
        }

        // Re-registering moves a handler to the front instead of adding a duplicate.
        Listener.eventHandlers.Insert(0, handler);
    }

    public static void RemoveMe(IAndroidBackButtonHandler handler)
    {
        // Tests instance rather than Listener so that a removal never creates a listener.
        if (instance != null && Listener.eventHandlers.Contains(handler))
        {
            Listener.eventHandlers.Remove(handler);
        }
    }
}
