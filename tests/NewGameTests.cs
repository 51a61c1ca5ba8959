/*
 * Plays the title through the female pick and the intro to the survivor in Woodland, and checks
 * that the save is written only after the arrival's Continue. The second class checks the
 * spawner's grid of cells: a cell is filled once when the player comes near, and nothing but
 * scattered objects lies in a no-spawn zone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NewGameTests
{
	[Fact]
	public void ANewGameGoesThroughTheIntroToTheSurvivorInWoodlandAndSavesIt ()
	{
		GameHost host = Play.Host ();
		// The second press on the gender button, as Camp.NewGame does for any gender but male,
		// goes on to the intro.
		host.Run ("wait 14", "ui PressEnter", "wait 1", "ui NewGameButton", "ui FemaleButton", "ui FemaleButton");
		Assert.Equal (1, OMOPlayerPrefs.GetInt ("PlayerSelectedGender", 0));
		host.Run ("wait 5");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.StartsWith ("HeroineWalk", Play.Find ("CutSceneHero").GetComponent<SpriteRenderer> ().sprite.name);
		host.Until (() => Application.loadedLevelName == "Woodland", 20);
		host.Until (Camp.ArrivalShown, 20);
		Assert.Equal ("Day 1", Play.Find ("Line1").GetComponent<UnityEngine.UI.Text> ().text);
		// No save exists before the arrival screen is continued.
		Assert.Empty (SaveContainer.getSaves ());
		host.Run ("ui ContinueButton", "wait 2");
		Assert.False (DayController.instance.night);
		Assert.Equal (1, Object.FindObjectOfType<PlayerController> ().gender);
		Assert.True (Object.FindObjectsOfType<TreeController> ().Length > 10);
		Assert.Single (SaveContainer.getSaves ());
		Play.NoErrors ();
	}
}

public class SpawnRuleTests
{
	[Fact]
	public void NothingSpawnsInANoSpawnZoneAndACellSpawnsOnceWhenThePlayerComesNear ()
	{
		GameHost host = Camp.NewGame ();
		ObjectSpawner spawner = ObjectSpawner.instance;
		Assert.Equal (9, spawner.grid.Count);
		// Cell (2,0) is not filled at the start; moving the player to x 40 brings it near.
		Assert.DoesNotContain (new Vector2 (2, 0), spawner.grid);
		int spawned = spawner.transform.childCount;

		Transform player = GameObject.Find ("Player").transform;
		player.position = new Vector3 (40, 0, 0);
		host.Until (() => !spawner.loading && spawner.grid.Contains (new Vector2 (2, 0)), 60);
		// Three cells are added, each only once.
		Assert.Equal (12, spawner.grid.Count);
		Assert.Equal (spawner.grid.Count, spawner.grid.Distinct ().Count ());
		Assert.True (spawner.transform.childCount > spawned);

		player.position = new Vector3 (0, 0, 0);
		host.Run ("wait 1");
		// Going back fills nothing more: the grid keeps its 12 cells.
		Assert.Equal (12, spawner.grid.Count);

		NoSpawnController[] zones = Object.FindObjectsOfType<NoSpawnController> ();
		Assert.NotEmpty (zones);
		// (flowers and rocks scatter up to patchSize around a patch's centre, which is what the rule checks; the scene
		// places the food cache)
		foreach (Transform obj in spawner.transform) {
			if (obj.name.StartsWith ("Flower") || obj.name.StartsWith ("Rock") || obj.name.StartsWith ("FlintRock") || obj.name.StartsWith ("FoodCache")) {
				continue;
			}
			// A zero direction returns the colliders at the object's own point, which isInNoSpawn
			// takes with the position.
			RaycastHit2D[] hits = Physics2D.RaycastAll (obj.position, Vector2.zero);
			Assert.False (zones.Any (z => z.isInNoSpawn (obj.position, hits)), obj.name + " at " + obj.position);
		}
	}
}
