// The engine's part for the game's scripts: starts in scene 0, then reads one command a line from
// standard input, runs a frame after each and prints every text that changed (README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

// Runs the game headless from text commands: the words record and test among the arguments go to
// Scenes, the scenes are registered, scene 0 is loaded and one frame runs so that its Start
// methods run. Each input line is split into words for Run, and one more frame follows it; a
// failure is reported and the loop goes on. Print writes the texts that differ from what shown
// last held for them.
Scenes.recordLevel = args.Contains ("record");
Scenes.testLevel = args.Contains ("test");
Scenes.Register ();
SceneManager.LoadScene (0);
Host.Step (0f);
// Last printed text per component; a text that is still empty is never printed, since a missing
// entry counts as empty.
Dictionary<Component, string> shown = new Dictionary<Component, string> ();
Print ();
for (string line; (line = Console.ReadLine ()) != null;) {
	string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	try {
		if (words.Length > 0) {
			Run (words);
			Host.Step (0f);
		}
	} catch (Exception e) {
		// A reflection call wraps a script's exception, so the inner message is the one shown.
		Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
	}
	Print ();
}

void Run (string[] words)
{
	switch (words [0]) {
	case "play":
		Named ("Menu").GetComponent<MenuController> ().PlayEpisode (int.Parse (words [1]));
		break;
	case "wait":
		// wait 0.5 runs round(0.5 / 0.02) = 25 frames, and the loop adds one more after it.
		Host.Step (float.Parse (words [1]));
		break;
	case "enter":
	case "stay":
	case "exit":
		// enter, stay and exit name the Phase, matched without regard to case.
		Host.Contact (Named (words [1]), Named (words [2]), Enum.Parse<Phase> (words [0], true));
		break;
	case "down":
		CrossPlatformInputManager.SetButtonDown (words [1]);
		break;
	case "up":
		CrossPlatformInputManager.SetButtonUp (words [1]);
		break;
	case "axis":
		CrossPlatformInputManager.SetAxis (words [1], float.Parse (words [2]));
		break;
	case "tap":
		(typeof (TouchController).GetMethod (words [1]) ?? throw new ArgumentException ("no button " + words [1])).Invoke (Named ("Controls").GetComponent<TouchController> (), null);
		break;
	case "place":
		// place Peg 3 1 90 makes Peg(Clone) at (3, 1), turned 90 degrees about z.
		UnityEngine.Object.Instantiate (Resources.Load (words [1]) ?? throw new ArgumentException ("no prefab " + words [1]), new Vector3 (float.Parse (words [2]), float.Parse (words [3]), 0f), Quaternion.Euler (0f, 0f, float.Parse (words [4])));
		break;
	case "list":
		foreach (GameObject o in UnityEngine.Object.FindObjectsOfType<GameObject> ()) {
			Rigidbody2D body = o.GetComponent<Rigidbody2D> ();
			Console.WriteLine (o.name + " " + (Vector2)o.transform.position + (body != null ? " v " + body.velocity : string.Empty));
		}
		break;
	default:
		throw new ArgumentException ("unknown command " + words [0]);
	}
}

// An active object by name; a spawned copy answers without "(Clone)".
GameObject Named (string name) => GameObject.Find (name) ?? GameObject.Find (name + "(Clone)") ?? throw new ArgumentException ("no object " + name);

void Print ()
{
	foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component> ()) {
		string text = (c as Text)?.text ?? (c as TextMesh)?.text;
		if (text != null && text != shown.GetValueOrDefault (c, string.Empty)) {
			shown [c] = text;
			Console.WriteLine (c.name + ": " + text);
		}
	}
}
