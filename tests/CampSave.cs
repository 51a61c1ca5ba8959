using System.Globalization;
using System.Linq;
using UnityEngine;

// A camp reached from a save of the test's own making, through the title's Continue: the cells around the camp
// count as spawned, so the world holds only the objects the test puts there; the bag holds what it gives.
public class CampSave
{
	public SaveContainer save = new SaveContainer ();
	SaveCamp camp = new SaveCamp ();

	public CampSave (string name, bool winter = false)
	{
		save.hunger = 60;
		save.fatigue = 60;
		save.dayNumber = 1;
		save.winter = winter;
		// An unknown camp name gives -1.
		save.campOn = System.Array.IndexOf (new[] { "Woodland", "WoodlandLake", "Alpine", "Mountain" }, name);
		for (int i = 0; i < 14; i++) {
			// All 14 bag slots start empty.
			save.inventoryItems.Add (new SaveInventoryItem (0, 0));
		}
		camp.name = name;
		// The 7×7 cells from -3 to 3 around the camp count as spawned.
		for (int x = -3; x <= 3; x++) {
			for (int y = -3; y <= 3; y++) {
				camp.gridItems.Add (new SaveGridItem (x, y));
			}
		}
		// a saved camp holds hundreds of objects, which the spawner restores in batches and finishes after the
		// day has started: grass out of the way makes it up to a batch
		for (int i = 0; i < 500; i++) {
			// Twenty clumps go in each row, filling x -60 to -41 and y -60 to -36.
			camp.objects.Add (new SaveObject ((int)SaveObject.Object.GrassClump, "", new Vector3 (-60 + i % 20, -60 + i / 20, 0)));
		}
		save.addSaveCamp (camp);
	}

	public CampSave Bag (int slot, InventoryItem.Item item, int total = 1)
	{
		save.inventoryItems [slot] = new SaveInventoryItem ((int)item, total);
		return this;
	}

	public CampSave Put (SaveObject.Object what, string attribute, float x, float y)
	{
		camp.objects.Add (new SaveObject ((int)what, attribute, new Vector3 (x, y, 0)));
		return this;
	}

	public GameHost Play ()
	{
		GameHost host = global::Play.Host (false);
		// The save is written before Start, so the title finds a game to continue.
		save.saveMeAsCurrent (Vector3.zero);
		host.Start ();
		host.Until (() => GameObject.Find ("PressEnter") != null, 20);
		host.Run ("ui PressEnter");
		host.Until (() => GameObject.Find ("ContinueButton") != null, 5);
		host.Run ("ui ContinueButton", "ui ContinueSlot0", "ui PlayButton");
		host.Until (Camp.ArrivalShown, 20);
		host.Run ("ui ContinueButton");
		host.Until (() => !DayController.instance.night, 5);
		return host;
	}

	// The screen point "x y" where the camera shows a world point.
	public static string At (float x, float y)
	{
		Vector3 p = Camera.main.WorldToScreenPoint (new Vector3 (x, y, 0));
		// The point is rounded to whole pixels and written in invariant culture for the mouse
		// commands.
		return p.x.ToString ("0", CultureInfo.InvariantCulture) + " " + p.y.ToString ("0", CultureInfo.InvariantCulture);
	}

	public static InventoryItem.Item[] Dropped ()
	{
		// Items with no parent lie on the ground. They are sorted so that tests can compare them
		// in a fixed order.
		return Object.FindObjectsOfType<InventoryItemIndex> ().Where (d => d.transform.parent == null).Select (d => d.item.item).OrderBy (i => i).ToArray ();
	}

	public static T Find<T> (string prefab) where T : Component
	{
		// Instantiated copies carry "(Clone)" in their names. First throws if there is none.
		return Object.FindObjectsOfType<T> ().First (c => c.name == prefab + "(Clone)");
	}
}
