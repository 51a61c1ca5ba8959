/*
 * Turns two gamepad buttons into one axis. The input-manager entry makes posId push the value
 * toward +1 and negId toward -1, and process reads the smoothed result through Input.GetAxis.
 */
using UnityEngine;

[System.Serializable]
public class GPInputControllerButtonAxis : GPInputAxis
{
    public string axisName;
    public int posId;
    public int negId;
    
    public GPInputControllerButtonAxis(string axisName, int pos, int neg)
    {
        this.axisName = axisName;
        this.posId = pos;
        this.negId = neg;
    }

    public override void process(string pre)
    {
        // This is not a direct button read, so the value ramps by the entry's sensitivity and
        // gravity instead of jumping.
        value = Input.GetAxis(getName(pre));
    }

    public override GPInputManagerAxis getInputManager(string pre, int player, bool invert)
    {
        GPInputManagerAxis axis = new GPInputManagerAxis();
        axis.name = getName(pre);
        // Both buttons name the same player's joystick, for example player 0 with posId 5 gives
        // "joystick 1 button 5".
        axis.positiveButton = "joystick " + (player + 1) + " button " + posId;
        axis.negativeButton = "joystick " + (player + 1) + " button " + negId;
        axis.gravity = 3;
        axis.dead = 0.001f;
        axis.sensitivity = 3;
        axis.invert = invert;
        axis.type = GPInputManagerAxis.GPAxisType.KeyOrMouseButton;
        return axis;
    }

    public string getName(string pre)
    {
        return pre + axisName;
    }
}
