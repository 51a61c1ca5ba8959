/*
 * Reads one gamepad button through Unity's Input under a prefixed name, then lets the base class
 * work out the held time. It can also build the input-manager entry that binds the name to a
 * specific joystick button.
 */
using UnityEngine;

public class GPInputControllerButton : GPInputButton 
{
    public string buttonName;
    public int buttonId;
    
    public GPInputControllerButton(string name, int buttonId)
    {
        this.buttonName = name;
        this.buttonId = buttonId;
    }

    public override void process(string pre)
    {
        // The three flags are read before base.process, which depends on them.
        held = Input.GetButton(getName(pre));
        down = Input.GetButtonDown(getName(pre));
        up = Input.GetButtonUp(getName(pre));
        base.process(pre);
    } 
    
    public override GPInputManagerAxis getInputManager(string pre, int player)
    {
        GPInputManagerAxis axis = new GPInputManagerAxis();
        axis.name = getName(pre);
        // Unity's key naming: player 1 with buttonId 3 gives "joystick 2 button 3". That fixes the
        // joystick, so joyNum stays 0.
        axis.positiveButton = "joystick " + (player + 1) + " button " + buttonId;
        axis.gravity = 3;
        axis.dead = 0.001f;
        axis.sensitivity = 0.3f;
        axis.type = GPInputManagerAxis.GPAxisType.KeyOrMouseButton;
        axis.axis = 0;
        axis.joyNum = 0;
        return axis;
    }

    public string getName(string pre)
    {
        return pre + buttonName;
    }
}
