/*
 * Records one pointer, tagged main or secondary, with flags for active, held, down and up; the
 * constructor's down and up arguments fill onDown and onUp.
 */
using UnityEngine;
[System.Serializable]
public class PointType
{
    public enum PType
    {
        Main,
        Secondary
    }

    public PType pType;

    public bool active;
    public bool held;
    public bool onDown;
    public bool onUp;

    public PointType(PType pType, bool active, bool held, bool down, bool up)
    {
        this.pType = pType;
        this.active = active;
        this.held = held;
        this.onDown = down;
        this.onUp = up;
    }

}
