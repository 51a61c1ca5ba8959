/*
 * Named 2D collider with per-frame down, up and held flags.
 */
using UnityEngine;

[System.Serializable]
public class ColliderButton {

    public string buttonName;

    public Collider2D collider;

    public bool onDown;
    public bool onUp;
    public bool held;
}
