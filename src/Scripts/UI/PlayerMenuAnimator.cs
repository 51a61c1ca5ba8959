/*
 * While animate is set, advances the image one sprite each time more than frameRate seconds pass,
 * wrapping to the first sprite. Otherwise it shows sprite 0.
 */
using UnityEngine;

public class PlayerMenuAnimator : MonoBehaviour {

    public UnityEngine.UI.Image ivPlayer;
    public Sprite[] sprites;
    public bool animate;
    private float lastChange;
    public float frameRate = .1f;
    /// <summary>
    /// sID keeps its value while animation is off, so resuming continues from where it stopped.
    /// </summary>
    private int sID;

	void Update () {
        if (animate)
        {
            if (Time.time - lastChange > frameRate)
            {
                lastChange = Time.time;
                ivPlayer.sprite = sprites[sID];
                sID++;
                if (sID >= sprites.Length)
                {
                    sID = 0;
                }
            }
        }else
        {
            ivPlayer.sprite = sprites[0];
        }
	}
}
