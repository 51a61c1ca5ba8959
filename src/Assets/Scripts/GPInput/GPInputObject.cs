/*
 * Base for input elements that each refresh their state through process.
 */
using UnityEngine;

[System.Serializable]

public abstract class GPInputObject  {

	public abstract void process(string pre);
}
