/*
 * Stick aimed from the keyboard player's screen center toward the mouse, writing the normalized
 * offset into two inert axes. When the mouse sits on the center point both axes read 0, so
 * getAngle keeps its last angle.
 */
using UnityEngine;
using System.Collections.Generic;

public class GPInputMouseJoystick : GPInputJoystick {


	public GPInputMouseJoystick(){
		xAxis = new GPInputKeyboardFixedAxis();
		yAxis =  new GPInputKeyboardFixedAxis();
	}
	
	public override void process(string pre){
		Vector2 center = 	GPInputController.getInstance().getKeyboardPlayerCenter();
		Vector2 mPos = Input.mousePosition;
		Vector2 pos = mPos - center;
		xAxis.value = pos.normalized.x;
		yAxis.value = pos.normalized.y;
	}
	public override List<GPInputManagerAxis> getInputManagerAxiss(string pre, int player){
		List<GPInputManagerAxis> axiss = new List<GPInputManagerAxis>();
		return axiss;
	}
}
