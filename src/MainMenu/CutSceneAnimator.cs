/*
 * Loops a sprite sequence on several SpriteRenderers at once, advancing one frame each time
 * frameRate seconds pass. The female sprite set is used when the stored PlayerSelectedGender
 * preference is 1.
 */
using UnityEngine;

public class CutSceneAnimator : MonoBehaviour {

    public SpriteRenderer[] srs;
    private int sID;

    public Sprite[] sprites, femaleSprites;

    public float frameRate = 0.1f;

    private float lastChange;

    

	// Update is called once per frame
	void Update () {

        if (CutSceneSpawner.instance.getTime() - this.lastChange > this.frameRate)
        {
            this.lastChange = Time.time;
            foreach (SpriteRenderer sr in this.srs)
            {
                // All renderers show the same frame.
                sr.sprite = this.getSprites()[this.sID];
            }

            this.sID++;
            if (this.sID >= this.getSprites().Length)
            {
                // Wraps back to the first sprite after the last, so the sequence loops.
                this.sID = 0;
            }
        }
	}

    Sprite[] getSprites()
    {
        // The preference is read on every call, so each frame uses whichever set is currently
        // selected.
        if (OMOPlayerPrefs.GetInt("PlayerSelectedGender", 0) == 1)
        {
            return femaleSprites;
        }
        else
        {
            return sprites;
        }
    }
}
