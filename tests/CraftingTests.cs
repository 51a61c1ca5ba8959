// Crafting (HUDController, CraftingOutputController, Recipe): the parts in the three crafting slots show the
// recipe's output; pressing it takes the parts and drags the new item out. Map pack recipes ask for the pack.
using UnityEngine;
using Xunit;
using Item = InventoryItem.Item;

public class CraftingTests
{
	[Fact]
	public void ABigRockLiftedFromTheGroundAndThreeSticksMakeATrap ()
	{
		GameHost host = Camp.NewGame ();
		HUDController hud = HUDController.instance;
		hud.items [4] = new InventoryItem (Item.Stick, 4);
		// The rock lies on the ground at (1.5, -1.5).
		Transform rock = Object.Instantiate (hud.bigRockPrefab, new Vector3 (1.5f, -1.5f, 0), Quaternion.identity);
		Vector3 at = Camera.main.WorldToScreenPoint (rock.position);

		// pressed, the rock opens the bag and is carried into a slot
		host.Run ("mousedown " + at.x + " " + at.y, "mouse InventorySlot3", "mouse InventorySlot3", "mouseup InventorySlot3", "frames 2");
		Assert.True (hud.open);
		Assert.Equal (Item.BigRock, hud.items [3].item);
		Assert.True (rock == null);

		// carried over the crafting button, the rock opens the crafting row, and goes in its first slot
		host.Run ("mousedown InventorySlot3", "mouse CraftingButton", "mouse CraftingButton", "mouse InventorySlot26", "mouse InventorySlot26", "mouseup InventorySlot26", "frames 4");
		Assert.True (hud.open && hud.craftingMenuOpen);
		InventoryTests.Drag (host, "InventorySlot4", "InventorySlot27");
		Assert.Equal (Item.BigRock, hud.craftingSlots [0].item);
		// All four sticks go into the second crafting slot.
		Assert.Equal (4, hud.craftingSlots [1].total);
		Assert.True (Play.Find ("CraftingOutput").GetComponent<SpriteRenderer> ().enabled);
		Assert.Equal ("ItemTrap", InventoryTests.Sprite ("CraftingOutput"));

		InventoryTests.Drag (host, "CraftingOutput", "InventorySlot5");
		Assert.Equal (Item.Trap, hud.items [5].item);
		Assert.Equal (Item.Nothing, hud.craftingSlots [0].item);
		// The trap recipe takes three of the four sticks, leaving 1.
		Assert.Equal (1, hud.craftingSlots [1].total);
		Assert.False (Play.Find ("CraftingOutput").GetComponent<SpriteRenderer> ().enabled);

		// a click on the empty ground closes the bag; the stick left in the crafting row goes back into it
		host.Run ("click 100 100", "frames 2");
		Assert.False (hud.open);
		Assert.Equal (Item.Nothing, hud.craftingSlots [1].item);
		// The leftover stick returns to the first free slot, slot 3, which the rock left.
		Assert.Equal (Item.Stick, hud.items [3].item);

		// the stick put back in the crafting row, and the bag filled up: on closing, the survivor drops it
		host.Run ("button Inventory 1", "button Inventory 0", "frames 1", "click CraftingButton", "frames 1");
		InventoryTests.Drag (host, "InventorySlot3", "InventorySlot26");
		// Every empty slot among the first 11 is filled, so the stick has no room left in the bag.
		for (int i = 0; i < 11; i++) {
			if (hud.items [i].item == Item.Nothing) {
				hud.items [i] = new InventoryItem (Item.Log, 1);
			}
		}
		host.Run ("click 100 100", "frames 2");
		Assert.Equal (new[] { Item.Stick }, CampSave.Dropped ());
		Play.NoErrors ();
	}

	[Fact]
	public void AMapPackRecipeAsksForThePackUntilItIsBoughtAndTheSatchelAddsThreeSlots ()
	{
		GameHost host = Camp.NewGame ();
		// The purchase state is static, so it is reset afterwards; other tests then start unpaid.
		try {
			HUDController hud = HUDController.instance;
			hud.items [3] = new InventoryItem (Item.SheepSkin, 2);
			hud.items [4] = new InventoryItem (Item.Rope, 1);
			host.Run ("button Inventory 1", "button Inventory 0", "frames 1", "click CraftingButton", "frames 1");
			InventoryTests.Drag (host, "InventorySlot3", "InventorySlot26");
			InventoryTests.Drag (host, "InventorySlot4", "InventorySlot27");
			Assert.Equal ("ItemBackpackAddOn", InventoryTests.Sprite ("CraftingOutput"));

			host.Run ("click CraftingOutput", "frames 2");
			Assert.NotNull (GameObject.Find ("IAPCanvas"));
			// Unpaid, the click shows the offer and leaves the parts in place.
			Assert.Equal (Item.SheepSkin, hud.craftingSlots [0].item);
			host.Run ("ui NoThanksButton");

			// In this setup the pack counts as owned only through this call.
			IAP.testMarkPurchased (IAPController.instance.androidMapPackProductId);
			Assert.False (hud.hasBackPackAddOn);
			InventoryTests.Drag (host, "CraftingOutput", "InventorySlot5");
			Assert.True (hud.hasBackPackAddOn);
			// The satchel does not become a bag item, so slot 5 stays empty.
			Assert.Equal (Item.Nothing, hud.items [5].item);
			Assert.Equal (Item.Nothing, hud.craftingSlots [0].item);
			host.Run ("wait 0.5");
			Assert.True (Play.Find ("Satchel").GetComponent<SpriteRenderer> ().enabled);
			InventoryTests.Drag (host, "InventorySlot0", "InventorySlot12");
			// Slot 12 is one of the slots the satchel adds.
			Assert.Equal (Item.Axe, hud.items [12].item);
			Play.NoErrors ();
		} finally {
			IAP.reset ();
		}
	}
}
