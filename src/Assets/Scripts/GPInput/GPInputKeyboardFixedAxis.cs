/*
 * Axis whose process does nothing, so its value changes only when other code writes it; it yields
 * no input-manager entry.
 */
using UnityEngine;
	
public class GPInputKeyboardFixedAxis : GPInputAxis {
	
	public GPInputKeyboardFixedAxis(){
		
	}
	
	public override void process(string pre){

	}


	public override GPInputManagerAxis getInputManager(string pre,int player,bool invert){
		return null;
	}
}
