/*
 * Plays a one-shot ripple: over rippleTime seconds the sprite fades from its starting colour to
 * alpha 0 while its uniform scale grows from scaleDown to scaleUp, then the object destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class RippleController : MonoBehaviour
{
    #region Variables

    //! Public
    public SpriteRenderer renderer;
    public float rippleTime = 1.5f;
    public float scaleDown = 0.2f;
    public float scaleUp = 1.0f;

    //! Private
    private Color startColor;

    #endregion
    #region Integral

    #region Standard

    // Initialization
    private void Start()
    {
        if (DayController.instance.season == SeasonObject.Season.Winter)
            Destroy(gameObject);

        // The starting colour is captured once so every frame interpolates from the same values.
        startColor = renderer.color;
        StartCoroutine(fadeSizeRipples());
    }

    #endregion
    #region Ripple

    private IEnumerator fadeSizeRipples()
    {
        renderer.enabled = true;
        renderer.color = startColor;

        float startTime = Time.time;
        while (Time.time < startTime + rippleTime)
        {
            // With rippleTime 1.5, a frame 0.75 seconds in gives percent 0.5, so alpha is half the
            // start and scale is 0.6 with the default sizes.
            float percent = (Time.time - startTime) / rippleTime;
            renderer.color = Color.Lerp(startColor, new Color(startColor.r, startColor.g, startColor.b, 0.0f), percent);
            transform.localScale = Vector3.Lerp(new Vector3(scaleDown, scaleDown, scaleDown), new Vector3(scaleUp, scaleUp, scaleUp), percent);
            yield return null;
        }

        // The last frame can end short of percent 1, so removal happens here instead of at a full
        // fade.
        Destroy(gameObject);
    }

    #endregion
    #endregion
}
