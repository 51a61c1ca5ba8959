using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Day and night, the wake-up energy, the seasons and death.
public class DayNightTests
{
	// Saves made before the game starts, then the first one continued from the title to its arrival screen.
	// (The player has had the first-day hints, so that the thoughts of the night are the ones shown.)
	public static GameHost Load (params SaveContainer[] saves)
	{
		string dir = Play.NewFolder ();
		// This first host, not started, writes the prefs and the saves into the folder. The
		// started host below reads them from there.
		Play.Host (false, dir);
		foreach (string nudge in new[] { "Performed_Action", "Open_Inventory", "Eat_Food", "Change_Equip", "Craft_Open" }) {
			// Marking the hints as already shown keeps them from replacing the night's thoughts.
			OMOPlayerPrefs.SetInt ("NUDGE_" + nudge, 1);
		}
		foreach (SaveContainer s in saves) {
			// Each save needs a new file path, or it would overwrite the one before.
			SaveContainer.getAndSetNextSaveFilePath ();
			s.saveMeAsCurrent (new Vector3 (s.playerPositionX, s.playerPositionY, 0));
		}
		GameHost host = Play.Host (true, dir);
		// Fourteen seconds pass before PressEnter is used.
		host.Run ("wait 14", "ui PressEnter", "wait 1");
		ContinueFirst (host);
		return host;
	}

	static void ContinueFirst (GameHost host)
	{
		host.Run ("ui ContinueButton", "ui ContinueSlot0", "ui PlayButton");
		// Both conditions hold only on the arrival screen of the camp.
		host.Until (() => DayController.instance != null && GameObject.Find ("ContinueButton") != null, 20);
	}

	public static SaveContainer Save (float fatigue, float hunger, int day = 0, float x = 0)
	{
		SaveContainer s = new SaveContainer ();
		s.fatigue = fatigue;
		s.hunger = hunger;
		s.dayNumber = day;
		s.playerPositionX = x;
		return s;
	}

	public static SaveContainer OnDisk ()
	{
		// Returns null when the current save has no file.
		string file = Path.Combine (Application.persistentDataPath, "save" + SaveContainer.getCurrentSaveId () + ".json");
		// The save's data are fields, which System.Text.Json skips unless IncludeFields is set.
		return File.Exists (file) ? JsonSerializer.Deserialize<SaveContainer> (File.ReadAllText (file), new JsonSerializerOptions { IncludeFields = true }) : null;
	}

	static string Line1 ()
	{
		return Play.Find ("Line1").GetComponent<Text> ().text;
	}

	// walks right until the energy runs out and the night (or death) begins
	static void WalkToSleep (GameHost host)
	{
		host.Run ("axis Horizontal 1");
		host.Until (() => DayController.instance.night, 5);
		host.Run ("axis Horizontal 0");
	}

	// the rest of the night, its continue, and the bars filling up; the thoughts shown meanwhile
	static List<string> WakeUp (GameHost host, float nightLength)
	{
		// The night runs at time scale 5, so it takes a fifth of its length plus a margin.
		host.Until (() => GameObject.Find ("ContinueButton") != null, nightLength / 5 + 5);
		host.Run ("ui ContinueButton");
		List<string> thoughts = new List<string> ();
		Text shown = Play.Find ("ThoughtText").GetComponent<Text> ();
		host.Until (() => {
			// Each thought is recorded once, and only while it is visible.
			if (shown.color.a > 0 && !thoughts.Contains (shown.text)) {
				thoughts.Add (shown.text);
			}
			return !DayController.instance.night;
		}, 6);
		return thoughts;
	}

	[Fact]
	public void WhenTheEnergyRunsOutTheNightPassesAndTheSurvivorWakesAtTheCabinOnTheNextDaySaved ()
	{
		// A fatigue of 0.01 runs out on the first steps.
		SaveContainer s = Save (0.01f, 50);
		s.fatigueDamaged = 2;
		s.hungerDamaged = 1;
		s.posionedDays = 2;
		GameHost host = Load (s);
		host.Run ("ui ContinueButton", "wait 1");
		DayController day = DayController.instance;
		Transform player = Play.Find ("Player").transform;

		WalkToSleep (host);
		Assert.True (player.position.x > 0);
		float start = Time.time;
		host.Run ("wait 1.5");
		Assert.Equal ("Day 2", Line1 ());
		Assert.NotEqual ("", Play.Find ("Quote").GetComponent<Text> ().text);
		// The night runs five times faster.
		Assert.Equal (5f, Time.timeScale);
		host.Until (() => GameObject.Find ("ContinueButton") != null, 60);
		// the fade in (1 s), then the night's 200 s five times faster (~1200 frames, the one full night of the tests)
		Assert.InRange (Time.time - start, 1 + day.nightLength, 2 + day.nightLength);
		Assert.Equal (1f, Time.timeScale);

		// the night's rules: at the cabin, one damaged segment healed on each bar, a day of poison gone;
		// energy 0 + 3 segments for a full stomach
		Assert.Equal (Vector3.zero, player.position);
		SaveContainer saved = OnDisk ();
		// The saved dayNumber is 1 while the screen reads "Day 2".
		Assert.Equal (1, saved.dayNumber);
		// A full stomach gives three segments of 10: 0 + 30 = 30.
		Assert.Equal (30, saved.fatigue, 1);
		Assert.Equal (1, saved.fatigueDamaged);
		Assert.Equal (0, saved.hungerDamaged);
		Assert.Equal (1, saved.posionedDays);
		Assert.Equal (0f, saved.playerPositionX);

		Assert.Contains ("A Fire Would Be Nice To Stay Warm", WakeUp (host, 0));
		Assert.Equal (30, day.fatigue.getValue (), 1);
		Assert.True (day.playerController.canControl);
		Play.NoErrors ();
	}

	[Fact]
	public void WakeUpEnergyComesFromTheFireTheStomachAndABlanketAndIsHalvedByTheWalkBack ()
	{
		// The survivor starts at x 61, far from camp, with hunger 15.
		GameHost host = Load (Save (0.01f, 15, 0, 61));
		host.Run ("ui ContinueButton", "wait 1");
		DayController day = DayController.instance;
		// A two-second night keeps the rest of the test short.
		day.nightLength = 2;

		// far from camp, no fire, a nearly empty stomach (1 segment), no blanket: (0 + 10) / 2
		WalkToSleep (host);
		Assert.Contains ("A Fire Would Be Nice To Stay Warm", WakeUp (host, 2));
		Assert.Equal (5, day.fatigue.getValue (), 1);

		// at camp, a fire lit all night (half the bar), half a stomach (2 segments) and a blanket (15 %)
		FireController fire = day.fire;
		fire.addLog (1);
		fire.addLog (1);
		fire.addLog (1);
		fire.startFire ();
		day.hudController.items [5] = new InventoryItem (InventoryItem.Item.Blanket, 1);
		day.hunger.setValue (35);
		day.fatigue.setValue (0.01f);
		WalkToSleep (host);
		Assert.DoesNotContain ("A Fire Would Be Nice To Stay Warm", WakeUp (host, 2));
		// The survivor sleeps at camp, so nothing is halved: 60 / 2 + 2 × 10 + 15 % of 60 = 30 +
		// 20 + 9 = 59.
		Assert.Equal (60 / 2 + 20 + 60 * 0.15f, day.fatigue.getValue (), 1);
	}

	[Fact]
	public void EveryFifthDayTheSeasonFlipsFreezingTheLakeAndWinterWalkingCostsMoreUnlessDressedOrByAFire ()
	{
		SaveContainer s = Save (0.01f, 59, 2);
		// Camp 1 is WoodlandLake in CampSave's list.
		s.campOn = 1;
		GameHost host = Load (s);
		host.Run ("ui ContinueButton", "wait 1");
		DayController day = DayController.instance;
		day.nightLength = 2;
		LakeController lake = Object.FindObjectOfType<LakeController> ();
		Assert.False (lake.coll.isTrigger);

		// the day before: a thought that winter is coming
		WalkToSleep (host);
		Assert.Contains ("It's getting chilly, winter is coming soon.", WakeUp (host, 2));
		Assert.Equal (3, day.dayNumber);
		Assert.Equal (SeasonObject.Season.Summer, day.season);

		// the fifth day, to bed early from the cabin
		host.Run ("click CabinDoor");
		host.Until (() => GameObject.Find ("CabinItem1") != null, 5);
		host.Run ("ui CabinItem1");
		host.Until (() => GameObject.Find ("ContinueButton") != null, 10);
		// Sleeping from day 3 to day 4, shown as Day 5, turns the season to winter and saves it.
		Assert.Equal (SeasonObject.Season.Winter, day.season);
		Assert.True (OnDisk ().winter);
		// Entry 1 of seasonColors is the winter colour.
		Assert.Equal (ObjectSpawner.instance.seasonColors [1], Camera.main.backgroundColor);
		Assert.Equal ("Lake_Winter", lake.affectedSprites [0].sprite.name);
		// The frozen lake's collider becomes a trigger, so it no longer blocks the way.
		Assert.True (lake.coll.isTrigger);
		Assert.EndsWith ("Winter", Object.FindObjectOfType<TreeController> ().GetComponent<SpriteRenderer> ().sprite.name);
		WakeUp (host, 0);

		// walking energy per unit and pound: +25 %, +12.5 % in a hat, none in a jacket, +12.5 % by a lit fire
		Assert.Equal (1.25f, WalkCost (host, new Vector3 (0, -6, 0)), 2);
		day.hudController.items [9] = new InventoryItem (InventoryItem.Item.FoxHat, 1);
		Assert.Equal (1.125f, WalkCost (host, new Vector3 (0, -6, 0)), 2);
		day.hudController.items [9] = new InventoryItem (InventoryItem.Item.DeerJacket, 1);
		Assert.Equal (1f, WalkCost (host, new Vector3 (0, -6, 0)), 2);
		day.hudController.items [9] = new InventoryItem ();
		day.fire.addLog (1);
		day.fire.startFire ();
		// The walk starts from (-1, -2.5), beside the lit fire.
		Assert.Equal (1.125f, WalkCost (host, new Vector3 (-1, -2.5f, 0)), 2);
	}

	static float WalkCost (GameHost host, Vector3 from)
	{
		DayController day = DayController.instance;
		PlayerController pc = day.playerController;
		pc.transform.position = from;
		// Two frames let the moved survivor settle before the measurement.
		host.Run ("frames 2");
		day.fatigue.setValue (50);
		float distance = pc.totalDailyDistance;
		host.Run ("axis Horizontal 1", "frames 8", "axis Horizontal 0");
		float units = (pc.totalDailyDistance - distance) / pc.feetPerUnit;
		// Energy spent is divided by the summer cost of the walk. energyPerUnitPerPound is
		// negative, so it is negated. A result of 1 means no winter extra.
		return (50 - day.fatigue.getValue ()) / (units * -pc.energyPerUnitPerPound * day.hudController.getWeight ());
	}

	[Fact]
	public void SleepingTooHungryOrLoadingASaveWithNoEnergyLeftShowsDeathThenDeletesTheSaveForTheTitle ()
	{
		// Only the first of the two saves is continued.
		GameHost host = Load (Save (50, 40), Save (0.01f, 10));
		host.Run ("ui ContinueButton", "wait 1");

		// no energy left, saved on the way back to the title; loading it is death
		DayController.instance.fatigue.setValue (-1);
		host.Run ("press Escape", "ui MenuItem3");
		host.Until (() => Application.loadedLevelName == "MainMenu", 5);
		Assert.Equal (-1f, OnDisk ().fatigue);
		host.Run ("wait 1");
		ContinueFirst (host);
		Assert.Equal (DayController.instance.deathJourneyText1, Line1 ());
		Assert.Equal ("YouAreDead", Play.Find ("Loading").GetComponent<Image> ().sprite.name);
		host.Run ("ui ContinueButton");
		host.Until (() => Application.loadedLevelName == "MainMenu", 5);
		// Dying deletes the dead save, leaving the other one.
		Assert.Single (SaveContainer.getSaves ());

		// to bed with too little food
		host.Run ("wait 1");
		ContinueFirst (host);
		host.Run ("ui ContinueButton", "wait 1");
		WalkToSleep (host);
		// Hunger 10 is too little to survive the night.
		Assert.True (DayController.instance.dead);
		host.Until (() => GameObject.Find ("ContinueButton") != null, 5);
		Assert.Equal (DayController.instance.deathJourneyText1, Line1 ());
		host.Run ("ui ContinueButton");
		host.Until (() => Application.loadedLevelName == "MainMenu", 5);
		Assert.Empty (SaveContainer.getSaves ());
		Assert.Empty (Directory.GetFiles (Application.persistentDataPath, "save*"));
		Play.NoErrors ();
	}
}
