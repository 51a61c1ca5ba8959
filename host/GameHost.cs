// The start of the game: plays Unity's part for the game's scripts. It loads the title scene, runs the
// frames at a fixed step, builds each scene the scripts load by name (Scenes.Build) and feeds input from a script.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for one run; the constructor clears the shared Engine state, so one host at a
/// time drives the game.
/// </summary>
public class GameHost
{
	/// <summary>
	/// Script times are turned into frames of this length: "wait 0.5" runs 15 frames and "wait 1"
	/// runs 30.
	/// </summary>
	public const float FrameStep = 1f / 30f;
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	List<Touch> touches = new List<Touch> ();

	public GameHost (string dataPath = null, int seed = 1)
	{
		// Reset comes first because everything set after it is written into Engine.
		Engine.Reset ();
		if (dataPath != null) {
			Application.persistentDataPath = dataPath;
		}
		// A fixed seed makes a script replay the same run every time.
		UnityEngine.Random.InitState (seed);
		Engine.sceneBuilder = Scenes.Build;
		// the project's Script Execution Order: the spawner restores a save before the day starts, so that
		// DayController's arrival screen shows the journey quote the spawner's load asks for
		Engine.executionOrder [typeof(ObjectSpawner)] = -1;
		// InputController first: the others read what it made of this frame's input (and with no pad connected
		// it falls back to keyboard and mouse before any of them asks the pad)
		Engine.executionOrder [typeof(InputController)] = -2;
	}

	public bool quit { get { return Engine.quitRequested; } }

	// Unity loads the first scene of the build: the title scene.
	public void Start (string scene = "MainMenu")
	{
		Application.LoadLevelAsync (scene);
		// One step, so the requested load is given a frame before the script's first command.
		Frame ();
	}

	public void Frame ()
	{
		Engine.Step (FrameStep);
		// a touch lasts: Began for one frame, then Stationary until lifted; Ended for one frame, then gone
		for (int i = touches.Count - 1; i >= 0; i--) {
			Touch t = touches [i];
			if (t.phase == TouchPhase.Ended) {
				touches.RemoveAt (i);
			} else if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved) {
				t.phase = TouchPhase.Stationary;
				touches [i] = t;
			}
		}
		// Input gets an array copy, so later list edits reach it only through SetTouches.
		Input.SetTouches (touches.ToArray ());
	}

	public void Wait (float seconds)
	{
		// Never fewer than one frame: "wait 0.01" rounds to 0 and still runs 1.
		int frames = Mathf.Max (1, Mathf.RoundToInt (seconds / FrameStep));
		// Stops early once the game has quit.
		for (int i = 0; i < frames && !quit; i++) {
			Frame ();
		}
	}

	// Runs every command of a script; returns false once the game has quit.
	public bool Run (TextReader script)
	{
		string line;
		while (!quit && (line = script.ReadLine ()) != null) {
			Command (line);
		}
		return !quit;
	}

	public void Command (string line)
	{
		// '#' starts a comment that runs to the end of the line.
		int hash = line.IndexOf ('#');
		if (hash >= 0) {
			line = line.Substring (0, hash);
		}
		// A null separator array splits on any whitespace, and repeated spaces leave no empty
		// words.
		string[] words = line.Trim ().Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		switch (words [0].ToLowerInvariant ()) {
		case "wait":
			// A missing argument makes words[1] throw, which stops the script.
			Wait (ParseFloat (words [1]));
			break;
		case "frames":
			for (int i = int.Parse (words [1]); i > 0 && !quit; i--) {
				Frame ();
			}
			break;
		case "press":
			// The key is down for exactly one frame and up on the next.
			Input.SetKey (Key (words [1]), true);
			Frame ();
			Input.SetKey (Key (words [1]), false);
			Frame ();
			break;
		case "hold":
			Input.SetKey (Key (words [1]), true);
			Frame ();
			break;
		case "release":
			Input.SetKey (Key (words [1]), false);
			Frame ();
			break;
		case "mouse":
			Input.SetMousePosition (Point (words, 1));
			Frame ();
			break;
		case "mousedown":
		case "mouseup":
			// With no point given, the mouse stays where it was.
			if (words.Length > 1) {
				Input.SetMousePosition (Point (words, 1));
			}
			Input.SetMouseButton (0, words [0].ToLowerInvariant () == "mousedown");
			Frame ();
			break;
		case "click":
		case "rightclick":
			int button = words [0].ToLowerInvariant () == "click" ? 0 : 1;
			Input.SetMousePosition (Point (words, 1));
			Input.SetMouseButton (button, true);
			Frame ();
			Input.SetMouseButton (button, false);
			Frame ();
			break;
		case "tap":
			Touch (TouchPhase.Began, Point (words, 1));
			Frame ();
			Touch (TouchPhase.Ended, Point (words, 1));
			Frame ();
			break;
		case "touch":
			Touch (TouchPhase.Began, Point (words, 1));
			Frame ();
			break;
		case "touchmove":
			Touch (TouchPhase.Moved, Point (words, 1));
			Frame ();
			break;
		case "untouch":
			// Lifts at the first touch's position, or at the origin when no touch is down.
			Touch (TouchPhase.Ended, touches.Count > 0 ? (Vector3)touches [0].position : Vector3.zero);
			Frame ();
			break;
		case "axis":
			Input.SetAxis (words [1], ParseFloat (words [2]));
			Frame ();
			break;
		case "button":
			// Any value other than "0" counts as pressed.
			Input.SetButton (words [1], words [2] != "0");
			Frame ();
			break;
		case "joystick":
			// No frame runs here; the names apply from the next step.
			Input.SetJoystickNames (words.Skip (1).ToArray ());
			break;
		case "ui":
			// Clicks through the Button itself, whatever the mouse position; it throws if the
			// object has no Button.
			Find (words [1]).GetComponent<Button> ().OnPointerClick (null);
			Frame ();
			break;
		case "slider":
			Find (words [1]).GetComponent<Slider> ().value = ParseFloat (words [2]);
			Frame ();
			break;
		case "screen":
			Console.Out.Write (Picture ());
			break;
		case "invalidversion":
			// what the Steam client (not here) would report: the game's SteamDetails takes it to the error screen
			UnityEngine.Object.FindObjectOfType<SteamDetails> ().setInvalidVersion (string.Join (" ", words.Skip (1)));
			Frame ();
			break;
		case "quit":
			Application.Quit ();
			break;
		default:
			// Unknown commands throw, so a mistyped script stops instead of running on.
			throw new ArgumentException ("unknown command: " + line);
		}
	}

	void Touch (TouchPhase phase, Vector3 p)
	{
		// Only one touch at a time: a new touch replaces any earlier one.
		touches.Clear ();
		Touch t = new Touch ();
		t.phase = phase;
		t.position = p;
		touches.Add (t);
		Input.SetTouches (touches.ToArray ());
	}

	static float ParseFloat (string s)
	{
		// Invariant culture, so "0.5" parses the same on every locale.
		return float.Parse (s, Inv);
	}

	static KeyCode Key (string s)
	{
		// A single digit names the top-row key: "1" becomes Alpha1. Parsing ignores case, so
		// "space" also works.
		if (s.Length == 1 && char.IsDigit (s [0])) {
			s = "Alpha" + s;
		}
		return (KeyCode)Enum.Parse (typeof(KeyCode), s, true);
	}

	// The first active object of that name, the UI's or the world's.
	public static GameObject Find (string name)
	{
		// Follows Engine.allObjects order; destroyed (null) entries are skipped.
		GameObject go = Engine.allObjects.FirstOrDefault (o => o != null && o.name == name && o.activeInHierarchy);
		if (go == null) {
			throw new ArgumentException ("no active object named " + name);
		}
		return go;
	}

	// A screen point: "x y" in pixels, or the name of an object (a UI object's point is its position on the
	// screen, a world object's is where the main camera shows it).
	public static Vector3 Point (string[] words, int i)
	{
		// Two numbers are taken as coordinates; a lone word, numeric or not, is looked up as a
		// name.
		if (words.Length > i + 1 && float.TryParse (words [i], NumberStyles.Float, Inv, out float x)) {
			return new Vector3 (x, ParseFloat (words [i + 1]), 0);
		}
		return ScreenPoint (Find (words [i]));
	}

	public static Vector3 ScreenPoint (GameObject go)
	{
		if (go.GetComponentInParent<Canvas> () != null) {
			return go.transform.position;
		}
		Vector3 p = Camera.main.WorldToScreenPoint (go.transform.position);
		// Depth from the camera is dropped so every point lies on the screen plane.
		p.z = 0;
		return p;
	}

	// Whether the main camera shows a world object.
	static bool InView (GameObject go)
	{
		if (Camera.main == null) {
			// With no main camera, every object counts as in view.
			return true;
		}
		Vector3 p = Camera.main.WorldToScreenPoint (go.transform.position);
		// A 64-pixel margin: an object centred up to 64 px past an edge still counts.
		return p.x > -64 && p.y > -64 && p.x < Screen.width + 64 && p.y < Screen.height + 64;
	}

	// A text picture of what shows: each active object with an enabled renderer or UI graphic (not wholly
	// transparent), or a sound playing.
	public static string Picture ()
	{
		StringBuilder sb = new StringBuilder ();
		sb.AppendLine ("--- screen: " + Application.loadedLevelName + " t=" + Time.time.ToString ("0.00", Inv));
		// Walks a copy of the object list.
		foreach (GameObject go in Engine.allObjects.ToList ()) {
			if (go == null || !go.activeInHierarchy) {
				continue;
			}
			string sprite = null, text = null;
			bool shows = false;
			Renderer r = go.GetComponent<Renderer> ();
			if (r != null && r.enabled && InView (go)) {
				shows = true;
				SpriteRenderer sr = r as SpriteRenderer;
				if (sr != null && sr.sprite != null) {
					sprite = sr.sprite.name;
				}
			}
			TextMesh tm = go.GetComponent<TextMesh> ();
			// A TextMesh counts unless a renderer on the same object is disabled.
			if (tm != null && InView (go) && (r == null || r.enabled)) {
				shows = true;
				text = tm.text;
			}
			Graphic g = go.GetComponent<Graphic> ();
			if (g != null && g.enabled && g.color.a > 0) {
				Canvas c = go.GetComponentInParent<Canvas> ();
				if (c == null || c.enabled) {
					shows = true;
					Image im = g as Image;
					if (im != null && im.sprite != null) {
						// An unnamed sprite with a texture is shown by its size, such as "(picture
						// 64x32)".
						sprite = im.sprite.name != "" || im.sprite.texture == null ? im.sprite.name : "(picture " + im.sprite.texture.width + "x" + im.sprite.texture.height + ")";
					}
					Text tx = g as Text;
					if (tx != null) {
						text = tx.text;
					}
				}
			}
			// the sound it plays (muted ones are not heard)
			AudioSource a = go.GetComponent<AudioSource> ();
			// Volume is written as "0.##": 0.5 gives "0.5" and 1 gives "1".
			string sound = a != null && a.isPlaying && !a.mute && a.clip != null ? a.clip.name + " vol " + a.volume.ToString ("0.##", Inv) : null;
			shows |= sound != null;
			if (!shows) {
				continue;
			}
			Vector3 p = go.transform.position;
			sb.Append ("  ").Append (go.name).Append (" @ (").Append (p.x.ToString ("0.##", Inv)).Append (", ").Append (p.y.ToString ("0.##", Inv)).Append (")");
			if (sprite != null) {
				sb.Append (" sprite=").Append (sprite);
			}
			if (!string.IsNullOrEmpty (text)) {
				// Newlines are escaped so each object stays on one line.
				sb.Append (" text=\"").Append (text.Replace ("\n", "\\n")).Append ("\"");
			}
			if (sound != null) {
				sb.Append (" sound=").Append (sound);
			}
			sb.AppendLine ();
		}
		return sb.ToString ();
	}
}
