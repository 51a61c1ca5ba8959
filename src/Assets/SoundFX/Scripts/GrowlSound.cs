/*
 * Plays one randomly chosen growl clip through the attached AudioSource on Start.
 */
using UnityEngine;

public class GrowlSound : MonoBehaviour {

    public AudioClip[] growlsClips;

    private static int lastClip = -1;
	void Start ()
    {
        System.Random random = new System.Random();

        GetComponent<AudioSource>().clip = growlsClips[getNextInt(random)];
        GetComponent<AudioSource>().Play();
	}

    /// <summary>
    /// Draws again until the index differs from the last one whenever there is more than one clip;
    /// lastClip is static, so all GrowlSound objects share it.
    /// </summary>
    private int getNextInt(System.Random ran) {
        int numClip = ran.Next(growlsClips.Length);
        if (numClip == lastClip && growlsClips.Length > 1)
        {
            return getNextInt(ran);
        }
        else {
            lastClip = numClip;
            return numClip;
        }
       
    }
	
}
