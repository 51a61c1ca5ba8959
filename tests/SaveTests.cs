/*
 * Saves through the menus and continues from the title, checking what comes back: the bag, the
 * bars with their damage, the player's position and the spawner's objects, ground items under a
 * gamepad, and the save list after deleting and after picking an empty slot. ContinueSave is the
 * shared path back in: wait for the title's continue button, pick a slot, press play and wait for
 * the arrival screen.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests
{
	// the names of the spawner's objects, a count each: the world as a save keeps it (the cabin's storage is a
	// scene object in a new game, and a spawned one once loaded)
	static Dictionary<string, int> World ()
	{
		// Trees are keyed by name alone, all other objects by "name/tag"; the count per key is
		// what is compared.
		return ObjectSpawner.instance.transform.Cast<Transform> ().Where (t => t.GetComponent<ExtraInventoryController> () == null).GroupBy (t => t.name + (t.CompareTag ("Tree") ? "" : "/" + t.tag))
			.ToDictionary (g => g.Key, g => g.Count ());
	}

	public static void ContinueSave (GameHost host, int slot)
	{
		host.Until (() => GameObject.Find ("ContinueButton") != null && Application.loadedLevelName == "MainMenu", 20);
		host.Run ("ui ContinueButton", "ui ContinueSlot" + slot, "ui PlayButton");
		host.Until (Camp.ArrivalShown, 20);
	}

	[Fact]
	public void ContinuingASaveBringsBackTheInventoryBarsPositionAndWorld ()
	{
		GameHost host = Camp.NewGame ();
		HUDController hud = HUDController.instance;
		hud.items [4] = new InventoryItem (InventoryItem.Item.Stick, 3);
		DayController.instance.hunger.setValue (40);
		DayController.instance.fatigue.setDamaged (1);
		// A stump and a short walk right make the world and the position differ from a fresh camp.
		Object.FindObjectsOfType<TreeController> ().First (t => t.CompareTag ("Tree")).changeToStump ();
		host.Run ("axis Horizontal 1", "wait 0.8", "axis Horizontal 0", "wait 0.5");
		Vector3 position = GameObject.Find ("Player").transform.position;
		float fatigue = DayController.instance.fatigue.getValue ();
		float hunger = DayController.instance.hunger.getValue ();
		Dictionary<string, int> world = World ();
		List<string> items = hud.items.Select (i => i.item + "x" + i.total).ToList ();

		host.Run ("press Escape", "ui MenuItem0", "wait 0.5", "press Escape", "ui MenuItem3");
		ContinueSave (host, 0);
		Assert.Equal ("After a long trek, you've found a camp to rest", Play.Find ("Line1").GetComponent<Text> ().text);
		host.Run ("ui ContinueButton", "wait 1");

		Assert.Equal (items, HUDController.instance.items.Select (i => i.item + "x" + i.total).ToList ());
		// The bars are compared to two decimal places, the position exactly.
		Assert.Equal (hunger, DayController.instance.hunger.getValue (), 2);
		Assert.Equal (fatigue, DayController.instance.fatigue.getValue (), 2);
		Assert.Equal (1, DayController.instance.fatigue.getDamagedBars ());
		Assert.Equal (position, GameObject.Find ("Player").transform.position);
		Dictionary<string, int> loaded = World ();
		// Each key whose count differs is listed as "key saved/loaded", so a failure names the
		// mismatches; an empty string means all counts agree.
		Assert.Equal ("", string.Join (", ", world.Where (kv => !loaded.TryGetValue (kv.Key, out int n) || n != kv.Value).Select (kv => kv.Key + " " + kv.Value + "/" + (loaded.TryGetValue (kv.Key, out int m) ? m : 0))));
		// Any key found only after loading is listed here.
		Assert.Equal ("", string.Join (", ", loaded.Keys.Except (world.Keys)));
		// Exactly one storage has no sprite renderer, and exactly one food cache is spawned.
		Assert.Single (Object.FindObjectsOfType<ExtraInventoryController> (), e => e.GetComponent<SpriteRenderer> () == null);
		Assert.Single (Object.FindObjectsOfType<ExtraInventoryController> (), e => e.name == "FoodCache(Clone)");
		Assert.Single (SaveContainer.getSaves ());
		Play.NoErrors ();
	}

	// What lay on the ground comes back where it lay, not dropped anew at the pointer: continued with a pad, whose
	// pointer starts on the survivor, the energy bar is not taken as dropped on him
	[Fact]
	public void AnEnergyBarLeftOnTheGroundComesBackThereWhenContinuedWithAPad ()
	{
		GameHost host = Camp.NewGame ();
		host.Run ("button Inventory 1", "button Inventory 0", "frames 1");
		// The energy bar from slot 2 is dropped on the ground, then the run quits.
		InventoryTests.Drag (host, "InventorySlot2", CampSave.At (1.2f, -1.2f));
		host.Run ("press Escape", "ui MenuItem3", "quit");

		// A new run over the same folder, with stored input type 2 and a pad connected, so
		// continuing happens with the pad's pointer.
		host = Camp.Title ("ui PressEnter", 2, "Wireless_Controller", Application.persistentDataPath);
		// the save picked with A, B backs out to the list and B again to the title, whose button is selected again
		host.Run ("wait 1", "ui ContinueButton", "frames 2", "button OSX0A 1", "button OSX0A 0", "frames 2");
		Assert.True (Play.Find ("PlayButton").activeInHierarchy);
		host.Run ("button OSX0B 1", "button OSX0B 0", "frames 2", "button OSX0B 1", "button OSX0B 0", "frames 2");
		Assert.Equal ("NewGameButton", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
		ContinueSave (host, 0);
		host.Run ("ui ContinueButton", "wait 1");

		Assert.Equal (new[] { InventoryItem.Item.Axe, InventoryItem.Item.Match, InventoryItem.Item.Nothing }, HUDController.instance.items.Take (3).Select (i => i.item));
		Assert.Equal (new[] { InventoryItem.Item.EnergyBar }, CampSave.Dropped ());
		// The bar is back within 0.1 of where it was dropped.
		Assert.InRange (Vector2.Distance (CampSave.Find<InventoryItemIndex> ("Item").transform.position, new Vector2 (1.2f, -1.2f)), 0, 0.1f);
		Play.NoErrors ();
	}

	[Fact]
	public void DeleteRemovesTheSaveAndItsFilesAndTheListShowsTheRest ()
	{
		GameHost host = Camp.NewGame ();
		host.Run ("press Escape", "ui MenuItem3");
		// Each new game is left through menu item 3, so there are two saves, one for each slot.
		Camp.NewGame (host);
		host.Run ("press Escape", "ui MenuItem3");
		host.Until (() => GameObject.Find ("ContinueButton") != null && Application.loadedLevelName == "MainMenu", 20);
		host.Run ("ui ContinueButton");
		Assert.True (Play.Find ("ContinueSlot1").GetComponent<Button> ().enabled);
		Assert.True (File.Exists (Path.Combine (Application.persistentDataPath, "save0.png")));

		host.Run ("ui ContinueSlot0", "ui DeleteButton", "ui YesDeleteButton");
		Assert.False (File.Exists (Path.Combine (Application.persistentDataPath, "save0.json")));
		Assert.False (File.Exists (Path.Combine (Application.persistentDataPath, "save0.png")));
		// The remaining save keeps its id 1 but moves up to slot 0, so slot 1 is now disabled.
		Assert.Equal (1, SaveContainer.getSaves ().Single ().id);
		Assert.True (Play.Find ("ContinueSlot0").GetComponent<Button> ().enabled);
		Assert.False (Play.Find ("ContinueSlot1").GetComponent<Button> ().enabled);
	}

	[Fact]
	public void PickingAnEmptySlotOfTheListIsIgnored ()
	{
		GameHost host = Camp.NewGame ();
		host.Run ("press Escape", "ui MenuItem3");
		host.Until (() => GameObject.Find ("ContinueButton") != null && Application.loadedLevelName == "MainMenu", 20);
		host.Run ("ui ContinueButton");
		// With one save, slot 2 is empty and picking it opens no prompt.
		host.Run ("ui ContinueSlot2");
		Assert.Null (GameObject.Find ("PlayDeletePrompt"));
		host.Run ("ui ContinueSlot0");
		Assert.NotNull (GameObject.Find ("PlayDeletePrompt"));
	}
}
