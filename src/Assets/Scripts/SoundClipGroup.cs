/*
 * Returns clips in a cycle; track is incremented before use, so three clips give 1, 2, 0, 1.
 */
using UnityEngine;

[System.Serializable]
public class SoundClipGroup {

    public SoundClip[] clips;
    
    private int track;
    public SoundClip getNextTrack()
    {
        track++;
        if (clips.Length == track)
        {
            track = 0;
        }
        return clips[track];
    }
}
