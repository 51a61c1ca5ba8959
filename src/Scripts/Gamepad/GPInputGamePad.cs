/*
 * Lays out one player's gamepad as a fixed set of controls: two sticks, two triggers, face,
 * shoulder, menu and stick-click buttons, and the d-pad as four buttons or two axes. Subclasses
 * supply the concrete control objects, and isKeyboard tells keyboard-backed layouts apart from
 * controllers.
 */
using UnityEngine;

[System.Serializable]
public abstract class GPInputGamePad : GPInputObject 
{
    /// <summary>
    /// The controller classes add one to the player they receive when naming joysticks, so player 0
    /// maps to joystick 1.
    /// </summary>
    public int player;

    public GPInputGamePad(int player)
    {
        this.player = player;
    }

    public abstract GPInputJoystick getLeftAnalog();
    public abstract GPInputJoystick getRightAnalog();
    public abstract GPInputAxis getRightTrigger();
    public abstract GPInputAxis getLeftTrigger();

    public abstract GPInputButton getAButton();
    public abstract GPInputButton getBButton();
    public abstract GPInputButton getXButton();
    public abstract GPInputButton getYButton();
    public abstract GPInputButton getRbButton();
    public abstract GPInputButton getLbButton();

    public abstract GPInputButton getRightMenuButton();
    public abstract GPInputButton getLeftMenuButton();

    public abstract GPInputButton getLeftAnalogButton();
    public abstract GPInputButton getRightAnalogButton();

    public abstract GPInputButton getDpadUpButton();
    public abstract GPInputButton getDpadDownButton();
    public abstract GPInputButton getDpadRightButton();
    public abstract GPInputButton getDpadLeftButton();

    public abstract GPInputAxis getDpadHorizontalButton();
    public abstract GPInputAxis getDpadVerticalButton();

    public abstract bool isKeyboard();
}
