/*
 * Shows the current frame rate and a rolling average in a Text, using the last 120 frame times.
 * Start removes its whole GameObject at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSController : MonoBehaviour
{
    [SerializeField]
    private bool show = false;
    public Text tvFPS;
    float[] lastFrameTimes = new float[120];

    private void Start()
    {
        DestroyImmediate(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Shifts every entry one place back, dropping the oldest, so index 0 always holds this
        // frame.
        for (int i = lastFrameTimes.Length - 1; i > 0; --i)
        {
            lastFrameTimes[i] = lastFrameTimes[i - 1];
        }
        lastFrameTimes[0] = Time.deltaTime;

        tvFPS.text = "FPS: " + Mathf.RoundToInt(1 / lastFrameTimes[0]) + "; Average: " + Mathf.RoundToInt(1 / getAverageFrameTime());
    }

    float getAverageFrameTime()
    {
        float total = 0;
        foreach(float frameTime in lastFrameTimes)
        {
            total += frameTime;
        }
        // Unfilled entries start at zero, so early averages read high. Example: 60 frames of 0.02s
        // give 1.2/120 = 0.01, shown as 100 FPS.
        return total / (lastFrameTimes.Length);
    }
}
