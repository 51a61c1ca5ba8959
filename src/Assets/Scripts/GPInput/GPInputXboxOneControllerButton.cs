/*
 * Button whose process only defers to the GPInputButton base and which yields no input-manager
 * entry.
 */
using UnityEngine;

public class GPInputXboxOneControllerButton : GPInputButton {


	public GPInputXboxOneControllerButton(){

	}

	public override void process(string pre){
		
		base.process(pre);
		
	}

	public override GPInputManagerAxis getInputManager(string pre, int player){
		return null;
	}
}
