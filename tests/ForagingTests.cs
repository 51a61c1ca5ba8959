using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Clicking and dragging onto world objects in a camp, for the foraging, fire and eating tests.
public static class Forage
{
	// where the camera shows a world point, as "x y" pixels
	public static string At (Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint (world);
		// The invariant culture keeps '.' as the decimal separator, whatever the machine's
		// culture.
		return p.x.ToString (CultureInfo.InvariantCulture) + " " + p.y.ToString (CultureInfo.InvariantCulture);
	}

	// an object is clicked where its collider is (a tree's trunk, a plant's stem)
	public static string At (Component c)
	{
		return At (c.GetComponent<Collider2D> ().bounds.center);
	}

	// the nearest object of a kind (and tag) that shows on the screen
	public static T Nearest<T> (string tag = null) where T : Component
	{
		Vector3 player = GameObject.Find ("Player").transform.position;
		// Only objects at least 40 pixels inside the screen edges count. First throws if none
		// does.
		return Object.FindObjectsOfType<T> ().Where (t => tag == null || t.tag == tag).Where (t => {
			Vector3 p = Camera.main.WorldToScreenPoint (t.transform.position);
			return p.x > 40 && p.y > 40 && p.x < Screen.width - 40 && p.y < Screen.height - 40;
		}).OrderBy (t => Vector3.Distance (t.transform.position, player)).First ();
	}

	public static void Click (this GameHost host, Component c)
	{
		host.Run ("click " + At (c));
	}

	// the action the click started has ended
	public static void Done (this GameHost host, float seconds = 20)
	{
		// One frame runs first, so the action the last command started has begun before the test
		// waits for it to end.
		host.Run ("frames 1");
		host.Until (() => !HUDController.instance.performingAction, seconds);
	}

	// opens the bag (a click on the survivor) and drags the item of a bag slot onto a world object
	public static void Drag (this GameHost host, int slot, Component onto)
	{
		HUDController hud = HUDController.instance;
		// The click on the survivor is made only while the bag is closed.
		if (!hud.open) {
			host.Click (GameObject.Find ("Player").transform);
		}
		// The drag presses on the slot, moves onto the target and releases there.
		host.Run ("mousedown " + At (hud.inventorySlots [slot].position), "mouse " + At (onto), "mouseup " + At (onto));
	}

	public static string Thought ()
	{
		return GameObject.Find ("ThoughtText").GetComponent<UnityEngine.UI.Text> ().text;
	}

	public static int Count (InventoryItem.Item item)
	{
		return HUDController.instance.items.Where (i => i.item == item).Sum (i => i.total);
	}
}

public class ForagingTests
{
	[Fact]
	public void TheAxeChopsATreeToAStumpThatDropsWoodAndTheChopCostsItsEnergy ()
	{
		GameHost host = Camp.NewGame ();
		TreeController tree = Forage.Nearest<TreeController> ("Tree");
		tree.logsOnCutDown = new Vector2 (1, 2); // one log, made certain
		float energy = DayController.instance.fatigue.getValue ();
		host.Run ("click " + Forage.At (tree), "frames 1");
		Assert.True (HUDController.instance.performingAction);
		host.Done ();
		// The tree needs time after the action to fall and drop its wood.
		host.Run ("wait 1.5");
		Assert.Equal ("TreeStump", tree.tag);
		Assert.Equal (tree.stumpSprite, tree.GetComponent<SpriteRenderer> ().sprite);
		InventoryItemIndex[] dropped = Object.FindObjectsOfType<InventoryItemIndex> ();
		// The log must land within 1.5 times offsetFall of the trunk.
		Assert.Contains (dropped, d => d.item.item == InventoryItem.Item.Log && Vector3.Distance (d.transform.position, tree.transform.position) <= tree.offsetFall * 1.5f);
		Assert.All (dropped, d => Assert.Contains (d.item.item, new[] { InventoryItem.Item.Log, InventoryItem.Item.Stick, InventoryItem.Item.Feather }));
		// the tree's fatigue (4), and a little for the walk there
		float spent = energy - DayController.instance.fatigue.getValue ();
		Assert.InRange (spent, tree.fatigue, tree.fatigue + 0.5f);
		Play.NoErrors ();
	}

	[Fact]
	public void AnActionIsRefusedWithoutTheEnergyItCosts ()
	{
		GameHost host = Camp.NewGame ();
		TreeController tree = Forage.Nearest<TreeController> ("Tree");
		// Three is less than the tree's cost of 4. A refusal leaves the tag, the position and the
		// energy untouched.
		DayController.instance.fatigue.setValue (3);
		Vector3 at = GameObject.Find ("Player").transform.position;
		host.Click (tree);
		host.Run ("wait 1");
		Assert.Equal ("I Don't Have Enough Energy", Forage.Thought ());
		Assert.False (HUDController.instance.performingAction);
		Assert.Equal ("Tree", tree.tag);
		Assert.Equal (at, GameObject.Find ("Player").transform.position);
		Assert.Equal (3, DayController.instance.fatigue.getValue ());
	}

	[Fact]
	public void BerriesAndFireweedArePickedIntoTheBagAndARockLiftedInSummerHidesAWorm ()
	{
		GameHost host = Camp.NewGame ();
		Transform player = GameObject.Find ("Player").transform;
		BerryController bush = Object.FindObjectsOfType<BerryController> ().First (b => b.tag == "BerryBush");
		bush.pickTime = new Vector2 (0.3f, 0.3f); // short picking passes, to keep the test fast
		// The survivor is placed 3 to the left of and 1 below the bush, and given two frames
		// before the click.
		player.position = bush.transform.position + new Vector3 (-3, -1, 0);
		host.Run ("frames 2");
		host.Click (bush);
		host.Done (30);
		// One or two berries are picked.
		Assert.InRange (Forage.Count (bush.droppedBerry), 1, 2);
		Assert.Equal ("Bush", bush.tag);
		Assert.Equal (bush.bush, bush.GetComponent<SpriteRenderer> ().sprite);

		FireweedController weed = Object.FindObjectsOfType<FireweedController> ().First ();
		player.position = weed.transform.position + new Vector3 (-3, -1, 0);
		host.Run ("frames 2");
		host.Click (weed);
		host.Done ();
		Assert.True (weed.picked);
		Assert.Equal ("FireweedPicked", weed.GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal (1, Forage.Count (InventoryItem.Item.Fireweed));

		// lifting a rock into the bag: in summer an earthworm comes out (its chance made certain), in winter none
		RockPlaceablePickup[] rocks = Object.FindObjectsOfType<RockPlaceablePickup> ().Where (r => r.item.item == InventoryItem.Item.Pebble).Take (2).ToArray ();
		Vector3 summerRock = rocks [0].transform.position;
		foreach (RockPlaceablePickup rock in rocks) {
			rock.spawnWormChance = 1;
			player.position = rock.transform.position + new Vector3 (2, -1, 0); // (the open bag is on the right)
			string slot = Forage.At (HUDController.instance.inventorySlots [8].position);
			// The rock is carried through a point mid-screen before it reaches slot 8.
			host.Run ("frames 2", "mousedown " + Forage.At (rock), "mouse 800 400", "mouse " + slot, "mouseup " + slot);
			host.Until (() => rock == null, 1);
			// Winter starts after the first rock, so only that rock can give a worm.
			DayController.instance.season = SeasonObject.Season.Winter;
		}
		Assert.Equal (2, Forage.Count (InventoryItem.Item.Pebble));
		// Single requires that exactly one worm came out.
		PlaceablePickup worm = Object.FindObjectsOfType<PlaceablePickup> ().Single (p => p.item.item == InventoryItem.Item.EarthWorm);
		Assert.Equal (summerRock, worm.transform.position);
		Play.NoErrors ();
	}
}
