/*
 * Sets a Text from a looked-up string; on a null lookup it shows a placeholder and logs an error
 * linked to that Text.
 */
using UnityEngine;
using UnityEngine.UI;

public static class LocalizationExtensions
{
    public static void LocalizeText(this Text text, string newText)
    {
        if (newText != null)
        {
            text.text = newText;
        }
        else
        {
            text.text = "INVALID";
            Debug.LogError("INVALID localization key! (click log entry to see what object caused it)", text);
        }
    }
}
