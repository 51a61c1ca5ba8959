/*
 * One input axis value plus whether it counts as held.
 */
using UnityEngine;

public class InputAxis
{

    public float value;

    public bool held;
}
