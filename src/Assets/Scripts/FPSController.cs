using UnityEngine;
using UnityEngine.UI;

public class FPSController : MonoBehaviour
{
    [SerializeField]
    private bool show = false;
    public Text tvFPS;
    float[] lastFPS = new float[120];

    private void Start()
    {
        DestroyImmediate(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = lastFPS.Length - 1; i > 0; --i)
        {
            lastFPS[i] = lastFPS[i - 1];
        }
        lastFPS[0] = Time.deltaTime;

        tvFPS.text = "FPS: " + Mathf.RoundToInt(1 / lastFPS[0]) + "; Average: " + Mathf.RoundToInt(1 / getAverageFPS());
    }

    float getAverageFPS()
    {
        float total = 0;
        foreach(float lFPS in lastFPS)
        {
            total += lFPS;
        }
        return total / (lastFPS.Length);
    }
}
