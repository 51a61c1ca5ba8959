/*
 * Builds a keyboard joystick from two key-pair axes, one horizontal and one vertical, and
 * refreshes both with the same prefix on each process call.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class GPInputKeyboardJoystick : GPInputJoystick {
	
	public GPInputKeyboardJoystick(KeyCode[] horPos, KeyCode[] horNeg, KeyCode[] verPos, KeyCode[] verNeg){
		xAxis = new GPInputKeyboardButtonAxis(horPos, horNeg);
		yAxis =  new GPInputKeyboardButtonAxis(verPos, verNeg);
	}

	public override void process(string pre){
		xAxis.process(pre);
		yAxis.process(pre);
	
	}
	/// <summary>
	/// No input-manager axes are produced for keys, so the list is always returned empty.
	/// </summary>
	public override List<GPInputManagerAxis> getInputManagerAxiss(string pre, int player){
		List<GPInputManagerAxis> axiss = new List<GPInputManagerAxis>();
		return axiss;
	}
}
