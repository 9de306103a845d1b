/*
 * Turns off move, submit and cancel navigation events from the current event system at start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DisableNavigationEvents : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        EventSystem.current.sendNavigationEvents = false;
    }
}
