/*
 * Plain data holder that mirrors the settings of one Unity Input Manager axis entry, with the axis
 * type as a nested enum; it has no logic.
 */
using UnityEngine;

public class GPInputManagerAxis  {
	public string name;
	public string descriptiveName;
	public string descriptiveNegativeName;
	public string negativeButton;
	public string positiveButton;
	public string altNegativeButton;
	public string altPositiveButton;
	public float gravity;
	public float dead;
	public float sensitivity;
	public bool snap= false;
	public bool invert= false;

	public GPAxisType type;
	public int axis;
	public int joyNum;
	public enum GPAxisType {
		KeyOrMouseButton,
		MouseMovement,
		JoystickAxis
	};
}
