// Example host: plays the game from commands read one a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input, one command a line, through Host. Each command that
/// succeeds is followed by one frame. Main sets the data folder and touch support before reading,
/// and stops at end of input or once quit is requested. Objects are found by name, active ones
/// first. "show" prints the active tree with a short state for each object.
/// </summary>
static class Program {
	static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

	static void Main() {
		string dataPath = Environment.GetEnvironmentVariable("GAME_DATA");
		// Without GAME_DATA the data goes to ./gamedata, which is created if missing.
		if(string.IsNullOrEmpty(dataPath)) dataPath = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
		Directory.CreateDirectory(dataPath);
		ExampleHost.Start(dataPath);
		// The touch keyboard counts as supported only when GAME_TOUCH is exactly "1".
		TouchScreenKeyboard.isSupported = Environment.GetEnvironmentVariable("GAME_TOUCH") == "1";

		string line;
		while(!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			if(!Run(line.Trim())) return;
		}
		// At end of input the game still quits, unless a quit already happened.
		if(!Host.QuitRequested) Application.Quit();
	}

	/// <summary>
	/// Runs one command and then one frame; false after quit.
	/// </summary>
	static bool Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) return true;
		// The argument is everything after the first space, so "click Main Camera" finds "Main
		// Camera". drag and slider read single words instead, so their names cannot contain
		// spaces.
		string argument = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
		try {
			switch(words[0]) {
			case "load":
				SceneManager.LoadScene(argument);
				break;
			case "click":
				Host.Click(Find(argument));
				break;
			case "drag":
				Host.Drag(Find(words[1]), new Vector3(Number(words[2]), Number(words[3]), 0));
				break;
			case "key":
				// Key names are matched without regard to case.
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
				break;
			case "type":
				Host.TypeText(argument);
				break;
			case "slider":
				Host.SetSlider(Find(words[1]), Number(words[2]));
				break;
			case "wait":
				Host.RunSeconds(Number(argument));
				// wait advances time itself and skips the single frame other commands get.
				return true;
			case "show":
				Show();
				break;
			case "quit":
				Application.Quit();
				return false;
			default:
				Console.WriteLine("error: unknown command " + words[0]);
				return true;
			}
		} catch(Exception e) when(e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is OverflowException) {
			Console.WriteLine("error: " + e.Message);
			return true;
		}
		// Errors and unknown commands return earlier and run no frame.
		Host.RunFrame();
		return true;
	}

	static float Number(string text) {
		return float.Parse(text, invariant);
	}

	/// <summary>
	/// An active object of that name, else the one object of that name anywhere in the scene.
	/// </summary>
	static GameObject Find(string name) {
		// GameObject.Find sees only active objects. The walk over Host.Roots below also reaches
		// inactive ones.
		GameObject found = GameObject.Find(name);
		if(found != null) return found;
		List<GameObject> matches = new List<GameObject>();
		foreach(GameObject root in Host.Roots) Collect(root.transform, name, matches);
		if(matches.Count == 1) return matches[0];
		// No match or several matches both throw ArgumentException, which Run prints.
		throw new ArgumentException((matches.Count == 0 ? "no object named " : "more than one object named ") + name);
	}

	static void Collect(Transform t, string name, List<GameObject> matches) {
		if(t.gameObject.name == name) matches.Add(t.gameObject);
		foreach(Transform child in t) Collect(child, name, matches);
	}

	static void Show() {
		foreach(GameObject root in Host.Roots) Show(root.transform, 0);
	}

	static void Show(Transform t, int depth) {
		GameObject go = t.gameObject;
		// An inactive object is skipped together with its whole subtree.
		if(!go.activeSelf) return;
		AudioSource audio = go.GetComponent<AudioSource>();
		bool playing = audio != null && audio.isPlaying && audio.clip != null;
		// Pooled sources that are silent are left out: there are many and they show nothing.
		if(audio != null && !playing && go.name.EndsWith("(Clone)") && t.Cast<Transform>().Count() == 0) return;

		Vector3 p = t.position;
		StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name)
			.Append(" (").Append(Round(p.x)).Append(", ").Append(Round(p.y)).Append(')');
		foreach(Component c in go.GetComponents<Component>()) {
			if(c is Text text) line.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
			else if(c is Image image) line.Append(image.enabled ? " image on" : " image off").Append(image.color.a < 1 ? " alpha=" + Round(image.color.a) : "");
			else if(c is SpriteRenderer sprite) line.Append(sprite.enabled ? " sprite on" : " sprite off");
			else if(c is Toggle toggle) line.Append(" isOn=").Append(toggle.isOn);
			else if(c is ParticleSystem particles && particles.isPlaying) line.Append(" particles on");
			else if(c is Slider slider) line.Append(" value=").Append(Round(slider.value));
			else if(c is Button button && !button.interactable) line.Append(" interactable=false");
			else if(c is Animator animator) {
				if(animator.currentState != null) line.Append(" state=").Append(animator.currentState);
				// Only bools that are true are printed, by name.
				foreach(KeyValuePair<string, bool> b in animator.bools) if(b.Value) line.Append(' ').Append(b.Key);
			}
		}
		if(playing) line.Append(" playing ").Append(audio.clip.name);
		Console.WriteLine(line);
		foreach(Transform child in t) Show(child, depth + 1);
	}

	static string Round(float value) {
		// Adding 0f turns -0 into 0, and "0.##" drops trailing zeros. Example: -0.004 → -0 → 0 →
		// "0", and 1.50 → "1.5".
		return ((float)Math.Round(value, 2) + 0f).ToString("0.##", invariant);
	}
}
