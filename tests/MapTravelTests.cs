/*
 * Runs whole games through the host to check travel on the world map: a trek to the neighbouring
 * camp, the purchase prompt that stands in for the trek when the map pack is not owned, the
 * title's buy button, and the refusals and the starvation ending. Each test starts from Play.Host,
 * so the statics, the purchase state and the save folder are fresh, and the game advances only
 * through host commands and Until, whose limits are game seconds.
 */
using UnityEngine;
using Xunit;

// The world map, the treks between the four camps, and the map pack's purchase gate.
public class MapTravelTests
{
	/// <summary>
	/// A missing object counts as not shown, as well as an inactive one.
	/// </summary>
	static bool Shown (string name)
	{
		GameObject go = GameObject.Find (name);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// The mark must come after Play.Host, whose IAP.reset would clear it; the new game then runs
	/// on that same host.
	/// </summary>
	static GameHost NewGameWithMapPack ()
	{
		GameHost host = Play.Host ();
		IAP.testMarkPurchased (IAPController.instance.androidMapPackProductId);
		return Camp.NewGame (host);
	}

	[Fact]
	public void ATrekToTheNextCampEatsFoodFromTheBagAndLoadsThatCampWithTheSameBagAndBars ()
	{
		GameHost host = NewGameWithMapPack ();
		HUDController hud = HUDController.instance;
		// Two cooked foxes in slot 5 give the trek a second food, and both bars set to 30 make the
		// leftover visible on arrival.
		hud.items [5] = new InventoryItem (InventoryItem.Item.CookedFox, 2);
		DayController.instance.fatigue.setValue (30);
		DayController.instance.hunger.setValue (30);
		host.Run ("press Escape", "ui MenuItem2");
		Assert.True (MapMapController.getOpen ());
		// The first pick selects the camp and the second asks for the trek, which shows the
		// warning.
		host.Run ("ui MapCampWoodlandLake", "ui MapCampWoodlandLake");
		Assert.True (Shown ("TrekWarning"));
		host.Run ("ui TrekYes");
		host.Until (() => Application.loadedLevelName == "WoodlandLake", 10);
		host.Until (Camp.ArrivalShown, 40);

		// the trek took 30: the energy bar (20) and a fox (30); the 20 left over went to the bars
		hud = HUDController.instance;
		Assert.Equal (InventoryItem.Item.Axe, hud.items [0].item);
		Assert.Equal (InventoryItem.Item.Match, hud.items [1].item);
		Assert.Equal (InventoryItem.Item.Nothing, hud.items [2].item);
		Assert.Equal (InventoryItem.Item.CookedFox, hud.items [5].item);
		Assert.Equal (1, hud.items [5].total);
		// Each bar rises from 30 to about 40; the range admits a value just under 40.
		Assert.InRange (DayController.instance.fatigue.getValue (), 39.9f, 40);
		Assert.InRange (DayController.instance.hunger.getValue (), 39.9f, 40);
		Assert.NotNull (GameObject.FindWithTag ("Lake"));
		Assert.Equal (1, MapMapController.getCurrentCampId ());
		// Only one save exists, and it still keeps an entry for the Woodland camp that was left.
		SaveContainer save = Assert.Single (SaveContainer.getSaves ());
		Assert.NotNull (save.getCampId ("Woodland"));
		Play.NoErrors ();
	}

	[Fact]
	public void WithoutTheMapPackPickingTheNextCampPromptsThePurchaseWhichStaysUnpaidAndTheCampDoesNotLoad ()
	{
		GameHost host = Play.Host ();
		host.Run ("joystick Controller");
		Camp.NewGame (host);
		host.Run ("press Escape", "ui MenuItem2");
		// Without the pack the current camp shows the compass and the next camp only a dot.
		Assert.Equal ("MapCompass", Play.Find ("MapCampWoodland").GetComponent<UnityEngine.UI.Image> ().sprite.name);
		Assert.Equal ("MapDot", Play.Find ("MapCampWoodlandLake").GetComponent<UnityEngine.UI.Image> ().sprite.name);
		host.Run ("ui MapCampWoodlandLake", "ui MapCampWoodlandLake");
		Assert.True (Shown ("IAPCanvas"));
		Assert.False (Shown ("TrekWarning"));
		host.Run ("ui YesPurchaseButton");
		// Pressing yes does not by itself grant the pack.
		Assert.False (IAPController.hasMapPack ());
		host.Run ("ui NoThanksButton", "wait 2");
		Assert.False (Shown ("IAPCanvas"));
		Assert.Equal ("Woodland", Application.loadedLevelName);
		// The energy bar still in slot 2 shows no trek food was eaten.
		Assert.Equal (InventoryItem.Item.EnergyBar, HUDController.instance.items [2].item);

		// the menu button closes the map back to the menu; a gamepad's B closes it too
		host.Run ("press Escape");
		Assert.False (MapMapController.getOpen ());
		Assert.True (MainMenuController.instance.isMenuOpen ());
		host.Run ("ui MenuItem2");
		// The input is switched to a controller so that its B button, pressed after two frames,
		// closes the map.
		InputController.setInput (InputController.InputType.Controller);
		host.Run ("frames 2", "button OSX0B 1", "button OSX0B 0");
		Assert.False (MapMapController.getOpen ());
		Play.NoErrors ();
	}

	[Fact]
	public void TheTitleBuyButtonPromptsThePurchaseAndNoThanksClosesIt ()
	{
		GameHost host = Play.Host ();
		host.Run ("wait 14", "ui PressEnter", "wait 1", "ui BuyButton");
		Assert.True (Shown ("IAPCanvas"));
		host.Run ("ui YesPurchaseButton", "ui NoThanksButton");
		Assert.False (Shown ("IAPCanvas"));
		Assert.False (IAPController.hasMapPack ());
		Assert.True (Shown ("BuyButton"));
	}

	[Fact]
	public void AFarCampIsRefusedADeclinedTrekStaysAndOneTheSurvivorCannotAffordEndsTheGame ()
	{
		GameHost host = NewGameWithMapPack ();
		// Emptying slot 2 removes the energy bar, leaving no food; both bars are then set to 10.
		HUDController.instance.items [2] = new InventoryItem ();
		DayController.instance.fatigue.setValue (10);
		DayController.instance.hunger.setValue (10);
		host.Run ("click CabinDoor", "wait 3", "ui CabinItem2");
		Assert.True (MapMapController.getOpen ());

		// Alpine is two camps away: no go button, and picking it again starts nothing
		host.Run ("ui MapCampAlpine");
		Assert.False (Shown ("MapGoToAlpine"));
		host.Run ("ui MapCampAlpine", "wait 1");
		Assert.False (Shown ("TrekWarning"));
		Assert.Equal ("Woodland", Application.loadedLevelName);

		host.Run ("ui MapCampWoodlandLake", "ui MapCampWoodlandLake", "ui TrekNo", "wait 1");
		Assert.True (MapMapController.getOpen ());
		Assert.Single (SaveContainer.getSaves ());

		// no food, and 20 of bars for a trek of 30: the line walks two thirds of the way, and the camp reached
		// shows the death by the way; its Continue deletes the save and goes to the title
		host.Run ("ui MapCampWoodlandLake", "ui MapCampWoodlandLake", "ui TrekYes");
		LineRenderer trail = Play.Find ("MapTrail0").GetComponent<LineRenderer> ();
		host.Until (() => !trail.GetComponent<CreateDottedLine> ().traveling, 5);
		// The count is the dots drawn before traveling stopped; the range tolerates a few dots
		// either way.
		Assert.InRange (trail.positionCount, 35, 41);
		host.Until (() => Application.loadedLevelName == "WoodlandLake" && GameObject.Find ("ContinueButton") != null
			&& Play.Find ("Line1").GetComponent<UnityEngine.UI.Text> ().text == "You did not have enough supplies", 10);
		Assert.Equal ("You starved along the way", Play.Find ("Line2").GetComponent<UnityEngine.UI.Text> ().text);
		// The save outlives the death screen until its Continue is pressed.
		Assert.Single (SaveContainer.getSaves ());
		host.Run ("ui ContinueButton");
		host.Until (() => Application.loadedLevelName == "MainMenu", 10);
		Assert.Empty (SaveContainer.getSaves ());
		Play.NoErrors ();
	}
}
