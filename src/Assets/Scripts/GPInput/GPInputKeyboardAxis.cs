/*
 * Maps a group of keys to an axis from 0 to 1: while held, the value reaches 1 almost at once, and
 * once released it falls at 20 per second.
 */
using UnityEngine;

public class GPInputKeyboardAxis : GPInputAxis {
    
	public GPInputKeyboardButton posButton;


	private float sensitivity = 1000;
	private float gravity = 20;
	
	public GPInputKeyboardAxis(KeyCode[] pos){
		posButton = new GPInputKeyboardButton(pos);
	}

	public override void process(string pre){
		posButton.process(pre);
		if(posButton.held){

			value+= (Time.deltaTime*sensitivity);
		
			if(value > 1)
				value =1;
			return;
		}else{
			// At 60 frames per second this drops about 0.33 per frame, so a full axis is back at 0
			// in about three frames.
			value -= (Time.deltaTime*gravity);
		
			if(value < 0)
				value =0;
			return;
		}
	}

	public override GPInputManagerAxis getInputManager(string pre,int player,bool invert){
		return null;
	}
}
