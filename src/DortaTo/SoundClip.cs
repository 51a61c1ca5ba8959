/*
 * Serializable pairing of an audio clip with a per-clip volume multiplier, defaulting to one.
 */
using UnityEngine;

[System.Serializable]
public class SoundClip {
	public AudioClip clip;
	public float volumeAdjust = 1f;
}
