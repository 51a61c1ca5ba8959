/*
 * Keyboard-driven axis that ramps rather than jumps: holding the positive keys adds deltaTime × 5
 * per call, capped at 1. The negative keys mirror that down to -1, holding both freezes the value,
 * and holding neither decays it toward 0.
 */
using UnityEngine;

public class GPInputKeyboardButtonAxis : GPInputAxis {
	public GPInputKeyboardButton posButton;
	public GPInputKeyboardButton negButton;
	private float sensitivity = 5;
	private float gravity = 5;

	public GPInputKeyboardButtonAxis(KeyCode[] pos, KeyCode[] neg){
		posButton = new GPInputKeyboardButton(pos);
		negButton = new GPInputKeyboardButton(neg);
	}
	
	public override void process(string pre){
		posButton.process(pre);
		negButton.process(pre);
		if(posButton.held && negButton.held)
			return;
		if(posButton.held){
			
			value+= (Time.deltaTime*sensitivity);
			
			if(value > 1)
				value =1;
			return;
		}else 
			if(negButton.held){
				value -= (Time.deltaTime*sensitivity);
				
				if(value < -1)
					value =-1;
				return;
			}
		// With deltaTime 0.02 a step is 0.1, so a value of 0.05 lies inside one step and snaps to
		// 0 instead of overshooting to -0.05.
		if(value > Time.deltaTime* gravity)
			value-= (Time.deltaTime*gravity);
		else if (value < -Time.deltaTime*gravity)
			value+= (Time.deltaTime*gravity);
		else
			value = 0;
	}

	public override GPInputManagerAxis getInputManager(string pre,int player,bool invert){
		return null;
	}
}
