// What the host builds scenes with: objects made in code as Unity's scene files would hold them, blank
// placeholder sprites and sounds, and inspector values set before the scene's Awake calls, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Static state shared by every scene. Begin and End bracket the building of each scene.
/// </summary>
public static class Kit
{
	static List<GameObject> roots = new List<GameObject> ();
	static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite> ();

	// Objects made from here on are held inactive until End(), so that every inspector value is set
	// before Awake runs, as when Unity loads a scene.
	public static void Begin ()
	{
		roots.Clear ();
	}

	public static void End ()
	{
		// Copied and cleared first, so objects made while these are activated do not change the
		// list being walked.
		List<GameObject> made = new List<GameObject> (roots);
		roots.Clear ();
		foreach (GameObject go in made) {
			// Roots marked by Hidden stay inactive, and destroyed ones are skipped.
			if (go != null && !inactive.Contains (go)) {
				go.SetActive (true);
			}
		}
		// Cleared so marks do not carry over into the next scene.
		inactive.Clear ();
	}

	static HashSet<GameObject> inactive = new HashSet<GameObject> ();

	public static GameObject Obj (string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject (name);
		// A child takes a local position and is held back by its root; only roots are deactivated
		// and tracked.
		if (parent != null) {
			go.transform.SetParent (parent);
			go.transform.localPosition = new Vector3 (x, y, 0);
		} else {
			go.SetActive (false);
			roots.Add (go);
			go.transform.position = new Vector3 (x, y, 0);
		}
		return go;
	}

	public static T Obj<T> (string name, Transform parent = null, float x = 0, float y = 0) where T : Component
	{
		return Obj (name, parent, x, y).AddComponent<T> ();
	}

	// An object that starts hidden in the scene (its SetActive(false) as saved in the scene).
	public static GameObject Hidden (GameObject go)
	{
		// A root is already inactive until End, so it is only marked to stay that way. A child is
		// switched off directly.
		if (go.transform.parent == null) {
			inactive.Add (go);
		} else {
			go.SetActive (false);
		}
		return go;
	}

	// A prefab: kept under an inactive holder, so it never runs itself; Instantiate makes live copies.
	public static GameObject Prefab (string name, Transform holder)
	{
		// The prefab itself stays active; the inactive holder is what keeps it from running.
		GameObject go = new GameObject (name);
		go.transform.SetParent (holder);
		return go;
	}

	public static Transform Holder (string name, Transform parent = null)
	{
		GameObject go = new GameObject (name);
		go.SetActive (false);
		if (parent != null) {
			go.transform.SetParent (parent);
		}
		return go.transform;
	}

	public static Sprite Sprite (string name)
	{
		Sprite s;
		// One sprite per name, reused by later scenes; the cache is never cleared.
		if (!sprites.TryGetValue (name, out s)) {
			s = new Sprite (name);
			sprites [name] = s;
		}
		return s;
	}

	public static Sprite[] Sprites (string name, int count)
	{
		Sprite[] s = new Sprite[count];
		for (int i = 0; i < count; i++) {
			// Numbered from zero: ("walk", 3) gives walk0, walk1 and walk2.
			s [i] = Sprite (name + i);
		}
		return s;
	}

	public static SpriteRenderer Renderer (GameObject go, string sprite, string layer = "Objects")
	{
		SpriteRenderer sr = go.AddComponent<SpriteRenderer> ();
		sr.sprite = sprite == null ? null : Sprite (sprite);
		sr.sortingLayerName = layer;
		return sr;
	}

	public static AudioClip Clip (string name, float length)
	{
		return new AudioClip (name, length);
	}

	// UI: a screen-space canvas; UI positions are screen pixels.
	public static Canvas Canvas (string name, Transform parent = null)
	{
		return Obj<Canvas> (name, parent);
	}

	public static Image Image (string name, Transform parent, float x, float y, string sprite = null)
	{
		Image im = Obj<Image> (name, parent, x, y);
		im.sprite = sprite == null ? null : Sprite (sprite);
		return im;
	}

	public static Text Text (string name, Transform parent, float x, float y, string text = "")
	{
		Text t = Obj<Text> (name, parent, x, y);
		t.text = text;
		return t;
	}

	public static Button Button (string name, Transform parent, float x, float y, UnityAction onClick)
	{
		GameObject go = Obj (name, parent, x, y);
		// The button's image uses a sprite named after the button.
		go.AddComponent<Image> ().sprite = Sprite (name);
		Button b = go.AddComponent<Button> ();
		if (onClick != null) {
			b.onClick.AddListener (onClick);
		}
		return b;
	}

	public static Slider Slider (string name, Transform parent, float x, float y, UnityAction<float> onChanged)
	{
		GameObject go = Obj (name, parent, x, y);
		go.AddComponent<Image> ().sprite = Sprite (name);
		Slider s = go.AddComponent<Slider> ();
		s.onValueChanged.AddListener (onChanged);
		return s;
	}

	public static AnimationCurve Curve (params float[] timeValue)
	{
		// Values are read in time/value pairs: (0, 0, 1, 2) gives keys (0, 0) and (1, 2). An odd
		// last value is ignored.
		Keyframe[] keys = new Keyframe[timeValue.Length / 2];
		for (int i = 0; i < keys.Length; i++) {
			keys [i] = new Keyframe (timeValue [i * 2], timeValue [i * 2 + 1]);
		}
		return new AnimationCurve (keys);
	}

	// An inspector value kept in a private [SerializeField] field.
	public static void Set (object target, string field, object value)
	{
		// GetField returns null for an unknown name, so a misspelt field throws here.
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue (target, value);
	}
}
