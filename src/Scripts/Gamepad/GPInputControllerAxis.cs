/*
 * Reads one joystick axis from Unity's Input under a prefixed name, and can build the
 * input-manager entry that defines that axis for one player's joystick.
 */
using UnityEngine;

public class GPInputControllerAxis :  GPInputAxis
{
    public string axisName;
    public int axisId;

    public GPInputControllerAxis(string axisName, int axisId)
    {
        this.axisName = axisName;
        this.axisId = axisId;
    }

    public override void process(string pre)
    {
        value = Input.GetAxis(getName(pre));
    }

    public override GPInputManagerAxis getInputManager(string pre, int player, bool invert)
    {
        GPInputManagerAxis axis = new GPInputManagerAxis();
        axis.name = getName(pre);
        axis.gravity = 0;
        // A 0.19 dead zone drops small stick readings to zero.
        axis.dead = 0.19f;
        axis.sensitivity = 1;
        axis.invert = invert;
        axis.type = GPInputManagerAxis.GPAxisType.JoystickAxis;
        axis.axis = axisId;
        // Unity numbers joysticks from 1, so player 0 maps to joystick 1.
        axis.joyNum = player+1;
        return axis;
    }

    public string getName(string pre)
    {
        // The prefix tells apart the same control on different players, for example "P1_" plus the
        // axis name.
        return pre + axisName;
    }
    
}
