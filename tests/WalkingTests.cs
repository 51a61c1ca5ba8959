// Walking: InputController turns keyboard and mouse, touch and a gamepad into the same pointer, axes and
// buttons; PlayerController walks the survivor with them and spends energy by distance times the pack's weight.
using UnityEngine;
using Xunit;

public class WalkingTests
{
	/// <summary>
	/// Energy is the day controller's fatigue value, so the cost of a walk shows as how far this
	/// number drops.
	/// </summary>
	static float Energy ()
	{
		return DayController.instance.fatigue.getValue ();
	}

	/// <summary>
	/// Name of the survivor's current sprite, used to tell which walk animation is showing.
	/// </summary>
	static string PlayerSprite ()
	{
		return Play.Find ("PlayerSprite").GetComponent<SpriteRenderer> ().sprite.name;
	}

	// energyPerUnitPerPound is -0.01: a unit walked with a pack of weight w costs 0.01 w
	static void AssertWalkCost (float energyBefore, float distance)
	{
		// For a weight of 5 and 2 units walked, the expected cost is 2 × 0.01 × 5 = 0.1, and the
		// drop must lie within 10% of that, from 0.09 to 0.11.
		float expected = distance * 0.01f * HUDController.instance.getWeight ();
		// The starting pack must weigh more than 2, so that the expected cost is not close to
		// zero.
		Assert.True (HUDController.instance.getWeight () > 2);
		Assert.InRange (energyBefore - Energy (), expected * 0.9f, expected * 1.1f);
	}

	[Fact]
	public void KeyboardWalksWithTheWalkSpritesClosesTheInventoryAndEscapeOpensTheMenu ()
	{
		GameHost host = Camp.NewGame ();
		Transform player = Play.Find ("Player").transform;
		Assert.False (Play.Find ("Dpad").GetComponent<SpriteRenderer> ().enabled);
		// Pressing and releasing the Inventory button opens the HUD before the walk starts.
		host.Run ("button Inventory 1", "button Inventory 0");
		Assert.True (HUDController.instance.open);

		float energy = Energy ();
		// Walking left closes the inventory, shows the side walk sprite and turns the sprite 180°
		// about y.
		host.Run ("hold LeftArrow", "wait 1");
		Assert.False (HUDController.instance.open);
		Assert.StartsWith ("MaleWalkSide", PlayerSprite ());
		Assert.Equal (180, Play.Find ("PlayerSprite").transform.eulerAngles.y, 1);
		host.Run ("release LeftArrow", "frames 2");
		// The distance walked is taken as -x, counted from the origin where the walk starts.
		Assert.True (player.position.x < -1.8f);
		AssertWalkCost (energy, -player.position.x);

		host.Run ("press Escape");
		Assert.True (MainMenuController.instance.isMenuOpen ());
		// With the menu open, holding W does not move the survivor: x stays where the walk ended
		// and y stays at 0.
		host.Run ("hold W", "wait 0.5");
		Assert.True (player.position.x < -1.8f && player.position.y == 0);
		Play.NoErrors ();
	}

	[Fact]
	public void TheTouchStickWalksShowsOnlyWithTheInventoryClosedAndADoubleTapIsTheSecondaryPointer ()
	{
		// A tap at the start selects touch input, which makes the on-screen Dpad visible.
		GameHost host = Camp.NewGame ("tap 640 360");
		Assert.Equal (InputController.InputType.Touch, InputController.getInput ());
		Transform player = Play.Find ("Player").transform;
		Assert.True (Play.Find ("Dpad").GetComponent<SpriteRenderer> ().enabled);

		float energy = Energy ();
		// Dragging the stick up and right for a second moves the survivor into positive x and y;
		// the distance walked is the magnitude from the origin.
		host.Run ("touch DpadStick", "touchmove 300 250", "wait 1", "untouch", "frames 2");
		Assert.True (player.position.x > 1.5f && player.position.y > 0.3f);
		AssertWalkCost (energy, player.position.magnitude);

		InputController input = InputController.instance;
		// A tap followed at once by a touch makes the secondary pointer active, while a lone touch
		// after a 0.5 s pause makes the main pointer active.
		host.Run ("tap 640 600", "touch 640 600");
		Assert.True (input.displayInput.sec.active && !input.displayInput.main.active);
		host.Run ("untouch", "wait 0.5", "touch 640 600");
		Assert.True (input.displayInput.main.active && !input.displayInput.sec.active);
		host.Run ("untouch", "wait 0.5");

		// a second finger goes down, then the stick's finger lifts: the stick lets go and doesn't follow the other
		DpadController dpad = Play.Find ("Dpad").GetComponent<DpadController> ();
		// Input.SetTouches feeds hand-built touches. In the first frame finger 1 begins, in the
		// next frame finger 0 ends while finger 1 is held, and after that only finger 1 remains.
		host.Run ("touch DpadStick", "touchmove 300 250");
		Touch stick = Input.GetTouch (0), other = new Touch ();
		other.fingerId = 1;
		other.position = new Vector2 (1000, 300);
		other.phase = TouchPhase.Began;
		Input.SetTouches (stick, other);
		host.Run ("frames 1");
		stick.phase = TouchPhase.Ended;
		other.phase = TouchPhase.Stationary;
		Input.SetTouches (stick, other);
		host.Run ("frames 1");
		Input.SetTouches (other);
		host.Run ("frames 2");
		// The stick must let go with horizontal back at 0 and must not be taken over by finger 1
		// at (1000, 300).
		Assert.False (dpad.isActive);
		Assert.Equal (0, dpad.horizontal);
		Input.SetTouches ();
		host.Run ("wait 0.5");

		// Tapping the player opens the inventory, which hides the Dpad sprite and disables the
		// stick's collider.
		host.Run ("tap Player", "frames 1");
		Assert.True (HUDController.instance.open);
		Assert.False (Play.Find ("Dpad").GetComponent<SpriteRenderer> ().enabled);
		Assert.False (Play.Find ("DpadStick").GetComponent<Collider2D> ().enabled);
		Play.NoErrors ();
	}

	[Fact]
	public void ThePadFoundByItsNameWalksAndItsCursorActInventoryMenuAndEquipButtonsWork ()
	{
		// With the pad named Wireless_Controller, input is in Controller mode and the pointer
		// starts at 640, 360.
		GameHost host = Camp.NewGame ("ui PressEnter", 2, "Wireless_Controller");
		Assert.Equal (InputController.InputType.Controller, InputController.getInput ());
		InputController input = InputController.instance;
		Assert.Equal (new Vector2 (640, 360), input.displayInput.point);
		Transform player = Play.Find ("Player").transform;

		float energy = Energy ();
		// An OSX0LAY of -1 walks the survivor down with the forward sprite, so the distance walked
		// is -y.
		host.Run ("axis OSX0LAY -1", "wait 1");
		Assert.Matches ("^MaleWalkForward[0-9]$", PlayerSprite ());
		host.Run ("axis OSX0LAY 0", "frames 2");
		Assert.True (player.position.y < -1.8f);
		AssertWalkCost (energy, -player.position.y);

		// LT held: the cursor shows and the stick moves it, not the player; the pointer follows it, A acts there
		Vector3 at = player.position;
		// While LT is held, the left stick moves the cursor more than 2 units right and the
		// survivor stays put, and the screen pointer's x matches the cursor's x.
		host.Run ("axis OSX0LT 1", "axis OSX0LAX 1", "wait 0.5", "axis OSX0LAX 0");
		Assert.True (input.isCursorActive ());
		Assert.Equal (at, player.position);
		Vector3 cursor = input.cursor.transform.position;
		Assert.True (cursor.x > at.x + 2);
		Assert.Equal (Camera.main.WorldToScreenPoint (cursor).x, input.displayInput.point.x, 1);
		// A stick dropped under the cursor is what A then picks up; 3 s later it is among the
		// items.
		HUDController.instance.createDroppedItem (new InventoryItem (InventoryItem.Item.Stick, 1), new Vector3 (cursor.x, cursor.y, 0));
		host.Run ("button OSX0A 1", "button OSX0A 0", "frames 1", "axis OSX0LT 0", "wait 3");
		Assert.False (input.isCursorActive ());
		Assert.Contains (HUDController.instance.items, i => i.item == InventoryItem.Item.Stick);

		// RB and LB step through the equipped slots (the Axe, the Matches)
		HUDController hud = HUDController.instance;
		// RB moves the equipped index from 0 to 1, and LB moves it back to 0.
		host.Run ("button OSX0RB 1", "button OSX0RB 0", "frames 1");
		Assert.Equal (1, HUDController.equipedIndex);
		host.Run ("button OSX0LB 1", "button OSX0LB 0", "frames 1");
		Assert.Equal (0, HUDController.equipedIndex);

		// Y opens and closes the inventory, RM opens the menu and B closes it.
		host.Run ("button OSX0Y 1", "button OSX0Y 0", "frames 1");
		Assert.True (hud.open);
		host.Run ("button OSX0Y 1", "button OSX0Y 0", "frames 1");
		Assert.False (hud.open);
		host.Run ("button OSX0RM 1", "button OSX0RM 0", "frames 1");
		Assert.True (MainMenuController.instance.isMenuOpen ());
		host.Run ("button OSX0B 1", "button OSX0B 0", "frames 1");
		Assert.False (MainMenuController.instance.isMenuOpen ());
		Play.NoErrors ();
	}

	[Fact]
	public void WithNoPadConnectedThePadInputFallsBackToKeyboardAndMouse ()
	{
		// The host is made without starting, so the stored input type (2, shown as Controller by
		// the assert) and the pad can be set before Start.
		GameHost host = Play.Host (false);
		OMOPlayerPrefs.SetInt ("InputType", 2);
		host.Run ("joystick Wireless_Controller");
		host.Start ();
		host.Until (() => GameObject.Find ("PressEnter") != null, 20);
		Assert.Equal (InputController.InputType.Controller, InputController.getInput ());
		// the pad is unplugged during the intro: the camp's GPInputController finds none
		host.Run ("ui PressEnter", "wait 1", "ui NewGameButton", "ui MaleButton", "joystick");
		host.Until (Camp.ArrivalShown, 40);
		Assert.Equal (InputController.InputType.MouseKeyboard, InputController.getInput ());
		host.Run ("ui ContinueButton", "wait 0.5", "axis Horizontal 1", "wait 1");
		Assert.True (Play.Find ("Player").transform.position.x > 1.8f);
		Play.NoErrors ();
	}
}
