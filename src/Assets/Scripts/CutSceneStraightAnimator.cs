/*
 * Moves this object in a straight line from start to end over 10 seconds of the spawner's clock,
 * counted from the startAnimating call.
 */
using UnityEngine;

public class CutSceneStraightAnimator : MonoBehaviour
{
    bool animating = false;
    float startTime;
    public Vector3 start;
    public Vector3 end;

    // Update is called once per frame
    void Update()
    {
        if (animating)
        {
            // Vector3.Lerp clamps perc to 0..1, so after 10 seconds the object rests at end; at 5
            // seconds it sits halfway.
            float perc = (CutSceneSpawner.instance.getTime() - startTime) / 10f;
            this.transform.localPosition = Vector3.Lerp(start,end,perc);
        }
    }

    public void startAnimating()
    {
        animating = true;
        startTime = CutSceneSpawner.instance.getTime();
    }
}
