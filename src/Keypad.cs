/*
 * On-screen number pad whose buttons play a click and edit a string that KeyboardText reads each
 * frame; OK clears isActive, which ends that reading loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Keypad : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip keyPressClip;


    private KeyboardText _owner;

    public string text = string.Empty;

    private bool _isActive = true;
    public bool isActive { get { return _isActive; } }


    public void NumberButtonPressed(int input)
    {
        audioSource.PlayOneShot(keyPressClip);

        // The int is appended as its decimal text, so -5 would add "-5".
        text = text + input;
    }

    public void OkPressed()
    {
        audioSource.PlayOneShot(keyPressClip);
        _isActive = false;
    }

    public void BackspacePressed()
    {
        audioSource.PlayOneShot(keyPressClip);

        if (text.Length > 0)
        {
            text = text.Substring(0, text.Length - 1);
        }
    }
}
