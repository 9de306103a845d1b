/*
 * Turns a Text component into an input field. TypeNumberInput starts a single input coroutine.
 * With a touch keyboard it spawns a Keypad prefab, mirrors the keypad's text and shifts the window
 * by windowOffsetOnKeypadActive. Otherwise it reads typed characters each frame. Both routines
 * trim to limitInputLength, blink a marker, keep the value in _resultString, and raise the
 * completed event when input ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;

[RequireComponent(typeof(EventTrigger))]
[RequireComponent(typeof(Text))]
public class KeyboardText : MonoBehaviour
{

	[System.Serializable]
	public class CompletedKeyboardInputEvent : UnityEvent<string>
	{
	}

	[System.Serializable]
	public class CancelledKeyboardInputEvent : UnityEvent<string>
	{
	}


	/// <summary>
	/// Maximum characters kept, where 0 means no limit; with a limit of 4, typing "12345" leaves
	/// "1234".
	/// </summary>
	public int limitInputLength;
	public RectTransform windowPositionTransform;
    public bool useInputMarker = true;
    public Color inputMarkerColor = Color.white;


    public Vector2 windowOffsetOnKeypadActive = new Vector2(0, 75);


    /// <summary>
    /// Captured in Start, so Start must run before input begins; both routines restore this
    /// position when they finish.
    /// </summary>
    Vector2 _originalWindowAnchorPosition;
	
	/// <summary>
	/// Non-null while an input routine runs, which stops a second one from starting.
	/// </summary>
	Coroutine _typeRoutine;
	Text _textComponent;
	StringBuilder _builder;
	/// <summary>
	/// Stays null when useInputMarker is false, and appending null to a string adds nothing, so no
	/// marker shows.
	/// </summary>
	string _inputMarkerText;
	string _resultString;

    public string CurrentResultString { get { return _resultString; } }

    Keypad _keypad;


    public CompletedKeyboardInputEvent _onInputCompleted;
	public CancelledKeyboardInputEvent _onInputCancelled;


	// Use this for initialization
	void Start ()
	{
		_textComponent = GetComponent<Text> ();
		if (useInputMarker)
		{
			_inputMarkerText = "<color=#"+ColorUtility.ToHtmlStringRGBA(inputMarkerColor)+">|</color>";
		}

		_originalWindowAnchorPosition = windowPositionTransform.anchoredPosition;
	}

	public void TypeNumberInput(bool clearTextOnStart = false)
	{
		if (_typeRoutine == null)
		{
			string startString = null;
			if (clearTextOnStart)
			{
				startString = string.Empty;
			}
			else
			{
				startString = _textComponent.text;
			}

			if (TouchScreenKeyboard.isSupported)
			{
                if (_keypad == null)
                {
                    // Loaded from Resources once, then kept until the routine ends or this object
                    // is destroyed.
                    _keypad = Instantiate(Resources.Load<Keypad>("Keypad"));
                }

                windowPositionTransform.anchoredPosition = _originalWindowAnchorPosition + windowOffsetOnKeypadActive;

                _typeRoutine = StartCoroutine(KeypadInputRoutine(startString));
            }
			else
			{
				_typeRoutine = StartCoroutine (KeyboardInputRoutine (startString));
			}
		}
	}

	public void StopTypeRoutine()
	{
		if (_typeRoutine != null)
		{
			StopCoroutine (_typeRoutine);
			_typeRoutine = null;
		}
	}


	/// <summary>
	/// Keypad buttons edit _keypad.text directly; this loop adds hardware keys, trimming and
	/// display until OK clears isActive or Return is pressed.
	/// </summary>
	private IEnumerator KeypadInputRoutine(string input)
	{
		float elapsedTime = 0;
		bool hasInputMarker = false;

		_keypad.text = input;

        while (_keypad.isActive)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                break;
            }

            if (Input.GetKeyDown(KeyCode.Backspace))
			{
				if (_keypad.text.Length > 0)
				{
					_keypad.text = _keypad.text.Remove(_keypad.text.Length - 1);
				}
            }
            else if (Input.inputString != null && Input.inputString.Length > 0)
            {
                _keypad.text += Input.inputString;
            }

            // Trimming runs after every edit, so keypad buttons and hardware keys both respect the
            // limit.
            if (limitInputLength != 0 && _keypad.text.Length > limitInputLength)
            {
                _keypad.text = _keypad.text.Remove(limitInputLength);
            }

            _resultString = _keypad.text;
            // Flips the marker about every half second of real time, whatever the frame rate.
            if (elapsedTime > 0.5f)
			{
				elapsedTime = 0;
				hasInputMarker = !hasInputMarker;
			}

			if (hasInputMarker)
			{
				_textComponent.text = _resultString + _inputMarkerText;
			}
			else
			{
				_textComponent.text = _resultString;
			}

			elapsedTime += Time.deltaTime;

			yield return null;
		}

		_textComponent.text = _resultString;
		_onInputCompleted.Invoke (_resultString);

		// A destroyed keypad compares equal to null, so the next call loads a fresh one.
		Destroy(_keypad.gameObject);
		windowPositionTransform.anchoredPosition = _originalWindowAnchorPosition;

		_typeRoutine = null;
	}

	private IEnumerator KeyboardInputRoutine(string inputValue)
	{
		float elapsedTime = 0;
		bool hasInputMarker = false;

		string input = inputValue;

		// Backspace is checked before inputString, so its control character is never appended; the
		// Return frame leaves the loop before appending.
		while (!Input.GetKeyDown (KeyCode.Return))
		{
			if (Input.GetKeyDown (KeyCode.Backspace))
			{
				if (input.Length > 0)
				{
					input = input.Remove (input.Length - 1);
				}
			}
			else if (Input.inputString != null && Input.inputString.Length > 0)
			{
				input = input + Input.inputString;
			}

			if (limitInputLength != 0 && input.Length > limitInputLength)
			{
				input = input.Remove (limitInputLength);
			}

			_resultString = input;
			if (elapsedTime > 0.5f)
			{
				elapsedTime = 0;
				hasInputMarker = !hasInputMarker;
			}

			if (hasInputMarker)
			{
				_textComponent.text = _resultString + _inputMarkerText;
			}
			else
			{
				_textComponent.text = _resultString;
			}

			elapsedTime += Time.deltaTime;

			yield return null;
		}

		_textComponent.text = _resultString;
		_onInputCompleted.Invoke (_resultString);

        windowPositionTransform.anchoredPosition = _originalWindowAnchorPosition;
        _typeRoutine = null;
	}

    /// <summary>
    /// Removes a keypad still open if this object goes away during input.
    /// </summary>
    private void OnDestroy()
    {
        if (_keypad != null)
        {
            Destroy(_keypad.gameObject);
        }
    }
}
