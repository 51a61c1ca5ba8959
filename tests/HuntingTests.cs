/*
 * Plays one hunting round in a new camp. The test fills the bag, walks the survivor left to a
 * storage container and moves its arrowhead into the bag. It then crafts an arrow from stick,
 * feather and arrowhead. Next it shoots a squirrel spawned beside the player with the bow, then
 * fires the slingshot at empty ground. Helpers from other test classes are used for dragging,
 * counting and listing dropped items.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Item = InventoryItem.Item;

public class HuntingTests
{
	// A new player finds the Woodland camp's food cache beside the cabin, takes an arrowhead and crafts an arrow;
	// one shot takes one arrow or pebble, not one from each stack.
	[Fact]
	public void AnArrowMadeFromTheFoodCachesArrowheadHitsWhereClickedAndKillsTheSlingshotScattersAndAMissLeavesItsPebble ()
	{
		GameHost host = Camp.NewGame ();
		HUDController hud = HUDController.instance;
		hud.items [1] = new InventoryItem (Item.Bow, 1);
		hud.items [2] = new InventoryItem (Item.Stick, 1);
		hud.items [3] = new InventoryItem (Item.Feather, 1);
		hud.items [5] = new InventoryItem (Item.SlingShot, 1);
		hud.items [6] = new InventoryItem (Item.Pebble, 2);
		hud.items [7] = new InventoryItem (Item.Pebble, 2);
		hud.items [8] = new InventoryItem (Item.Arrow, 1);
		// Holding the left arrow for a second walks to the container. The Inventory button is
		// pressed and released to open it.
		host.Run ("hold LeftArrow", "wait 1", "release LeftArrow", "button Inventory 1", "button Inventory 0", "frames 1");
		// The nearest container's first three items are thread, an arrowhead and a lure.
		Assert.Equal (new[] { Item.Thread, Item.ArrowHead, Item.FishingLure }, hud.getClosestExtra ().items.Take (3).Select (i => i.item));
		InventoryTests.Drag (host, "InventorySlot15", "InventorySlot4");
		Assert.Equal (Item.ArrowHead, hud.items [4].item);
		host.Run ("click CraftingButton", "frames 1");
		// Stick, feather and arrowhead go into crafting slots 26-28, and the output is dragged
		// into slot 2, emptied by the move of its stick.
		InventoryTests.Drag (host, "InventorySlot2", "InventorySlot26");
		InventoryTests.Drag (host, "InventorySlot3", "InventorySlot27");
		InventoryTests.Drag (host, "InventorySlot4", "InventorySlot28");
		InventoryTests.Drag (host, "CraftingOutput", "InventorySlot2");
		Assert.Equal (Item.Arrow, hud.items [2].item);
		// A click away from the bag closes it before shooting.
		host.Run ("click 100 100", "frames 2");

		Vector3 player = Play.Find ("Player").transform.position;
		Vector3 at = player + new Vector3 (3, 0.5f, 0);
		Transform squirrel = Object.Instantiate (CampWorld.Prefab ("Squirrel"), at, Quaternion.identity);
		host.Run ("press 2", "click " + CampSave.At (at.x, at.y), "frames 1");
		Transform aim = GameObject.Find ("AimAt(Clone)").transform;
		// The bow's aim marker sits exactly on the clicked point, with no spread.
		Assert.Equal ((Vector2)at, (Vector2)aim.position);
		host.Run ("wait 1.5");
		Assert.True (squirrel == null);
		Assert.True (aim == null);
		Assert.Equal (PlayerController.Direction.Right, hud.playerController.lastDir);
		// Two arrows were in the bag and one shot uses only one.
		Assert.Equal (1, FishingTests.Count (Item.Arrow));
		Assert.Equal (new[] { Item.RawRabbit }, CampSave.Dropped ());

		Vector3 miss = player + new Vector3 (-4, 3, 0);
		// Press 6 selects slot 5, the slingshot.
		host.Run ("press 6", "click " + CampSave.At (miss.x, miss.y), "frames 1");
		aim = GameObject.Find ("AimAt(Clone)").transform;
		float spread = Vector2.Distance (aim.position, miss);
		// The slingshot aim is moved off the clicked point by a nonzero amount up to
		// randomAccruacySlingshot.
		Assert.True (spread > 0 && spread <= hud.randomAccruacySlingshot, "spread " + spread);
		host.Run ("wait 2");
		Assert.Equal (PlayerController.Direction.Left, hud.playerController.lastDir);
		// Four pebbles in two stacks minus one shot leaves 3.
		Assert.Equal (3, FishingTests.Count (Item.Pebble));
		Assert.Equal (new[] { Item.RawRabbit, Item.Pebble }, CampSave.Dropped ());
		global::Play.NoErrors ();
	}
}
