/*
 * Drives the GPInputGamePad surface from keyboard and mouse for one player. WASD and the arrow
 * keys feed the left stick, the four d-pad buttons and both d-pad axes at once, so one key press
 * shows up on several controls. The right stick follows the mouse, and the triggers use mouse
 * buttons. process refreshes every control with the same per-player string, and the getters return
 * those instances. getManagerAxiss builds its list from a GPInputGamePadController, not from these
 * keyboard controls.
 */
using UnityEngine;
using System.Collections.Generic;

public class GPInputKeyboardGamePad : GPInputGamePad {

	/// <summary>
	/// Key groups are passed in the order right, left, up, down, and each group holds a letter key
	/// and its arrow key.
	/// </summary>
	public GPInputJoystick leftAnalog = new GPInputKeyboardJoystick(
		new KeyCode[] {KeyCode.D, KeyCode.RightArrow},
		new KeyCode[] {KeyCode.A, KeyCode.LeftArrow},
        new KeyCode[] {KeyCode.W, KeyCode.UpArrow},
        new KeyCode[] {KeyCode.S, KeyCode.DownArrow});
	/// <summary>
	/// Aims from the keyboard player's center toward the mouse pointer, as GPInputMouseJoystick
	/// computes it.
	/// </summary>
	public GPInputJoystick rightAnalog = new GPInputMouseJoystick();
	/// <summary>
	/// Mouse0 and Mouse1 are Unity's left and right mouse buttons, used here as the right and left
	/// triggers.
	/// </summary>
	public GPInputAxis rightTrigger = new GPInputKeyboardAxis( new KeyCode[] { KeyCode.Mouse0});
	public GPInputAxis leftTrigger = new GPInputKeyboardAxis(new KeyCode[] {KeyCode.Mouse1});
	/// <summary>
	/// A fires on either shift key, because GPInputKeyboardButton combines all of its keys.
	/// </summary>
	public GPInputButton aButton = new GPInputKeyboardButton(new KeyCode[] { KeyCode.LeftShift,KeyCode.RightShift });
	public GPInputButton bButton = new GPInputKeyboardButton(KeyCode.Escape);
	public GPInputButton xButton = new GPInputKeyboardButton(KeyCode.Q);
	public GPInputButton yButton = new GPInputKeyboardButton(KeyCode.E);
	public GPInputButton rbButton = new GPInputKeyboardButton(KeyCode.T);
	public GPInputButton lbButton = new GPInputKeyboardButton(KeyCode.R);
	public GPInputButton rightMenuButton = new GPInputKeyboardButton(new KeyCode[] { KeyCode.Return, KeyCode.KeypadEnter});
	public GPInputButton leftMenuButton = new GPInputKeyboardButton(KeyCode.L);
	public GPInputButton leftAnalogButton = new GPInputKeyboardButton(KeyCode.G);
	public GPInputButton rightAnalogButton = new GPInputKeyboardButton(KeyCode.H);
	/// <summary>
	/// The d-pad buttons share keys with leftAnalog, so pressing W also moves the left stick and
	/// dpadVerticalButton in the same process call.
	/// </summary>
	public GPInputButton dpadUpButton = new GPInputKeyboardButton(new KeyCode[] { KeyCode.W,KeyCode.UpArrow});
	public GPInputButton dpadDownButton = new GPInputKeyboardButton( new KeyCode[] { KeyCode.S, KeyCode.DownArrow});
	public GPInputButton dpadRightButton = new GPInputKeyboardButton(new KeyCode[] { KeyCode.D, KeyCode.RightArrow});
	public GPInputButton dpadLeftButton = new GPInputKeyboardButton(new KeyCode[] { KeyCode.A, KeyCode.LeftArrow});
	/// <summary>
	/// These axes ramp toward ±1 while keys are held, unlike the d-pad buttons, which switch at
	/// once.
	/// </summary>
	public GPInputAxis dpadHorizontalButton = new GPInputKeyboardButtonAxis(new KeyCode[] { KeyCode.D, KeyCode.RightArrow}, new KeyCode[] {KeyCode.A, KeyCode.LeftArrow});
	public GPInputAxis dpadVerticalButton = new GPInputKeyboardButtonAxis(new KeyCode[] { KeyCode.W, KeyCode.UpArrow}, new KeyCode[] {KeyCode.S, KeyCode.DownArrow});
	
	public GPInputKeyboardGamePad(int player):base(player){
		
	}
	/// <summary>
	/// Appends player to pre, so "Key" with player 1 gives "Key1", and refreshes all twenty
	/// controls; the mouse stick queries GPInputController.getInstance() during this call.
	/// </summary>
	public override void process(string pre){
		
		leftAnalog.process(pre + player);
		rightAnalog.process(pre + player);
		rightTrigger.process(pre + player);
		leftTrigger.process(pre + player);
		aButton.process(pre + player);
		bButton.process(pre + player);
		xButton.process(pre + player);
		yButton.process(pre + player);
		rbButton.process(pre + player);
		lbButton.process(pre + player);
		dpadUpButton.process(pre + player);
		dpadDownButton.process(pre + player);
		dpadRightButton.process(pre + player);
		dpadLeftButton.process(pre + player);
		rightMenuButton.process(pre + player);
		leftMenuButton.process(pre + player);
		
		dpadHorizontalButton.process(pre + player);
		dpadVerticalButton.process(pre + player);
		rightAnalogButton.process(pre + player);
		leftAnalogButton.process(pre + player);
	}
	public override GPInputJoystick getLeftAnalog(){
		return leftAnalog;
	}
	public override GPInputJoystick getRightAnalog(){
		return rightAnalog;
	}
	public override GPInputAxis getRightTrigger(){
		return rightTrigger;
	}
	public override GPInputAxis getLeftTrigger(){
		return leftTrigger;
	}
	
	public override GPInputButton getAButton(){
		return aButton;
	}
	public override GPInputButton getBButton(){
		return bButton;
	}
	public override GPInputButton getXButton(){
		return xButton;
	}
	public override GPInputButton getYButton(){
		return yButton;
	}
	public override GPInputButton getRbButton(){
		return rbButton;
	}
	public override GPInputButton getLbButton(){
		return lbButton;
	}
	
	
	public override GPInputButton getRightMenuButton(){
		return rightMenuButton;
	}
	public override GPInputButton getLeftMenuButton(){
		return leftMenuButton;
	}
	public override GPInputButton getLeftAnalogButton(){
		return leftAnalogButton;
	}
	public override GPInputButton getRightAnalogButton(){
		return rightAnalogButton;
	}
	public override GPInputButton getDpadUpButton(){
		return dpadUpButton;
	}
	public override GPInputButton getDpadDownButton(){
		return dpadDownButton;
	}
	public override GPInputButton getDpadRightButton(){
		return dpadRightButton;
	}
	public override GPInputButton getDpadLeftButton(){
		return dpadLeftButton;
	}
	public override GPInputAxis getDpadHorizontalButton(){
		return dpadHorizontalButton;
	}
	public override GPInputAxis getDpadVerticalButton(){
		return dpadVerticalButton;
	}

	/// <summary>
	/// Creates a GPInputGamePadController, so for the same pre and player this returns the same
	/// entries as GPInputGamePadController.getManagerAxiss. The keyboard button, button-axis and
	/// mouse-stick types shown here return null or an empty list from their own input-manager
	/// methods.
	/// </summary>
	public static List<GPInputManagerAxis> getManagerAxiss(string pre, int player){
		pre += player;
		List<GPInputManagerAxis> axiss = new List<GPInputManagerAxis>();
		
		GPInputGamePadController gp = new GPInputGamePadController(player);
		
		
		axiss.AddRange(gp.leftAnalog.getInputManagerAxiss(pre,player));
		axiss.AddRange(gp.rightAnalog.getInputManagerAxiss(pre,player));
		axiss.Add(gp.rightTrigger.getInputManager(pre, player, false));
		axiss.Add(gp.leftTrigger.getInputManager(pre, player, false));
		
		axiss.Add(gp.aButton.getInputManager(pre, player));
		axiss.Add(gp.bButton.getInputManager(pre, player));
		axiss.Add(gp.xButton.getInputManager(pre, player));
		axiss.Add(gp.yButton.getInputManager(pre, player));
		axiss.Add(gp.rbButton.getInputManager(pre, player));
		axiss.Add(gp.lbButton.getInputManager(pre, player));
		
		axiss.Add(gp.dpadUpButton.getInputManager(pre, player));
		axiss.Add(gp.dpadDownButton.getInputManager(pre, player));
		axiss.Add(gp.dpadRightButton.getInputManager(pre, player));
		axiss.Add(gp.dpadLeftButton.getInputManager(pre, player));
		axiss.Add(gp.rightMenuButton.getInputManager(pre, player));
		axiss.Add(gp.leftMenuButton.getInputManager(pre, player));
		
		axiss.Add(gp.dpadHorizontalButton.getInputManager(pre, player, false));
		axiss.Add(gp.dpadVerticalButton.getInputManager(pre, player, false));
		axiss.Add(gp.leftAnalogButton.getInputManager(pre, player));
		axiss.Add(gp.rightAnalogButton.getInputManager(pre, player));
		return axiss;
	}
	
	
	/// <summary>
	/// Returns true, which separates this pad from GPInputGamePadController.
	/// </summary>
	public override bool isKeyboard(){
		return true;
	}
}
