using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Fishing at the lake of the lake camp: the rod in summer, the ice hole and ice fishing in winter.
public class FishingTests
{
	/// <summary>
	/// These are short names for the rod, the bait and the fish a catch gives.
	/// </summary>
	const InventoryItem.Item Pole = InventoryItem.Item.FishingPole, Worm = InventoryItem.Item.EarthWorm, Trout = InventoryItem.Item.RawFish;

	// A save of our own in "WoodlandLake" (written through the game's save model) continued from the title. Its camp
	// lists the cells around the cabin as spawned, holding only the given objects; the survivor stands on the shore.
	static GameHost AtLake (bool winter, SaveObject[] objects, params (InventoryItem.Item item, int total)[] bag)
	{
		string dir = Play.NewFolder ();
		// The save is written under a first host on a new folder. A second host on the same folder
		// then plays it.
		Play.Host (false, dir);
		SaveContainer.getAndSetNextSaveFilePath ();
		SaveContainer save = new SaveContainer ();
		save.hunger = 50;
		save.fatigue = 50;
		save.dayNumber = 2;
		save.winter = winter;
		save.campOn = 1;
		// The bag always has 14 slots. Entries of the bag argument fill the first slots, the rest
		// are empty (0, 0), and any entries past 14 are dropped.
		for (int i = 0; i < 14; i++) {
			save.inventoryItems.Add (i < bag.Length ? new SaveInventoryItem ((int)bag [i].item, bag [i].total) : new SaveInventoryItem (0, 0));
		}
		SaveCamp camp = new SaveCamp ();
		camp.name = "WoodlandLake";
		// This gives the 3 by 3 cells from -1 to 1 around the cabin, 9 grid items in all.
		for (int x = -1; x <= 1; x++) {
			for (int y = -1; y <= 1; y++) {
				camp.gridItems.Add (new SaveGridItem (x, y));
			}
		}
		camp.objects.AddRange (objects);
		save.addSaveCamp (camp);
		save.saveMeAsCurrent (new Vector3 (12, -4.6f, 0));

		GameHost host = Play.Host (true, dir);
		host.Until (() => GameObject.Find ("PressEnter") != null, 20);
		// The clicks go from the title to the continued save. The arrival screen is then
		// dismissed, and the test waits until night is over.
		host.Run ("ui PressEnter", "ui ContinueButton", "ui ContinueSlot0", "ui PlayButton");
		host.Until (Camp.ArrivalShown, 30);
		host.Run ("ui ContinueButton");
		host.Until (() => !DayController.instance.night, 5);
		Assert.Equal ("WoodlandLake", Application.loadedLevelName);
		return host;
	}

	// the screen point of a world point
	static string At (float x, float y)
	{
		Vector3 p = Camera.main.WorldToScreenPoint (new Vector3 (x, y, 0));
		return p.x + " " + p.y;
	}

	public static int Count (InventoryItem.Item item)
	{
		return HUDController.instance.items.Where (i => i.item == item).Sum (i => i.total);
	}

	static string Thought ()
	{
		return Play.Find ("ThoughtText").GetComponent<Text> ().text;
	}

	static BobberController Bobber ()
	{
		return Object.FindObjectOfType<BobberController> ();
	}

	// Casts at the point, waits for the bobber to settle, then brings a fish next to the hook (where the fish
	// swims by chance) and waits for its bite.
	static FishController CastAndBite (GameHost host, float x, float y)
	{
		host.Run ("click " + At (x, y));
		host.Until (() => Bobber () != null && Bobber ().hasBaitAndShouldFishAttack (), 5);
		// The first fish found is moved 0.3 to the right of the hook, within reach of the bait.
		FishController fish = Object.FindObjectsOfType<FishController> () [0];
		fish.transform.position = Bobber ().hook.position + new Vector3 (0.3f, 0, 0);
		host.Until (() => Bobber ().hasFishOn (), 3);
		return fish;
	}

	[Fact]
	public void ARodCastUsesAWormAndAHookedFishReeledInGivesARawTrout ()
	{
		// There are two worm stacks, 2 and 1, so 3 worms. Casting uses one, which leaves 2.
		GameHost host = AtLake (false, new SaveObject[0], (Pole, 1), (Worm, 2), (Worm, 1));
		FishController fish = CastAndBite (host, 12, -5.8f);
		Assert.Equal (2, Count (Worm));
		Assert.Equal ("BobberUnderWater", Bobber ().bobberSprite.GetComponent<SpriteRenderer> ().sprite.name);

		// Pressing sets the hook at once, before any frame runs.
		host.Run ("mousedown");
		Assert.True (Bobber ().hookSet);
		host.Until (() => Bobber ().outOfWater, 5);
		Assert.Equal (0, Count (Trout));
		// the trophy: the fish shows out of the water at the rod's tip
		host.Run ("frames 1");
		Assert.True (fish.affectedSprites [0].enabled);
		Assert.StartsWith ("FishAboveWater", fish.affectedSprites [0].sprite.name);
		// The trout reaches the bag only after the bobber is gone and the button is released.
		host.Until (() => Bobber () == null, 4);
		host.Run ("mouseup", "frames 3");
		Assert.Equal (1, Count (Trout));
		// The fish object is destroyed, and a destroyed Unity object compares equal to null.
		Assert.True (fish == null);
		Assert.False (HUDController.instance.performingAction);
		Play.NoErrors ();
	}

	[Fact]
	public void HoldingAHookedFishRaisesTheTensionLettingGoSlackensItAndTooMuchLosesIt ()
	{
		GameHost host = AtLake (false, new SaveObject[0], (Pole, 1), (Worm, 1));
		FishController fish = CastAndBite (host, 12, -8.8f);
		// A weight of 8 lets one second of holding raise the tension above 200.
		fish.fishWeight = 8;
		host.Run ("mousedown", "wait 1");
		float held = Bobber ().stressOnBobber;
		Assert.True (held > 200, "tension " + held);
		host.Run ("mouseup", "wait 0.5");
		Assert.True (Bobber ().stressOnBobber < held - 200, "slack " + Bobber ().stressOnBobber);

		host.Run ("mousedown");
		// Holding on without a break loses the fish, the warning thought shows, and the line comes
		// in.
		host.Until (() => Bobber ().attackingFish == null, 5);
		host.Until (() => Thought () == "Watch The Tension So You Don't Lose The Fish", 5);
		host.Until (() => Bobber () == null, 10);
		host.Run ("mouseup", "frames 3");
		Assert.Equal (0, Count (Trout));
		Assert.True (fish != null);
	}

	[Fact]
	public void AnEmptyLineReeledInReturnsItsWormABiteNotHeldIsLostAndNoWormNoCast ()
	{
		GameHost host = AtLake (false, new SaveObject[0], (Pole, 1), (Worm, 1));
		host.Run ("click " + At (12, -5.8f));
		host.Until (() => Bobber () != null && Bobber ().hasBaitAndShouldFishAttack (), 5);
		// The only worm is on the hook. Reeling in an empty line puts it back in the bag.
		Assert.Equal (0, Count (Worm));
		host.Run ("mousedown");
		host.Until (() => Bobber () == null, 5);
		host.Run ("mouseup", "frames 3");
		Assert.Equal (1, Count (Worm));

		CastAndBite (host, 12, -5.8f);
		// If the bite is not answered within 2 s, the fish gets away.
		host.Until (() => Bobber ().attackingFish == null, 2);
		Assert.Contains ("Lost The Fish!", Play.Log.ToString ());
		bool bait = Bobber ().hasBait; // the lost fish may have taken the worm
		host.Run ("mousedown");
		host.Until (() => Bobber () == null, 10);
		host.Run ("mouseup", "frames 3");
		Assert.Equal (bait ? 1 : 0, Count (Worm));
		Assert.Equal (0, Count (Trout));

		// Slot 1 held the worms, since the pole is in slot 0.
		HUDController.instance.items [1] = new InventoryItem (); // (set up: no worm left)
		host.Run ("click " + At (12, -5.8f));
		host.Until (() => Thought () == "You Need Earth Worms", 5);
		Assert.Null (Bobber ());
		Assert.False (HUDController.instance.performingAction);
	}

	static string Pose ()
	{
		return Play.Find ("PlayerSprite").GetComponent<SpriteRenderer> ().sprite.name;
	}

	[Fact]
	public void TheAxeMakesAHoleInTheFrozenLakeEachClickChopsItOpenAtAnEnergyCostAndItClosesByNightAndSummer ()
	{
		GameHost host = AtLake (true, new SaveObject[0], (InventoryItem.Item.Axe, 1));
		// With the winter save, the lake's collider is a trigger.
		Assert.True (LakeController.instance.coll.isTrigger);
		host.Run ("click " + At (12, -6.8f), "frames 1");
		IceHoleController hole = Object.FindObjectOfType<IceHoleController> ();
		Assert.Equal (new Vector3 (12, -6.8f, 0), hole.transform.position);
		Assert.Equal ("ObjectSpawner", hole.transform.parent.name);
		host.Until (() => Thought () == "Tap To Chop Hole", 5);
		Assert.True (Vector3.Distance (Play.Find ("Player").transform.position, hole.transform.position) < 0.6f);
		Assert.Equal (0, hole.state);
		float energy = DayController.instance.fatigue.getValue ();

		// Each click raises the hole's state by 0.25 up to 2, so 8 clicks open it and end the
		// action. The cap of 10 keeps the loop bounded.
		int clicks = 0;
		while (HUDController.instance.performingAction && clicks < 10) {
			host.Run ("click " + At (12, -6.8f), "wait 0.4");
			clicks++;
			Assert.Equal (Mathf.Min (2, clicks * 0.25f), hole.state);
		}
		Assert.Equal (8, clicks);
		Assert.Equal ("IceHole2", hole.GetComponent<SpriteRenderer> ().sprite.name);
		// each chop 0.5 and the action 1, a quarter more in winter
		Assert.Equal (energy - 6.25f, DayController.instance.fatigue.getValue (), 2);

		// the night's call closes it a step (a night runs 200 s); summer takes it away
		DayController.instance.setDayOver ();
		// The end of the day closes the hole from 2 to 1, and at 1 it is no longer open.
		Assert.Equal (1, hole.state);
		Assert.Equal ("IceHole1", hole.GetComponent<SpriteRenderer> ().sprite.name);
		Assert.False (hole.isOpen ());
		ObjectSpawner.instance.changeSeason (SeasonObject.Season.Summer);
		host.Run ("frames 2");
		// The season change removes the hole within two frames.
		Assert.True (hole == null);
		Play.NoErrors ();
	}

	static GameHost AtIceHole ()
	{
		// The hole is saved with state "2", so it starts open.
		GameHost host = AtLake (true, new[] { new SaveObject ((int)SaveObject.Object.IceHole, "2", new Vector3 (12, -6.8f, 0)) }, (Pole, 1));
		Assert.True (Object.FindObjectOfType<IceHoleController> ().isOpen ());
		host.Run ("click " + At (12, -6.8f));
		// the line twitches: the pole's pose for a pull of 500
		host.Until (() => Pose ().Contains ("Cast") && Pose ().EndsWith ("2"), 12);
		Assert.False (HUDController.instance.iceFishingDisplay.activeSelf);
		host.Run ("mousedown", "frames 1");
		// The ice fishing display shows only once the button is held.
		Assert.True (HUDController.instance.iceFishingDisplay.activeSelf);
		return host;
	}

	[Fact]
	public void AnIceFishHookedAndReeledInWithAnEyeOnTheTensionFlopsOutAsARawTrout ()
	{
		GameHost host = AtIceHole ();
		Text distance = Play.Find ("IceFishingDistance").GetComponent<Text> ();
		Assert.NotEqual ("0M", distance.text);
		// reel in until the pole bends to its last pose, then ease off for a moment
		for (int i = 0; i < 900 && HUDController.instance.performingAction; i++) {
			Assert.True (HUDController.instance.iceFishingDisplay.activeSelf);
			if (Pose ().EndsWith ("3")) {
				host.Run ("mouseup", "wait 0.5");
			} else {
				host.Run ("mousedown");
			}
		}
		host.Run ("mouseup");
		Assert.Equal ("0M", distance.text);
		Assert.False (HUDController.instance.iceFishingDisplay.activeSelf);
		Assert.True (Play.Find ("FloppingFish").GetComponent<SpriteRenderer> ().enabled);
		Assert.Equal (0, Count (Trout));
		// The flopping fish shows for a while before the trout is added to the bag.
		host.Run ("wait 2.2");
		Assert.Equal (1, Count (Trout));
		Play.NoErrors ();
	}

	[Fact]
	public void AnIceFishLeftOnASlackLineAtFullDistanceIsLost ()
	{
		GameHost host = AtIceHole ();
		host.Run ("mouseup");
		Text distance = Play.Find ("IceFishingDistance").GetComponent<Text> ();
		// The distance reads as a whole number followed by "M".
		int start = int.Parse (distance.text.TrimEnd ('M'));
		host.Run ("wait 4");
		// On a slack line the distance grows by 1 M a second, and the fish is lost at 5 M past the
		// start.
		Assert.Equal ((start + 4) + "M", distance.text);
		host.Until (() => !HUDController.instance.iceFishingDisplay.activeSelf, 8);
		Assert.Equal ((start + 5) + "M", distance.text);
		// still fishing: the next bite is awaited
		Assert.True (HUDController.instance.performingAction);
		host.Run ("wait 3");
		Assert.Equal (0, Count (Trout));
		Assert.False (Play.Find ("FloppingFish").GetComponent<SpriteRenderer> ().enabled);
	}
}
