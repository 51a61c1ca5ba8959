/*
 * Holds a screen point together with its main and secondary pointer states.
 */
using UnityEngine;

[System.Serializable]
public class DisplayInput
{

    public Vector2 point;

    public PointType main;
    public PointType sec;

    public DisplayInput(PointType main, PointType sec)
    {
        this.main = main;
        this.sec = sec;
    }
}
