using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BearTests
{
	// Alpine from a save; every grid cell the survivor crosses brings the bear (its chance set to certain)
	static GameHost ToTheBear (CampSave save, out BearController bear)
	{
		GameHost host = save.Play ();
		BearSpawnerController spawner = Object.FindObjectOfType<BearSpawnerController> ();
		typeof(BearSpawnerController).GetField ("chanceToSpawnInAlpine", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (spawner, 1f);
		host.Run ("axis Horizontal 1", "frames 3", "axis Horizontal 0");
		host.Until (() => Object.FindObjectOfType<BearController> () != null, 2);
		bear = Object.FindObjectOfType<BearController> ();
		return host;
	}

	static void Walk (GameHost host, Vector2 dir, float seconds)
	{
		// Invariant culture keeps a point, not a comma, in the numbers of the commands.
		host.Run ("axis Horizontal " + dir.x.ToString (CultureInfo.InvariantCulture), "axis Vertical " + dir.y.ToString (CultureInfo.InvariantCulture),
			"wait " + seconds.ToString (CultureInfo.InvariantCulture), "axis Horizontal 0", "axis Vertical 0");
	}

	// After the camera has shown the bear: towards it until it notices the survivor.
	static void Approach (GameHost host, BearController bear)
	{
		Transform player = HUDController.instance.player;
		host.Until (() => HUDController.instance.playerController.canControl, 10);
		// This makes at most 60 half-second walks (30 s) and stops once the survivor is within
		// playerStopRoarDistance.
		for (int i = 0; i < 60 && Vector2.Distance (player.position, bear.transform.position) > bear.playerStopRoarDistance; i++) {
			Walk (host, (bear.transform.position - player.position).normalized, 0.5f);
		}
	}

	[Fact]
	public void WalkingUpToTheBearGetsTheSurvivorMauled ()
	{
		CampSave save = new CampSave ("Alpine").Bag (0, InventoryItem.Item.Trap).Bag (1, InventoryItem.Item.Pebble, 5).Bag (2, InventoryItem.Item.Axe)
			.Bag (9, InventoryItem.Item.FoxHat).Bag (10, InventoryItem.Item.DeerJacket).Bag (11, InventoryItem.Item.Stick, 2);
		save.save.hasBackpackAddOn = true;
		BearController bear;
		GameHost host = ToTheBear (save, out bear);
		HUDController hud = HUDController.instance;
		Transform player = hud.player;
		// Control is taken away as soon as the bear appears.
		Assert.False (hud.playerController.canControl);

		// the camera shows the bear to its music, then comes back
		host.Until (() => hud.playerController.canControl, 10);
		Assert.StartsWith ("Bear", SoundController.instance.audioSource.clip.name);
		Approach (host, bear);
		host.Run ("frames 2");
		Assert.False (hud.playerController.canControl);
		// The bear shows a sprite whose name starts with BearStand or BearGrowl.
		Assert.Matches ("^Bear(Stand|Growl)", bear.GetComponentInChildren<SpriteRenderer> ().sprite.name);
		Assert.True (SoundController.instance.getIsGrowlingSound ());
		host.Run ("wait 1");
		Assert.True (hud.playerController.canControl);

		Walk (host, (bear.transform.position - player.position).normalized, 1);
		// it charges: the screen goes black, and comes back on the survivor on the couch
		Canvas black = DayController.instance.sleepContent.GetComponent<Canvas> ();
		host.Until (() => black.enabled, 10);
		Assert.True (bear == null);
		host.Until (() => !black.enabled, 10);
		Assert.Equal ("MaleCouch", hud.playerController.playerRenderer.sprite.name);
		Assert.False (hud.playerController.canControl);
		host.Until (() => hud.playerController.canControl, 3);
		// The mauling damages three fatigue segments.
		Assert.Equal (3, DayController.instance.fatigue.getDamagedBars ());
		Assert.Equal (InventoryItem.Item.DamagedHat, hud.items [9].item);
		Assert.Equal (InventoryItem.Item.DamagedJacket, hud.items [10].item);
		Assert.Equal (InventoryItem.Item.Axe, hud.items [2].item);
		// The trap slot and the pebble slot are emptied, and the satchel is lost. The axe stays.
		Assert.Equal (InventoryItem.Item.Nothing, hud.items [0].item);
		Assert.Equal (InventoryItem.Item.Nothing, hud.items [1].item);
		Assert.False (hud.hasBackPackAddOn);
		InventoryItem.Item[] dropped = CampSave.Dropped ();
		Assert.DoesNotContain (InventoryItem.Item.Trap, dropped);
		// the trap broken into its parts, the pebbles and the satchel's sticks scattered (a fifth of the pieces lost)
		Assert.Subset (new HashSet<InventoryItem.Item> { InventoryItem.Item.BigRock, InventoryItem.Item.Stick, InventoryItem.Item.Pebble, InventoryItem.Item.Nothing }, new HashSet<InventoryItem.Item> (dropped));
		// Between one and all five of the pebbles reach the ground.
		Assert.InRange (dropped.Count (i => i == InventoryItem.Item.Pebble), 1, 5);
		global::Play.NoErrors ();
	}

	[Fact]
	public void DeerMeatDroppedNearTheBearIsEatenAndTheBearLeaves ()
	{
		BearController bear;
		GameHost host = ToTheBear (new CampSave ("Alpine").Bag (0, InventoryItem.Item.RawDeerMeet).Bag (1, InventoryItem.Item.RawDeerMeet), out bear);
		HUDController hud = HUDController.instance;
		Transform player = hud.player;
		Approach (host, bear);
		// standing still gets a swipe (set certain here), unless there is food worth it
		typeof(BearController).GetField ("playerStandStillChanceToGetMauled", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (bear, 1f);
		host.Run ("wait 1.2");
		// two pieces on the ground
		Vector2[] spots = { (Vector2)player.position + new Vector2 (-1.5f, -1.5f), (Vector2)player.position + new Vector2 (-1.5f, 0.3f) };
		for (int i = 0; i < spots.Length; i++) {
			// Clicking the survivor opens the bag. Slot i is then dragged to its spot on the
			// ground.
			host.Run ("click Player", "frames 1", "mousedown InventorySlot" + i, "frames 1", "mouse " + CampSave.At (spots [i].x, spots [i].y), "frames 1", "mouseup", "frames 1");
		}
		InventoryItemIndex[] meats = Object.FindObjectsOfType<InventoryItemIndex> ().Where (d => d.item.item == InventoryItem.Item.RawDeerMeet).ToArray ();
		// The piece farther from the bear is kept as meat, and the other one as near.
		InventoryItemIndex meat = meats.OrderBy (d => Vector2.Distance (d.transform.position, bear.transform.position)).Last ();
		Vector3 near = meats.Single (d => d != meat).transform.position;
		// A piece with no parent lies on the ground, outside the bag.
		Assert.Null (meat.transform.parent);
		// the bear comes for the nearer piece; the survivor picks it up before it gets there: it eats the other
		host.Until (() => global::Play.Log.ToString ().Contains ("Maul The Player!"), 10);
		// Two frames after the maul log, the nearer piece is clicked to pick it up.
		host.Run ("frames 2", "click " + CampSave.At (near.x, near.y));
		// Exactly one piece has gone, the one that was picked up.
		host.Until (() => meats.Count (d => d == null) == 1, 2);
		// The bear has not reached the spot of the piece that was taken.
		Assert.True (meat != null && Vector2.Distance (bear.transform.position, near) > 0.5f);
		host.Until (() => meat == null, 10);
		host.Run ("frames 2");
		Assert.Equal ("BearRetreat", SoundController.instance.audioSource.clip.name);
		host.Until (() => bear == null, 10);
		// No fatigue segment is damaged, so the bear never swiped.
		Assert.Equal (0, DayController.instance.fatigue.getDamagedBars ());
		Assert.True (hud.playerController.canControl);
		// its growls end with it
		host.Run ("wait 3");
		Assert.False (SoundController.instance.getIsGrowlingSound ());
		Assert.Empty (Object.FindObjectsOfType<GrowlSound> ());
		global::Play.NoErrors ();
	}
}
