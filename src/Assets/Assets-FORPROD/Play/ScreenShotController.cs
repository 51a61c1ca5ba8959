/*
 * Renders this object's camera once into an offscreen texture and returns the pixels as a width by
 * height RGB texture. Background and orthographic settings are copied from copyCam first, and the
 * camera is switched on only for the render and off again afterwards.
 */
using UnityEngine;

public class ScreenShotController : MonoBehaviour
{
    #region Variables

    //! Public
    public int width;
    public int height;
    public Camera copyCam;

    #endregion
    #region Screenshot

    public Texture2D takeScreenShot()
    {
        GetComponent<Camera>().enabled = true;
        GetComponent<Camera>().backgroundColor = copyCam.backgroundColor;
        GetComponent<Camera>().orthographic = copyCam.orthographic;
        GetComponent<Camera>().orthographicSize = copyCam.orthographicSize;

        Texture2D snapShot;
        RenderTexture rt;

        snapShot = new Texture2D(width, height, TextureFormat.RGB24, false);
        rt = new RenderTexture(width, height, 24);
        GetComponent<Camera>().targetTexture = rt;

        GetComponent<Camera>().Render();

        // ReadPixels reads from the active render texture, so rt must be made active first; Apply
        // then uploads the copied pixels.
        RenderTexture.active = rt;
        snapShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        snapShot.Apply();

        // The target and active texture are cleared before rt is destroyed, so neither points at a
        // released texture.
        GetComponent<Camera>().targetTexture = null;
        RenderTexture.active = null;
        DestroyImmediate(rt);

        GetComponent<Camera>().enabled = false;

        return snapShot;
    }

    #endregion
}
