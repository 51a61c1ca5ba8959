// The inventory (HUDController): the bag's slots 0-8 (equipped by keys 1-9), the two shelves 9-10, the cabin's
// storage 14-25, dragged with the pointer; dropped items picked up by a click.
using System.Linq;
using UnityEngine;
using Xunit;
using Item = InventoryItem.Item;

public class InventoryTests
{
	// Press on one slot, move to another (the pointer rests there a frame), release; the next press comes
	// after the double click time (0.2 s), so that it is a press of its own.
	public static void Drag (GameHost host, string from, string to)
	{
		host.Run ("mousedown " + from, "mouse " + to, "mouse " + to, "mouseup " + to, "frames 4");
	}

	public static string Sprite (string name)
	{
		return Play.Find (name).GetComponent<SpriteRenderer> ().sprite.name;
	}

	static string At (Vector3 world)
	{
		// Screen pixels as "x y", the form the host's click and drag commands take.
		Vector3 p = Camera.main.WorldToScreenPoint (world);
		return p.x + " " + p.y;
	}

	static Item[] Bag ()
	{
		// Index i is slot i.
		return HUDController.instance.items.Select (i => i.item).ToArray ();
	}

	[Fact]
	public void TheBagEquipsMovesSplitsStacksSwapsStoresDropsAndPicksUp ()
	{
		GameHost host = Camp.NewGame ();
		HUDController hud = HUDController.instance;
		// Key n equips slot n - 1. A new bag starts with the axe, two matches and the energy bar.
		host.Run ("press 2", "frames 1");
		Assert.Equal (1, HUDController.equipedIndex);
		Assert.Equal ("ItemMatch", Sprite ("EquipedIcon"));
		Assert.Equal ("2", Play.Find ("EquipedAmount").GetComponent<TextMesh> ().text);
		// The equip button steps to the next slot, from 1 to 2.
		host.Run ("click EquipButton", "frames 2");
		Assert.Equal (2, HUDController.equipedIndex);
		Assert.Equal ("ItemEnergyBar", Sprite ("EquipedIcon"));

		host.Run ("click Player", "frames 1");
		Assert.True (hud.open);
		// Moving onto an empty slot empties the source slot.
		Drag (host, "InventorySlot0", "InventorySlot4");
		Assert.Equal (new[] { Item.Nothing, Item.Match, Item.EnergyBar, Item.Nothing, Item.Axe }, Bag ().Take (5));
		// a double click (two presses within 0.2 s) holds the secondary pointer: one match split off
		host.Run ("click InventorySlot1", "frames 1", "mousedown InventorySlot1", "mouse InventorySlot5", "mouse InventorySlot5", "mouseup InventorySlot5", "frames 4");
		Assert.Equal (1, hud.items [1].total);
		Assert.Equal (Item.Match, hud.items [5].item);
		Drag (host, "InventorySlot5", "InventorySlot1");
		Assert.Equal (2, hud.items [1].total);
		Assert.Equal (Item.Nothing, hud.items [5].item);
		// Onto a slot holding another item, the two swap: the axe goes to 1 and the matches to 4.
		Drag (host, "InventorySlot4", "InventorySlot1");
		Assert.Equal (Item.Axe, hud.items [1].item);
		Assert.Equal (2, hud.items [4].total);
		Assert.Equal (Item.Match, hud.items [4].item);

		// the cabin's storage is near: its slots take the matches
		ExtraInventoryController storage = Play.Find ("CabinStorage").GetComponent<ExtraInventoryController> ();
		// Slot 14 is the storage's first slot, items [0].
		Drag (host, "InventorySlot4", "InventorySlot14");
		Assert.Equal (Item.Match, storage.items [0].item);
		Assert.Equal (Item.Nothing, hud.items [4].item);
		// dropped on the player: back in the bag's first free slot
		Drag (host, "InventorySlot1", "Player");
		Assert.Equal (Item.Axe, hud.items [0].item);
		Assert.Equal (Item.Nothing, hud.items [1].item);

		host.Run ("button Inventory 1", "button Inventory 0", "frames 1");
		Assert.True (hud.open);
		// out of the bag onto the ground: the bag closes and the bar lies there; a click on it fetches it
		Vector3 ground = new Vector3 (1.2f, -1.2f, 0);
		Drag (host, "InventorySlot2", At (ground));
		Assert.False (hud.open);
		Assert.Equal (Item.Nothing, hud.items [2].item);
		InventoryItemIndex dropped = Object.FindObjectsOfType<InventoryItemIndex> ().Single (i => i.item.item == Item.EnergyBar);
		Assert.Equal ("DroppedItem", dropped.tag);
		host.Run ("click " + At (ground));
		// The survivor walks to the bar before taking it, so this waits up to 5 s for the dropped
		// object to go.
		host.Until (() => dropped == null, 5);
		// Slot 1 is the first free one, since the axe went back to slot 0.
		Assert.Equal (Item.EnergyBar, hud.items [1].item);
		Assert.True (Vector3.Distance (Play.Find ("Player").transform.position, ground) < 0.5f);
		Play.NoErrors ();
	}

	[Fact]
	public void AFullBagRefusesAPickUpButStacksWhatItHolds ()
	{
		GameHost host = Camp.NewGame ();
		HUDController hud = HUDController.instance;
		Item[] nine = { Item.Axe, Item.Match, Item.EnergyBar, Item.Stick, Item.Berry, Item.Rope, Item.Fur, Item.Thread, Item.Feather };
		// Slots 0 to 8 are filled and the shelves 9 and 10 left empty, so the bag is full for
		// anything that can't go on a shelf.
		for (int i = 0; i < nine.Length; i++) {
			hud.items [i] = new InventoryItem (nine [i], 1);
		}
		Vector3 log = new Vector3 (1.2f, -1.2f, 0), sticks = new Vector3 (-1.2f, -1.2f, 0);
		hud.createDroppedItem (new InventoryItem (Item.Log, 1), log);
		hud.createDroppedItem (new InventoryItem (Item.Stick, 2), sticks);

		// the shelves are free, but a log can't go on a shelf
		host.Run ("click " + At (log), "wait 2");
		Assert.Equal (nine.Concat (new[] { Item.Nothing, Item.Nothing }), Bag ().Take (11));
		Assert.Contains (Object.FindObjectsOfType<InventoryItemIndex> (), i => i.item.item == Item.Log);
		host.Run ("click " + At (sticks), "wait 3");
		// The stick stack takes both new sticks (1 + 2 = 3) although no slot is free.
		Assert.Equal (3, hud.items [3].total);
		Assert.DoesNotContain (Object.FindObjectsOfType<InventoryItemIndex> (), i => i.item.item == Item.Stick);
		Play.NoErrors ();
	}

	[Fact]
	public void OnlyWhatAShelfHoldsGoesOnTheShelves ()
	{
		GameHost host = Camp.NewGame ();
		HUDController hud = HUDController.instance;
		// A shelf slot holding pebbles, to test swaps both ways.
		hud.items [9] = new InventoryItem (Item.Pebble, 5);
		hud.items [3] = new InventoryItem (Item.FoxHat, 1);
		host.Run ("button Inventory 1", "button Inventory 0", "frames 1");
		Assert.True (hud.open);

		// the pebbles onto the axe: the axe can't go on the shelf, so nothing moves
		Drag (host, "InventorySlot9", "InventorySlot0");
		host.Until (() => Play.Find ("ThoughtText").GetComponent<UnityEngine.UI.Text> ().text == "I Can't Swap That Item Here", 3);
		Assert.Equal (Item.Pebble, hud.items [9].item);
		Assert.Equal (5, hud.items [9].total);
		Assert.Equal (Item.Axe, hud.items [0].item);
		// the hat onto the pebbles: both may go on a shelf, so they swap
		Drag (host, "InventorySlot3", "InventorySlot9");
		Assert.Equal (Item.FoxHat, hud.items [9].item);
		Assert.Equal (Item.Pebble, hud.items [3].item);

		// the axe over the empty shelf shows it red, and the shelf doesn't take it
		host.Run ("mousedown InventorySlot0", "mouse InventorySlot10", "mouse InventorySlot10");
		Assert.True (hud.rightEquipInvalidRenderer.enabled);
		Assert.Equal ("InvalidEquip", hud.rightEquipInvalidRenderer.sprite.name);
		host.Run ("mouseup InventorySlot10", "frames 2");
		Assert.Equal (Item.Nothing, hud.items [10].item);
		Play.NoErrors ();
	}
}
