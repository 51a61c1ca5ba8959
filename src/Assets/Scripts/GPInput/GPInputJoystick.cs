/*
 * Base for two-axis sticks: isActive is false only when both axes read exactly 0. getAngle gives
 * degrees counterclockwise from +x, so (0,-1) gives 270, and it keeps the last angle while the
 * stick is inactive.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]

public abstract class GPInputJoystick : GPInputObject{
	public GPInputAxis xAxis;
	public GPInputAxis yAxis;
	private float lastAngle;


	public abstract List<GPInputManagerAxis> getInputManagerAxiss(string pre, int player);



	public GPInputJoystick(){
	}
	public float getAngle(){
		if(!isActive())
			return lastAngle;
		float angle = Vector2.Angle(new Vector2(xAxis.value,yAxis.value), new Vector2(1, 0));
		
		if(yAxis.value >0){
			lastAngle = angle;
		}else{
			lastAngle = 360 -  angle;
		}
		return lastAngle;
	}
	public bool isActive(){
		return !(xAxis.value== 0 && yAxis.value == 0);
	}
}
