/*
 * Keeps a button's held, down and up flags, which subclasses set, and turns them into a held
 * duration.
 */
using UnityEngine;

[System.Serializable]
public abstract class GPInputButton : GPInputObject
{
    public bool held;
    public bool down;
    public bool up;
    public float heldFor;
    float lastDown = Time.time;

    public override void process(string pre)
    {
        // Subclasses must fill held and down before calling this. A press at 4.0 and a current
        // time of 5.5 give heldFor 1.5, and a release resets it to 0.
        if(down)
        {
            lastDown = Time.time;
        }
        if(held)
        {
            heldFor = Time.time - lastDown;
        }
        else
        {
            heldFor = 0;
        }
    }

    public abstract GPInputManagerAxis getInputManager(string pre, int player);
}
