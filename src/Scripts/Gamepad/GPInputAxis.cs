/*
 * Base for analog inputs: value holds the reading, getInputManager builds its input entry.
 */
using UnityEngine;

[System.Serializable]
public abstract class GPInputAxis : GPInputObject 
{
    public float value;
    public abstract GPInputManagerAxis getInputManager(string pre, int player, bool invert);
}
