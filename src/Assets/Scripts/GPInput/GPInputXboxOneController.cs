/*
 * Represents one player's Xbox One gamepad as a set of input elements: face and shoulder buttons,
 * menu and stick-click buttons, two sticks, two triggers and a d-pad. The d-pad's four buttons are
 * the same objects as the ends of two button-driven axes, and the constructor does that wiring.
 * Each process call builds one prefix from the map type name and the player number and passes it
 * to every element, so all their states refresh together before the getters are read. A static
 * helper builds a throwaway controller only to list input-manager axis definitions for the sticks
 * and triggers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GPInputXboxOneController : GPInputGamePad {
	public GPInputButton aButton = new GPInputXboxOneControllerButton();
	public GPInputButton bButton = new GPInputXboxOneControllerButton();
	public GPInputButton xButton = new GPInputXboxOneControllerButton();
	public GPInputButton yButton = new GPInputXboxOneControllerButton();
	public GPInputButton rbButton = new GPInputXboxOneControllerButton();
	public GPInputButton lbButton = new GPInputXboxOneControllerButton();
	public GPInputButton rightMenuButton = new GPInputXboxOneControllerButton();
	public GPInputButton leftMenuButton = new GPInputXboxOneControllerButton();
	public GPInputButton leftAnalogButton = new GPInputXboxOneControllerButton();
	public GPInputButton rightAnalogButton = new GPInputXboxOneControllerButton();
	/// <summary>
	/// These are left unset here because the constructor gives each one the same object it places
	/// inside a d-pad axis.
	/// </summary>
	public GPInputButton dpadUpButton;
	public GPInputButton dpadDownButton;
	public GPInputButton dpadRightButton;
	public GPInputButton dpadLeftButton;
	public GPInputAxis dpadHorizontalButton;
	public GPInputAxis dpadVerticalButton;
	public GPInputJoystick leftAnalog = new GPInputControllerJoystick("LAX",1, "LAY",2);
	public GPInputJoystick rightAnalog = new GPInputControllerJoystick("RAX",4,"RAY", 5);
	public GPInputAxis rightTrigger = new GPInputControllerAxis("RT",10);
	public GPInputAxis leftTrigger = new GPInputControllerAxis("LT", 9);
	/// <summary>
	/// Wires right and left to the horizontal axis's positive and negative ends, and up and down to
	/// the vertical axis; a field replaced later would no longer be the object its axis reads.
	/// </summary>
	public GPInputXboxOneController(int player):base(player){
		GPInputXboxOneControllerButtonAxis horizontal = new GPInputXboxOneControllerButtonAxis();
		GPInputXboxOneControllerButtonAxis vertical = new GPInputXboxOneControllerButtonAxis();
		dpadRightButton = horizontal.posButton = new GPInputXboxOneControllerButton();
		dpadLeftButton = horizontal.negButton = new GPInputXboxOneControllerButton();
		dpadUpButton = vertical.posButton = new GPInputXboxOneControllerButton();
		dpadDownButton = vertical.negButton = new GPInputXboxOneControllerButton();
		dpadHorizontalButton = horizontal;
		dpadVerticalButton = vertical;
	}

	public override void process(string pre){
		// The incoming prefix is ignored; for player 2 every element receives "XboxOne2", the enum
		// member name followed by the number.
		pre = GPInputController.MapType.XboxOne.ToString();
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
		
		// These axes call process on the same d-pad button objects handled above, then read their
		// held state to move the axis value.
		dpadHorizontalButton.process(pre + player);
		dpadVerticalButton.process(pre + player);
		rightAnalogButton.process(pre + player);
		leftAnalogButton.process(pre + player);
	}

	/// <summary>
	/// The getters hand out the live element objects, so their values reflect the latest process
	/// call.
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
	/// Only stick and trigger axes are listed; buttons and the d-pad add nothing. With pre
	/// "XboxOne" and player 1 the prefix becomes "XboxOne1", which matches what process builds.
	/// </summary>
	public static List<GPInputManagerAxis> getManagerAxiss(string pre, int player){
		pre += player;
		List<GPInputManagerAxis> axiss = new List<GPInputManagerAxis>();
		
		GPInputXboxOneController gp = new GPInputXboxOneController(player);
		
		
		axiss.AddRange(gp.leftAnalog.getInputManagerAxiss(pre,player));
		axiss.AddRange(gp.rightAnalog.getInputManagerAxiss(pre,player));
		axiss.Add(gp.rightTrigger.getInputManager(pre, player, false));
		axiss.Add(gp.leftTrigger.getInputManager(pre, player, false));
		
		return axiss;
	}
	
	
	public override bool isKeyboard(){
		return false;
	}


	
	
}
