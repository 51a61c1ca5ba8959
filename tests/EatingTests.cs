/*
 * Tests eating by dragging bag items onto the survivor. Each test starts a new camp game and puts
 * items straight into bag slots. It then drags them onto the player and waits for the action to
 * end. Finally it checks hunger, fatigue, poison, item counts and the HUD status icons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EatingTests
{
	static bool Shows (string status)
	{
		// Looks up the Image named "Status" plus the suffix exactly as passed. The result is
		// whether that icon is currently drawn.
		return Play.Find ("Status" + status).GetComponent<Image> ().enabled;
	}

	[Fact]
	public void CookedFoodDraggedOntoTheSurvivorIsEatenInTheEatPoseAndFillsHunger ()
	{
		GameHost host = Camp.NewGame ();
		HUDController hud = HUDController.instance;
		// Low hunger lets the food be accepted and makes the gain measurable: 20 + rabbitHunger
		// afterwards.
		DayController.instance.hunger.setValue (20);
		hud.items [3] = new InventoryItem (InventoryItem.Item.CookedRabbit, 1);
		host.Drag (3, hud.player);
		host.Run ("wait 0.5");
		Assert.True (hud.isEating ());
		Assert.Equal ("MaleEatForward", hud.playerController.playerRenderer.sprite.name);
		Assert.True (Shows ("Eating"));
		host.Done ();
		// The last argument is xUnit's precision, so the values must agree to 2 decimal places.
		Assert.Equal (20 + hud.rabbitHunger, DayController.instance.hunger.getValue (), 2);
		Assert.Equal (0, Forage.Count (InventoryItem.Item.CookedRabbit));
		// One more frame is needed before the status icon reflects that eating has ended.
		host.Run ("frames 1");
		Assert.False (Shows ("Eating"));
		Play.NoErrors ();
	}

	[Fact]
	public void NoEatingWhenFullAnEnergyBarGivesEnergyABaneberryPoisonsAndTheStatusIconsShow ()
	{
		GameHost host = Camp.NewGame ();
		HUDController hud = HUDController.instance;
		DayController day = DayController.instance;
		// Recomputed at each drag, so the slot is found wherever the energy bar sits at that
		// moment.
		Func<int> bar = () => Array.FindIndex (hud.items, i => i.item == InventoryItem.Item.EnergyBar);
		host.Drag (bar (), hud.player);
		host.Run ("wait 0.5");
		// A new game's hunger is high enough that eating is refused.
		Assert.Equal ("I'm Not Hungry Enough", Forage.Thought ());
		Assert.False (hud.isEating ());
		Assert.Equal (1, Forage.Count (InventoryItem.Item.EnergyBar));

		day.hunger.setValue (30);
		day.fatigue.setValue (30);
		host.Drag (bar (), hud.player);
		host.Done ();
		Assert.Equal (30 + hud.energyFatigue, day.fatigue.getValue (), 2);
		// Only a lower bound is checked: hunger must have risen by at least energyHunger.
		Assert.True (day.hunger.getValue () >= 30 + hud.energyHunger);
		Assert.Equal (0, Forage.Count (InventoryItem.Item.EnergyBar));

		Assert.False (Shows ("Posion"));
		hud.items [4] = new InventoryItem (InventoryItem.Item.BanesBerry, 1);
		host.Drag (4, hud.player);
		host.Done ();
		host.Run ("frames 1");
		Assert.Equal (3, day.playerPosioned);
		Assert.True (Shows ("Posion"));

		// a heavy bag and the winter cold
		Assert.False (Shows ("Weight") || Shows ("Cold"));
		hud.items [5] = new InventoryItem (InventoryItem.Item.Log, 20);
		day.season = SeasonObject.Season.Winter;
		host.Run ("frames 1");
		Assert.True (Shows ("Weight"));
		Assert.True (Shows ("Cold"));
		Play.NoErrors ();
	}
}
