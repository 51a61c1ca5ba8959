/*
 * Plays background music chosen by the loaded scene, and during bear encounters plays intro, loop
 * and end music, growls, and attack or retreat stingers; it also spawns one-shot effect prefabs.
 * One persistent instance owns a single audioSource. Every coroutine fades that source by writing
 * audioController.volumeMixer, so each trigger method stops or waits out whichever coroutine last
 * used the source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundController : MonoBehaviour
{

	public static SoundController instance;

	public Transform chopSoundPrefab;
	public Transform berrySoundPrefab;
	public Transform clickSoundPrefab;
	public Transform growlSoundPrefab;

	public Vector2 growlTimeInverval;

	public SoundClipGroup[] clipGroups;

	public AudioSource audioSource;

	private int playingForCamp = 0;

	public AudioController audioController;


	public SoundClip bearIntroClip;
	public SoundClip bearMiddleClip;
	public SoundClip bearEndClip;
	public SoundClip bearAttackClip;
	public SoundClip bearRetreatClip;

	// Use this for initialization
	void Start ()
	{
		// The first instance becomes the shared one and keeps its music running across scenes; any
		// later copy is destroyed at once so only one music loop plays.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this.gameObject);
			StartCoroutine ("playMusic");
		} else {
			DestroyImmediate (this.gameObject);
		}

	}

	public void makeChopSound (Vector3 location)
	{
		Instantiate (chopSoundPrefab, location, Quaternion.identity);
	}

	public void makeBerrySound (Vector3 location)
	{
		Instantiate (berrySoundPrefab, location, Quaternion.identity);
	}

	public void makeClickSound ()
	{
		Instantiate (clickSoundPrefab, transform.position, Quaternion.identity);
	}
	
	private Transform cam;
	/// <summary>
	/// Follows the main camera so that sounds spawned at this object's position, such as clicks,
	/// are placed at the camera; the first call only caches the camera.
	/// </summary>
	void LateUpdate ()
	{
	
		if (cam != null) {
			transform.position = cam.transform.position;
		} else {
			cam = Camera.main.transform;
		}

	}

	/// <summary>
	/// Waits for whatever is playing to end, then loops tracks from the current scene's clip group,
	/// pausing 20 seconds between tracks outside the main menu.
	/// </summary>
	IEnumerator playMusic ()
	{
	


		while (audioSource.isPlaying) {
			yield return null;
		}
		

		SoundClip currentClip = null;

		currentClip = clipGroups [getCurrentMap ()].getNextTrack ();
		audioSource.clip = currentClip.clip;
		audioController.volumeMixer = currentClip.volumeAdjust;
		playingForCamp = getCurrentMap ();
		audioSource.Play ();

		while (true) {
			while (audioSource.isPlaying) {
				yield return null;
			}
			if (currentClip != null) {
				if (getCurrentMap () > 0) {
					yield return new WaitForSeconds (20f);
				}
			}
			// This 4 second fade runs only if something restarted the source during that wait; it
			// ramps volumeMixer linearly from volumeAdjust to zero before the next track replaces
			// the clip.
			if (audioSource.isPlaying) {
				if (currentClip != null) {
					float startDrone = Time.time;
					while (Time.time - startDrone < 4f) {
						float t = (Time.time - startDrone) / 4f;
						audioController.volumeMixer = currentClip.volumeAdjust * (1f - t);
						yield return null;
					}
				}
			}

			currentClip = clipGroups [getCurrentMap ()].getNextTrack ();
			audioSource.clip = currentClip.clip;
			audioController.volumeMixer = currentClip.volumeAdjust;
			playingForCamp = getCurrentMap ();
			audioSource.Play ();

			yield return null;
		}
	}

	private int getCurrentMap ()
	{
		// Scene name to clip group index: MainMenu 0, Woodland 1, WoodlandLake 2, Alpine 3,
		// Mountain 4, any other scene 0. clipGroups needs an entry for each index reached.
		return Application.loadedLevelName.Equals ("MainMenu") ? 0 : Application.loadedLevelName.Equals ("Woodland") ? 1 : Application.loadedLevelName.Equals ("WoodlandLake") ? 2
			: Application.loadedLevelName.Equals ("Alpine") ? 3 : Application.loadedLevelName.Equals ("Mountain") ? 4 : 0;
	}

	/// <summary>
	/// Ramps volumeMixer linearly from its current value to zero over one second, then calls done;
	/// starting from 0.8, half a second in gives 0.4.
	/// </summary>
	IEnumerator fadeOut (System.Action<bool> done)
	{
		float startDrone = Time.time;
		float startVolume = audioController.volumeMixer;
		while (Time.time - startDrone < 1f) {
			float t = (Time.time - startDrone) / 1f;
			audioController.volumeMixer = startVolume * (1f - t);
			yield return null;
		}
		if (done != null) {
			done (true);
		}
	}

	/// <summary>
	/// The same one second ramp to silence, with no callback; it is started by name so the stingers
	/// can cancel it.
	/// </summary>
	IEnumerator fadeOutEmpty ()
	{
		float startDrone = Time.time;
		float startVolume = audioController.volumeMixer;
		while (Time.time - startDrone < 1f) {
			float t = (Time.time - startDrone) / 1f;
			audioController.volumeMixer = startVolume * (1f - t);
			yield return null;
		}
	}

	/// <summary>
	/// Music is stopped first so it cannot swap the clip mid-fade; bear music starts only when the
	/// fade's callback runs.
	/// </summary>
	public void triggerBearInRange ()
	{
		Debug.Log ("Trigger Bear Music!");
		StopCoroutine ("playMusic");
		StartCoroutine (fadeOut (StartBearMusic));
	}

	private void StartBearMusic (bool b)
	{
		Debug.Log ("Start Bear Music!");
		StartCoroutine ("loopBearMusic");
	}

	bool playingBearLoop = false;

	IEnumerator loopBearMusic ()
	{
		playingBearLoop = true;
		audioSource.clip = bearIntroClip.clip;
		audioController.volumeMixer = bearIntroClip.volumeAdjust;
		audioSource.Play ();
		while (playingBearLoop) {
			// Leaves the wait when less than one frame of the clip remains, so the next clip
			// starts about a frame early instead of after a gap.
			while (audioSource.isPlaying &&
				audioSource.clip.length > (audioSource.time + Time.deltaTime)) {
				yield return null;
			}
			audioSource.clip = bearMiddleClip.clip;
			audioController.volumeMixer = bearMiddleClip.volumeAdjust;
			audioSource.Play ();
			yield return null;
		}
		while (audioSource.isPlaying &&
			audioSource.clip.length > (audioSource.time + Time.deltaTime)) {
			yield return null;
		}

		audioSource.clip = bearEndClip.clip;
		audioController.volumeMixer = bearEndClip.volumeAdjust;
		audioSource.Play ();
	}

	public void bearIsNoLongerActive ()
	{
		playingBearLoop = false;
		StartCoroutine ("playMusic");
	}

	/// <summary>
	/// Cuts the bear loop, fades whatever is playing to silence and starts the growl cycle.
	/// </summary>
	public void triggerBearGrowling ()
	{
		playingBearLoop = false;
		StopCoroutine ("loopBearMusic");
		StartCoroutine ("fadeOutEmpty");
		StartCoroutine ("bearGrowls");

	}

	private void StopBearMusic (bool b)
	{

	}

	public void triggerBearAttack ()
	{
		attacking = true;
		StartCoroutine ("playBearAttack");
	}
	bool attacking = false;

	/// <summary>
	/// Cancels a pending fade so it cannot pull the stinger's volume down; attacking stays true
	/// until the stinger finishes, then normal music resumes.
	/// </summary>
	IEnumerator playBearAttack ()
	{
		StopCoroutine ("fadeOutEmpty");
		audioSource.clip = bearAttackClip.clip;
		audioController.volumeMixer = bearAttackClip.volumeAdjust;
		audioSource.Play ();

		while (audioSource.isPlaying) {
			yield return null;
		}
		attacking = false;
		StartCoroutine ("playMusic");
	}

	public bool isPlayBearAttack ()
	{
		return attacking;
	}
	bool retreating = false;
	public void triggerBearRetreat ()
	{
		// retreating is set inside the coroutine, so repeated calls made while the retreat stinger
		// plays are ignored.
		if (!retreating) {
			StartCoroutine ("playBearRetreat");
		}

	}

	IEnumerator playBearRetreat ()
	{
		retreating = true;
		StopCoroutine ("fadeOutEmpty");
		stopBearGrowls ();

		audioSource.clip = bearRetreatClip.clip;
		audioController.volumeMixer = bearRetreatClip.volumeAdjust;
		audioSource.Play ();

		while (audioSource.isPlaying) {
			yield return null;
		}
		retreating = false;
		StartCoroutine ("playMusic");
	}
	bool growlSound = false;

	public bool getIsGrowlingSound ()
	{
		return growlSound;
	}
	bool stopGrowling = false;

	public void stopBearGrowls ()
	{
		stopGrowling = true;
	}

	IEnumerator bearGrowls ()
	{
		growlSound = false;
		stopGrowling = false;

		Transform growlObj = Instantiate (growlSoundPrefab, transform.position, Quaternion.identity) as Transform;
		while (!stopGrowling) {
			// A growl counts as sounding while its spawned object still exists. Once that object
			// is gone, the next growl comes after a random delay between growlTimeInverval x and y
			// seconds.
			growlSound = growlObj != null;
			if (!growlSound) {
				float nextGrowl = Random.Range (growlTimeInverval.x, growlTimeInverval.y);
				yield return new WaitForSeconds (nextGrowl);
				growlObj = Instantiate (growlSoundPrefab, transform.position, Quaternion.identity) as Transform;
			}

			yield return null;
		}
		// Silence is reported only after the last growl object disappears.
		while (growlObj != null) {
			yield return null;
		}
		growlSound = false;
	}

	/// <summary>
	/// Stops every music coroutine and clears the stinger flags and the source, so the restarted
	/// playMusic picks a new track immediately.
	/// </summary>
	public void forceStopBearMusic ()
	{
		StopCoroutine ("bearGrowls");
		StopCoroutine ("playBearRetreat");
		StopCoroutine ("playBearAttack");
		StopCoroutine ("bearGrowls");
		StopCoroutine ("loopBearMusic");
		StopCoroutine ("playMusic");
		retreating = false;
		attacking = false;
		audioSource.Stop ();
		StartCoroutine ("playMusic");
	}

}
