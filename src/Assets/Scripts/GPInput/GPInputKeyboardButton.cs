/*
 * Reports held, pressed or released this frame when any of its keys is, using Unity's Input.GetKey
 * family. The flags reset on each call before base.process, and the button yields no input-manager
 * entry.
 */
using UnityEngine;

public class GPInputKeyboardButton : GPInputButton {
	private KeyCode[] keys;

	public GPInputKeyboardButton(KeyCode[] keys){
		this.keys = keys;
	}


	public GPInputKeyboardButton(KeyCode key){
		this.keys = new KeyCode[] { key};
	}
	
	public override void process(string pre){
		held = false;
		down = false;
		up = false;
		foreach(KeyCode key in keys){
			held |=  Input.GetKey(key);
			down |=  Input.GetKeyDown(key);
			up |=  Input.GetKeyUp(key);
		}

		base.process(pre);

	}

	public override GPInputManagerAxis getInputManager(string pre, int player){
		return null;
	}

}
