using System.Linq;
using UnityEngine;
using Xunit;

public class HuntingTests
{
	[Fact]
	public void TheBowHitsWhereClickedAndKillsTheSlingshotScattersAndAMissLeavesItsPebble ()
	{
		GameHost host = new CampSave ("Woodland").Bag (0, InventoryItem.Item.Bow).Bag (1, InventoryItem.Item.Arrow, 2)
			.Bag (2, InventoryItem.Item.SlingShot).Bag (3, InventoryItem.Item.Pebble, 2)
			.Put (SaveObject.Object.Squirrel, "", 3, 0.5f).Play ();
		HUDController hud = HUDController.instance;
		Transform squirrel = CampSave.Find<SquirrelController> ("Squirrel").transform;

		host.Run ("press 1", "click " + CampSave.At (3, 0.5f), "frames 1");
		Transform aim = GameObject.Find ("AimAt(Clone)").transform;
		Assert.Equal (new Vector2 (3, 0.5f), (Vector2)aim.position);
		host.Run ("wait 1.5");
		Assert.True (squirrel == null);
		Assert.True (aim == null);
		Assert.Equal (PlayerController.Direction.Right, hud.playerController.lastDir);
		Assert.Equal (1, hud.items [1].total);
		Assert.Equal (new[] { InventoryItem.Item.RawRabbit }, CampSave.Dropped ());

		host.Run ("press 3", "click " + CampSave.At (-4, 3), "frames 1");
		aim = GameObject.Find ("AimAt(Clone)").transform;
		float spread = Vector2.Distance (aim.position, new Vector2 (-4, 3));
		Assert.True (spread > 0 && spread <= hud.randomAccruacySlingshot, "spread " + spread);
		host.Run ("wait 2");
		Assert.Equal (PlayerController.Direction.Left, hud.playerController.lastDir);
		Assert.Equal (1, hud.items [3].total);
		Assert.Equal (new[] { InventoryItem.Item.RawRabbit, InventoryItem.Item.Pebble }, CampSave.Dropped ());
		global::Play.NoErrors ();
	}
}
