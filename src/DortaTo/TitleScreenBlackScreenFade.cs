/*
 * Darkens a full-screen black image, runs a callback once it is dark, then optionally lightens it
 * again. The static methods route through the most recently awakened instance.
 */
using UnityEngine;
using System.Collections;
using System;

public class TitleScreenBlackScreenFade : MonoBehaviour {

	public UnityEngine.UI.Image ivFade;
	private static TitleScreenBlackScreenFade instance;


	public float baseInTime;
	public float baseOutTime;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		ivFade.enabled = false;
	}


	/// <summary>
	/// Passing -1 as inTime skips fading back in, so the screen stays black and currentlyFading
	/// stays true, and later fade requests are ignored.
	/// </summary>
	public static void fadeOut (Action<bool> after)
	{
		fadeInOut (after, -1f, instance.baseOutTime);
	}

	public static void fadeInOut (Action<bool> after)
	{
		fadeInOut (after, instance.baseInTime, instance.baseOutTime);
	}

	public static void fadeInOut (Action<bool> after, float inTime, float outTime)
	{
		instance.fade (after, inTime, outTime);
	}

	private bool currentlyFading = false;
	public void fade (Action<bool> after, float inTime, float outTime)
	{
		// Requests made while a fade is running are dropped, callback included.
		if (!currentlyFading) {
			StartCoroutine (fading (after, inTime, outTime));
		}
	}

	IEnumerator fading (Action<bool> after, float inTime, float outTime)
	{


		currentlyFading = true;
		ivFade.enabled = true;

		float startTime = Time.time;
		// Alpha rises linearly; with an outTime of 0.5, a quarter second in gives alpha 0.5.
		while (Time.time - startTime < outTime) {
			float t = (Time.time - startTime) / outTime;
			ivFade.color = new Color (0f, 0f, 0f, t);
			yield return null;
		}

		// The callback runs after the darkening phase, before any fade back in.
		after (true);

		if (inTime != -1) {
			startTime = Time.time;
			while (Time.time - startTime < inTime) {
				float t = (Time.time - startTime) / inTime;
				ivFade.color = new Color (0f, 0f, 0f, 1f - t);
				yield return null;
			}

			currentlyFading = false;
			ivFade.enabled = false;
		}
	}
}
