/*
 * At start, places the object at a point given as fractions of the screen size, for example (0.5,
 * 0.5) for the centre, converts it to world space through the camera and forces z to transZ.
 */
using UnityEngine;

public class ScreenPosition : MonoBehaviour {

    public Vector2 screenPosition;
    public float transZ;
    public Camera cam;
	// Use this for initialization
	void Start () {
        Vector3 screenPoint = new Vector3(Screen.width * screenPosition.x, Screen.height * screenPosition.y);
        if (cam == null)
        {
            cam = Camera.main;
        }
        Vector3 pos = cam.ScreenToWorldPoint(screenPoint);
        pos.z = transZ;
        transform.position = pos;
	}
}
