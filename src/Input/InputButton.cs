/*
 * Per-frame button state: pressed this frame, released this frame, or held down.
 */
using UnityEngine;

public class InputButton
{

    public bool onDown;
    public bool onUp;
    public bool held;

    public InputButton()
    {
        this.onDown = false;
        this.onUp = false;
        this.held = false;
    }

    /// <summary>
    /// Used by getButton to copy a collider button's flags.
    /// </summary>
    public InputButton(bool onDown, bool onUp, bool held)
    {
        this.onDown = onDown;
        this.onUp = onUp;
        this.held = held;
    }
}
