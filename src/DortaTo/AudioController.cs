/*
 * Sets its AudioSource volume from the saved FX or Music level (default 1) multiplied by
 * volumeMixer.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
	public enum SoundType
	{
		FX,Music
	}

	private AudioSource source;

	public SoundType type;
	public float volumeMixer = 1.0f;
	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource> ();
		setSound ();
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame so a settings change, or a volumeMixer fade from another script,
		// shows up on the next frame.
		setSound ();
	}

	public void setSound()
	{
		if (type == SoundType.FX) {
			
			source.volume = OMOPlayerPrefs.GetFloat ("FXVolume", 1.0f) * volumeMixer;
		} else if (type == SoundType.Music) {
			source.volume = OMOPlayerPrefs.GetFloat ("MusicVolume", 1.0f) * volumeMixer;
		}
	}
}
