/*
 * Exposes a physical game controller through the GPInputGamePad surface for one player. Each field
 * wraps one control in a controller-backed GPInput type built from a short name and one or two
 * indices. process hands a per-player string to every control so each can refresh its state. The
 * getters return those same instances, so callers see the values from the last process call. The
 * static getManagerAxiss builds a temporary pad only to collect the input-manager axis
 * descriptions its controls produce.
 */
using UnityEngine;
using System.Collections.Generic;

public class GPInputGamePadController : GPInputGamePad {
	
	public GPInputJoystick leftAnalog = new GPInputControllerJoystick("LAX",1,"LAY",2);
	public GPInputJoystick rightAnalog = new GPInputControllerJoystick("RAX",3,"RAY",4);
	public GPInputAxis rightTrigger = new GPInputControllerAxis("RT",6);
	public GPInputAxis leftTrigger = new GPInputControllerAxis("LT", 5);
	public GPInputButton aButton = new GPInputControllerButton("A",11);
	public GPInputButton bButton = new GPInputControllerButton("B", 12);
	public GPInputButton xButton = new GPInputControllerButton("X", 13);
	public GPInputButton yButton = new GPInputControllerButton("Y",14);
	public GPInputButton rbButton = new GPInputControllerButton("RB",9);
	public GPInputButton lbButton = new GPInputControllerButton("LB", 8);
	public GPInputButton rightMenuButton = new GPInputControllerButton("RM", 4);

	public GPInputButton leftMenuButton = new GPInputControllerButton("LM",5);
	public GPInputButton leftAnalogButton = new GPInputControllerButton("LA", 6);
	public GPInputButton rightAnalogButton = new GPInputControllerButton("RA", 7);
	public GPInputButton dpadUpButton = new GPInputControllerButton("DU", 0);
	public GPInputButton dpadDownButton = new GPInputControllerButton("DD", 1);
	public GPInputButton dpadRightButton = new GPInputControllerButton("DR", 3);
	public GPInputButton dpadLeftButton = new GPInputControllerButton("DL", 2);
	/// <summary>
	/// The horizontal d-pad axis reuses the indices of dpadRightButton and dpadLeftButton (3, then
	/// 2), and the vertical one reuses those of dpadUpButton and dpadDownButton (0, then 1).
	/// </summary>
	public GPInputAxis dpadHorizontalButton = new GPInputControllerButtonAxis("DH", 3, 2);
	public GPInputAxis dpadVerticalButton = new GPInputControllerButtonAxis("DV", 0, 1);
	public GPInputGamePadController(int player):base(player){
	}

	/// <summary>
	/// Appends the player number held by the base class to pre, so pre "Joy" with player 2 gives
	/// "Joy2", and passes that one string to all twenty controls.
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

	/// <summary>
	/// Each getter returns the field object itself, so replacing a field changes what later callers
	/// receive.
	/// </summary>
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
	/// Adds player to pre before any call, so the controls get the same string that process would
	/// pass them. The joysticks add their entries through AddRange, and the triggers and d-pad axes
	/// are asked with invert false. The list keeps this call order, which differs from the field
	/// order.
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
	/// Returns false so callers can tell this pad from GPInputKeyboardGamePad, whose isKeyboard
	/// returns true.
	/// </summary>
	public override bool isKeyboard(){
		return false;
	}

}
