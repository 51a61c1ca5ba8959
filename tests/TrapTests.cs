/*
 * Plays traps and snares in Woodland camps built with CampSave. A trap is placed from the bag,
 * baited, sprung by a spawned rabbit, checked for its loot and picked up again. Saved trap states
 * are loaded and the loot of each catch is checked, and a snare dropped beside a ptarmigan catches
 * it. catchPercent and catchChance are set to 1 before each catch is awaited. LootBeside reads
 * loose drops half a unit to the right of a trap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrapTests
{
	[Fact]
	public void ATrapIsPlacedBaitedCatchesARabbitIsCheckedAndPickedUp ()
	{
		// Slot 0 holds the trap and slot 1 holds two berries; a bunny hole with data "0" sits at
		// (6, -3).
		GameHost host = new CampSave ("Woodland").Bag (0, InventoryItem.Item.Trap).Bag (1, InventoryItem.Item.Berry, 2)
			.Put (SaveObject.Object.BunnyHole, "0", 6, -3).Play ();
		HUDController hud = HUDController.instance;

		// placed from the equipped slot: the survivor walks there, sets it down and steps off it
		host.Run ("press 1", "click " + CampSave.At (2, -1), "wait 1.5");
		TrapController trap = CampSave.Find<TrapController> ("Trap");
		Assert.True (Vector2.Distance (new Vector2 (2, -1), trap.transform.position) < 0.02f);
		Assert.Equal (InventoryItem.Item.Nothing, hud.items [0].item);
		Assert.Equal ("UnsetTrap", trap.tag);

		// baited with berries: set for small game
		host.Run ("axis Horizontal -1", "wait 0.5", "axis Horizontal 0");
		host.Run ("press 2", "click " + CampSave.At (2, -1), "wait 1");
		Assert.Equal ("SetTrap", trap.tag);
		Assert.Equal ("TrapSetBerry", trap.GetComponent<SpriteRenderer> ().sprite.name);
		// Baiting uses one of the two berries, so one is left.
		Assert.Equal (1, hud.items [1].total);

		// the survivor steps back; a rabbit out of its hole comes by
		host.Run ("axis Horizontal -1", "wait 1.5", "axis Horizontal 0");
		// Set to 1 so the rabbit that reaches the bait is caught and the outcome does not depend
		// on chance.
		trap.catchPercent = 1;
		BunnyHoleController hole = CampSave.Find<BunnyHoleController> ("BunnyHole");
		// Spawns a rabbit from the hole's prefab at (2.5, -1.4), half a unit right of the trap at
		// (2, -1) and 0.4 below it, and ties it back to the hole through myBunnyHole.
		System.Func<Transform> rabbit = () => {
			Transform t = Object.Instantiate (hole.bunnyPrefab, new Vector3 (2.5f, -1.4f, 0), Quaternion.identity) as Transform;
			t.GetComponent<BunnyController> ().myBunnyHole = hole.transform;
			return t;
		};
		// one that sees the survivor coming while it goes for the bait runs off, and the trap stays set
		Transform player = hud.player;
		host.Run ("axis Horizontal 1");
		// Waits until the walking survivor is within 2.1 units of the spawn point, so the shy
		// rabbit appears with the survivor close by.
		host.Until (() => Vector2.Distance (player.position, new Vector2 (2.5f, -1.4f)) < 2.1f, 3);
		Transform shy = rabbit ();
		host.Run ("frames 10", "axis Horizontal -1", "wait 1.5", "axis Horizontal 0");
		Assert.Equal ("SetTrap", trap.tag);
		// The shy rabbit must still exist and be more than a unit from the trap, having run off
		// instead of reaching the bait.
		Assert.True (shy != null && Vector2.Distance (shy.position, trap.transform.position) > 1);
		Object.Destroy (shy.gameObject);
		Transform bunny = rabbit ();
		// The second rabbit is spawned after the survivor has walked away; once the trap is
		// Triggered, one more frame lets the caught rabbit be destroyed.
		host.Until (() => trap.state == TrapController.TrapState.Triggered, 5);
		host.Run ("frames 1");
		Assert.True (bunny == null);
		Assert.Equal ("TriggeredTrap", trap.tag);

		// checked: the catch lies beside it and it is unbaited again
		host.Run ("click " + CampSave.At (2, -1), "wait 2");
		// Checking the trap drops a raw rabbit and a fur, and the trap returns to Unset, unbaited.
		Assert.Equal (new[] { InventoryItem.Item.RawRabbit, InventoryItem.Item.Fur }, CampSave.Dropped ());
		Assert.Equal ("UnsetTrap", trap.tag);
		Assert.Equal (TrapController.TrapState.Unset, trap.state);

		// and taken back into the bag (a long press, with berries in hand)
		host.Run ("mousedown " + CampSave.At (2, -1), "wait 0.2");
		// At 0.2 s the press has not opened the inventory. Held 0.3 s longer and released over
		// InventorySlot0, it puts the trap back into slot 0 and removes the placed one.
		Assert.False (hud.open);
		host.Run ("wait 0.3", "mouse InventorySlot0", "frames 1", "mouseup", "frames 2");
		Assert.True (trap == null);
		Assert.Equal (InventoryItem.Item.Trap, hud.items [0].item);
		global::Play.NoErrors ();
	}

	/// <summary>
	/// Collects items lying loose (no parent) within 0.1 of the point half a unit right of (x, y),
	/// sorted so that the order of the drops does not matter. For a trap at (7, 2) it looks at
	/// (7.5, 2).
	/// </summary>
	static InventoryItem.Item[] LootBeside (float x, float y)
	{
		return Object.FindObjectsOfType<InventoryItemIndex> ().Where (d => d.transform.parent == null && Vector2.Distance (d.transform.position, new Vector2 (x + 0.5f, y)) < 0.1f)
			.Select (d => d.item.item).OrderBy (i => i).ToArray ();
	}

	[Fact]
	public void AFoxGoesForTheMeatBaitedTrapAndEachCatchGivesItsOwnLoot ()
	{
		// saved traps: triggered on a squirrel (state 7), a ptarmigan (8), and sprung empty (3); baited for foxes (2)
		// and for small game (1), a fox beyond them
		GameHost host = new CampSave ("Woodland").Put (SaveObject.Object.Trap, "2", 9, 2).Put (SaveObject.Object.Trap, "1", 9, 5)
			.Put (SaveObject.Object.Fox, "", 9, 8).Put (SaveObject.Object.Trap, "7", 7, 2).Put (SaveObject.Object.Trap, "8", 7, 0)
			.Put (SaveObject.Object.Trap, "3", 9, 0).Play ();
		// Each trap is picked out by its exact saved position; First throws if none matches.
		TrapController[] traps = Object.FindObjectsOfType<TrapController> ();
		TrapController meat = traps.First (t => t.transform.position == new Vector3 (9, 2, 0));
		TrapController berries = traps.First (t => t.transform.position == new Vector3 (9, 5, 0));
		// State 2 loads as SetTrapFox, the meat bait. The three triggered saves, at (7, 2), (7, 0)
		// and (9, 0), are the only traps with x below 9 or y of 0.
		Assert.Equal ("SetTrapFox", meat.tag);
		Assert.Equal (new[] { "TriggeredTrap", "TriggeredTrap", "TriggeredTrap" }, traps.Where (t => t.transform.position.x < 9 || t.transform.position.y == 0).Select (t => t.tag));
		meat.catchPercent = 1;
		FoxController fox = CampSave.Find<FoxController> ("Fox");

		// The fox starts at (9, 8), beyond the berry trap at (9, 5). It must end up destroyed and
		// caught in the meat trap at (9, 2), while the berry trap stays set.
		host.Until (() => fox == null, 10);
		Assert.Equal (TrapController.TrapState.Triggered, meat.state);
		Assert.Equal (TrapController.TrapContents.Fox, meat.caught);
		Assert.Equal ("SetTrap", berries.tag);

		// Each check yields its own loot. The fox trap gives raw fox and a pelt, the squirrel trap
		// a raw rabbit, the ptarmigan trap a raw rabbit and a feather, and the empty trap nothing.
		host.Run ("click " + CampSave.At (9, 2), "wait 5.5");
		Assert.Equal (new[] { InventoryItem.Item.RawFox, InventoryItem.Item.FoxPelt }.OrderBy (i => i), LootBeside (9, 2));
		host.Run ("click " + CampSave.At (7, 2), "wait 1.5");
		Assert.Equal (new[] { InventoryItem.Item.RawRabbit }, LootBeside (7, 2));
		host.Run ("click " + CampSave.At (7, 0), "wait 1.5");
		Assert.Equal (new[] { InventoryItem.Item.RawRabbit, InventoryItem.Item.Feather }.OrderBy (i => i), LootBeside (7, 0));
		host.Run ("click " + CampSave.At (9, 0), "wait 1.5");
		Assert.Empty (LootBeside (9, 0));
		// Every trap that was checked, which is all but the berry trap, is Unset afterwards.
		Assert.All (traps.Where (t => t != berries), t => Assert.Equal ("UnsetTrap", t.tag));
		global::Play.NoErrors ();
	}

	[Fact]
	public void ASnareDroppedFromTheBagCatchesAPtarmiganAndIsPickedUpAgain ()
	{
		// The ptarmigan sits at (-2.5, -1.2), 0.3 above where the snare will be dropped at (-2.5,
		// -1.5).
		GameHost host = new CampSave ("Woodland").Bag (0, InventoryItem.Item.Snare).Put (SaveObject.Object.Ptarmigan, "", -2.5f, -1.2f).Play ();
		HUDController hud = HUDController.instance;
		Transform bird = CampSave.Find<PtarmiganController> ("Ptarmigan").transform;

		// After the click on the player, slot 0 is dragged out and released over (-2.5, -1.5),
		// which drops the snare there and empties the slot.
		host.Run ("click Player", "frames 1", "mousedown InventorySlot0", "frames 1", "mouse " + CampSave.At (-2.5f, -1.5f), "frames 1", "mouseup", "frames 1");
		SnareController snare = CampSave.Find<SnareController> ("Snare");
		Assert.Equal (InventoryItem.Item.Nothing, hud.items [0].item);
		Assert.Equal (SnareController.SnareState.Set, snare.state);
		snare.catchChance = 1;
		// set down beside an animal, it waits for it to leave, or a while
		host.Run ("wait 4");
		// At 4 s the bird is still there. By 5.5 s it has been caught, a raw rabbit and a feather
		// have been dropped, and the snare shows its unset sprite.
		Assert.True (bird != null);
		host.Run ("wait 1.5");
		Assert.True (bird == null);
		Assert.Equal (new[] { InventoryItem.Item.RawRabbit, InventoryItem.Item.Feather }.OrderBy (i => i), CampSave.Dropped ());
		Assert.Equal (SnareController.SnareState.UnSet, snare.state);
		Assert.Equal ("SnareUnset", snare.GetComponent<SpriteRenderer> ().sprite.name);

		// The snare is grabbed at (-2.5, -1.75), a quarter unit below the drop point, and dragged
		// back into slot 0.
		host.Run ("mousedown " + CampSave.At (-2.5f, -1.75f), "frames 1", "mouse InventorySlot0", "frames 1", "mouseup", "frames 2");
		Assert.True (snare == null);
		Assert.Equal (InventoryItem.Item.Snare, hud.items [0].item);
		global::Play.NoErrors ();
	}
}
