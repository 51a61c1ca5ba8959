/*
 * Drives the fire pit through bag items. Pressing a number key selects bag slot n-1 (press 2 is
 * slot 1, press 5 is slot 4), and clicking the fire then uses that item. Dragging a slot onto the
 * fire uses that slot's item. Chopping trees spends energy, which burns the fire's logs down to
 * embers. Checks read totalLogs, onFire and onEmbers on the fire.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FireTests
{
	[Fact]
	public void TheFireTakesWoodIsLitBurnsDownToEmbersAndOnceTheyAreColdAFireBowLightsIt ()
	{
		GameHost host = Camp.NewGame ();
		HUDController hud = HUDController.instance;
		FireController fire = FireController.instance;
		hud.items [3] = new InventoryItem (InventoryItem.Item.Stick, 1);
		hud.items [4] = new InventoryItem (InventoryItem.Item.Log, 4);
		hud.items [5] = new InventoryItem (InventoryItem.Item.FireBow, 1);

		host.Drag (3, fire);
		host.Done ();
		// A stick adds 0.2 of a log.
		Assert.Equal (0.2f, fire.totalLogs, 2);
		Assert.Equal (0, Forage.Count (InventoryItem.Item.Stick));
		host.Run ("press 2");
		host.Click (fire);
		host.Done ();
		Assert.True (fire.onFire);
		// Lighting with slot 1's matches uses one, leaving a single match in the bag.
		Assert.Equal (1, Forage.Count (InventoryItem.Item.Match));

		// a day's energy burns logsPerDay: chopping a tree (4 of 60) burns the stick out, leaving embers
		host.Run ("press 1");
		host.Click (Forage.Nearest<TreeController> ("Tree"));
		host.Done ();
		Assert.False (fire.onFire);
		Assert.True (fire.onEmbers);
		// later, the embers nearly cold: the next chop puts them out
		fire.totalLogs = -1.9f;
		host.Click (Forage.Nearest<TreeController> ("Tree"));
		host.Done ();
		Assert.False (fire.onEmbers);

		host.Run ("press 5");
		host.Click (fire);
		host.Done ();
		// One log from slot 4 put into the cold pit leaves totalLogs at exactly 1, with the fire
		// unlit.
		Assert.Equal (1, fire.totalLogs);
		Assert.False (fire.onFire);
		float energy = DayController.instance.fatigue.getValue ();
		host.Run ("press 6");
		host.Click (fire);
		host.Run ("wait 0.5");
		Assert.Equal ("Tap To Use Fire Bow", Forage.Thought ());
		// Each Return works the bow. The loop stops as soon as the fire lights, giving up after 20
		// presses.
		for (int i = 0; i < 20 && !fire.onFire; i++) {
			host.Run ("press Return");
		}
		host.Done ();
		Assert.True (fire.onFire);
		// Working the bow costs more than 1 energy.
		Assert.True (DayController.instance.fatigue.getValue () < energy - 1);

		// wood up to the maximum: of three more logs the last has no room and stays in the bag
		host.Run ("press 5");
		for (int i = 0; i < 3; i++) {
			host.Click (fire);
			host.Done ();
		}
		// The bag had 4 logs: one went in earlier and two fit now, so the third stays and one log
		// is left.
		Assert.InRange (fire.totalLogs, 2, fire.maxLogs);
		Assert.Equal (1, Forage.Count (InventoryItem.Item.Log));
		Play.NoErrors ();
	}

	[Fact]
	public void RawMeatOnALitFireIsCookedBesideIt ()
	{
		GameHost host = Camp.NewGame ();
		HUDController hud = HUDController.instance;
		FireController fire = FireController.instance;
		hud.items [3] = new InventoryItem (InventoryItem.Item.Log, 1);
		hud.items [4] = new InventoryItem (InventoryItem.Item.RawRabbit, 1);
		hud.items [5] = new InventoryItem (InventoryItem.Item.RawFish, 1);
		// an unlit fire cooks nothing
		host.Run ("press 5");
		host.Click (fire);
		host.Done ();
		// The rabbit stays in the bag while the fire is unlit.
		Assert.Equal (1, Forage.Count (InventoryItem.Item.RawRabbit));

		host.Run ("press 4");
		host.Click (fire);
		host.Done ();
		host.Run ("press 2");
		host.Click (fire);
		host.Done ();
		Assert.True (fire.onFire);
		// The rabbit is cooked by selection and click, while the fish in slot 5 is cooked by
		// dragging.
		host.Run ("press 5");
		host.Click (fire);
		host.Done ();
		host.Drag (5, fire);
		host.Done ();
		Assert.Equal (0, Forage.Count (InventoryItem.Item.RawRabbit) + Forage.Count (InventoryItem.Item.RawFish));
		// Cooked food is dropped at the fire's x plus its collider's half width. The comparison
		// below needs this exact position.
		Vector3 beside = fire.transform.position + new Vector3 (fire.GetComponent<Collider2D> ().bounds.extents.x, 0, 0);
		InventoryItem.Item[] cooked = Object.FindObjectsOfType<InventoryItemIndex> ().Where (d => d.tag == "DroppedItem" && d.transform.position == beside).Select (d => d.item.item).OrderBy (i => i).ToArray ();
		// Both lists are sorted so the order of cooking does not matter.
		Assert.Equal (new[] { InventoryItem.Item.CookedRabbit, InventoryItem.Item.CookedFish }.OrderBy (i => i), cooked);
		Play.NoErrors ();
	}
}
