// Test helper: a fresh game, as a new process would start it (its own save folder, the game's statics as
// the runtime first gives them), run through the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class Play
{
	/// <summary>
	/// Each static's value as first given, taken once per process.
	/// </summary>
	static Dictionary<FieldInfo, object> firstValues;

	public static string NewFolder ()
	{
		string dir = Path.Combine (Path.GetTempPath (), "omo-test-" + Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (dir);
		return dir;
	}

	// What the game printed since the host was made: each Debug.Log line, and "ERROR: …" for an exception.
	public static StringWriter Log = new StringWriter ();

	public static GameHost Host (bool start = true, string dir = null)
	{
		Engine.Reset (); // the last test's objects go first, with the statics their OnDestroy reads
		ResetStatics ();
		IAP.reset ();
		Log = new StringWriter ();
		// The game's console output is caught in Log for NoErrors.
		Console.SetOut (Log);
		dir = dir ?? NewFolder ();
		GameHost host = new GameHost (dir);
		// Unstarted, a test can set prefs and pads first, as Title does.
		if (start) {
			host.Start ();
		}
		return host;
	}

	static void ResetStatics ()
	{
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		if (firstValues == null) {
			firstValues = new Dictionary<FieldInfo, object> ();
			foreach (Type t in typeof(DayController).Assembly.GetTypes ()) {
				if (t.IsGenericTypeDefinition) {
					continue;
				}
				// The static initializers run first, so the values recorded are the runtime's
				// first ones.
				RuntimeHelpers.RunClassConstructor (t.TypeHandle);
				foreach (FieldInfo f in t.GetFields (all)) {
					// Only values and strings can be restored as they are; readonly and const
					// fields can't be set.
					if (!f.IsLiteral && !f.IsInitOnly && (f.FieldType.IsValueType || f.FieldType == typeof(string))) {
						firstValues [f] = f.GetValue (null);
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> kv in firstValues) {
			kv.Key.SetValue (null, kv.Value);
		}
		foreach (Type t in typeof(DayController).Assembly.GetTypes ()) {
			if (t.IsGenericTypeDefinition) {
				continue;
			}
			foreach (FieldInfo f in t.GetFields (all)) {
				if (f.IsLiteral || f.IsInitOnly) {
					continue;
				}
				object v = f.GetValue (null);
				// Lists are emptied in place. Arrays are skipped, since an array's IList.Clear
				// throws.
				if (v is IList list && !(v is Array)) {
					list.Clear ();
				} else if (typeof(UnityEngine.Object).IsAssignableFrom (f.FieldType)) {
					// These objects died with Engine.Reset.
					f.SetValue (null, null);
				}
			}
		}
	}

	public static void Run (this GameHost host, params string[] commands)
	{
		foreach (string c in commands) {
			host.Command (c);
		}
	}

	// The game logged no exception; else the failure shows the first one.
	public static void NoErrors ()
	{
		string text = Log.ToString ();
		int at = text.IndexOf ("ERROR");
		// Shows up to 1500 characters from the first ERROR.
		Xunit.Assert.True (at < 0, at < 0 ? "" : text.Substring (at, Math.Min (1500, text.Length - at)));
	}

	public static GameObject Find (string name)
	{
		return GameHost.Find (name);
	}
}

public static class Camp
{
	// Runs frames until the condition holds; fails after the given game seconds.
	public static void Until (this GameHost host, Func<bool> condition, float seconds = 30)
	{
		// The condition is checked before each frame, for at most seconds / FrameStep frames.
		for (int i = 0; i < seconds / GameHost.FrameStep && !condition (); i++) {
			host.Frame ();
		}
		Xunit.Assert.True (condition (), "condition not met in " + seconds + " s");
	}

	// The arrival screen waits for its continue: the camp is loaded and the spawner has filled it.
	public static bool ArrivalShown ()
	{
		return DayController.instance != null && ObjectSpawner.instance != null && !ObjectSpawner.instance.loading
			&& GameObject.Find ("ContinueButton") != null;
	}

	// The title, then a new game through the character select and the intro, to the survivor in control in
	// Woodland. The title is left by its "Press Enter" object, so the input stays the stored type
	// (keyboard and mouse on a new install).
	public static GameHost NewGame (GameHost host = null, string gender = "Male")
	{
		host = host ?? Play.Host ();
		host.Until (() => GameObject.Find ("PressEnter") != null, 20);
		host.Run ("ui PressEnter");
		host.Until (() => GameObject.Find ("NewGameButton") != null, 5);
		host.Run ("ui NewGameButton", "ui " + gender + "Button");
		if (gender != "Male") {
			host.Run ("ui " + gender + "Button");
		}
		host.Until (ArrivalShown, 40);
		host.Run ("ui ContinueButton");
		host.Until (() => !DayController.instance.night, 5);
		return host;
	}

	// The title, left by `start`; the input type stored by a previous run and the pads connected are given before
	// it starts. `dir` is the save folder a previous run left, else a new one.
	public static GameHost Title (string start, int storedInput = 0, string pads = "", string dir = null)
	{
		GameHost host = Play.Host (false, dir);
		// Set before Start, so the game reads it when it starts.
		OMOPlayerPrefs.SetInt ("InputType", storedInput);
		host.Run ("joystick " + pads);
		host.Start ();
		host.Run ("wait 14", start);
		return host;
	}

	// The title left by `start`, a new game through the intro to the survivor in control (see Title).
	public static GameHost NewGame (string start, int storedInput = 0, string pads = "")
	{
		GameHost host = Title (start, storedInput, pads);
		host.Run ("wait 1", "ui NewGameButton", "ui MaleButton");
		host.Until (ArrivalShown, 40);
		host.Run ("ui ContinueButton");
		host.Until (() => !DayController.instance.night, 5);
		return host;
	}
}
