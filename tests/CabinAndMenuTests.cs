/*
 * Two tests drive a camp through GameHost script commands (clicks, UI presses, axes, keys,
 * sliders) and check what each cabin-menu and in-game-menu item does. Both start from InCamp,
 * which continues a save with half-full bars into a running day. Wherever an item should save, the
 * test first sets dayNumber to a fresh value, then reads the save file back with
 * DayNightTests.OnDisk.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The cabin menu and the in-game menu.
public class CabinAndMenuTests
{
	static GameHost InCamp ()
	{
		// Load stops at the arrival screen; this ContinueButton dismisses it, and waiting for the
		// night flag to clear means the day is under way before the test acts.
		GameHost host = DayNightTests.Load (DayNightTests.Save (50, 50));
		host.Run ("ui ContinueButton");
		host.Until (() => !DayController.instance.night, 5);
		return host;
	}

	static bool Shows (string name)
	{
		// Panels are checked by name, so a closed menu is one this lookup no longer finds.
		return GameObject.Find (name) != null;
	}

	[Fact]
	public void TheCabinDoorOpensTheCabinMenuToCloseSaveOpenTheMapOrSleepEarly ()
	{
		GameHost host = InCamp ();
		DayController day = DayController.instance;
		Transform player = Play.Find ("Player").transform;

		// clicked: the survivor walks to the door
		host.Run ("click CabinDoor");
		host.Until (() => Shows ("CabinMenuPanel"), 5);
		host.Run ("ui CabinItem0");
		Assert.False (Shows ("CabinMenuPanel"));
		Assert.False (MainMenuController.instance.isMenuOpen ());

		// walked into
		player.position = new Vector3 (0, 0.5f, 0);
		host.Run ("axis Vertical 1");
		host.Until (() => Shows ("CabinMenuPanel"), 3);
		host.Run ("axis Vertical 0");

		// A new day number just before the save item makes OnDisk prove that this press wrote the
		// file, not an earlier save.
		day.dayNumber = 7;
		host.Run ("ui CabinItem3");
		Assert.False (Shows ("CabinMenuPanel"));
		Assert.Equal (7, DayNightTests.OnDisk ().dayNumber);
		host.Run ("axis Vertical -1", "wait 1", "axis Vertical 0");

		host.Run ("click CabinDoor");
		host.Until (() => Shows ("CabinMenuPanel"), 5);
		day.dayNumber = 8;
		host.Run ("ui CabinItem2");
		Assert.True (MapMapController.getOpen ());
		Assert.Equal (8, DayNightTests.OnDisk ().dayNumber);
		host.Run ("press Escape");
		Assert.False (MapMapController.getOpen ());
		Assert.True (Shows ("CabinMenuPanel"));

		// Sleeping early starts the night: dayNumber goes from 8 to 9, and the night screen's
		// Line1 shows the coming day, "Day 10".
		host.Run ("ui CabinItem1", "wait 1.5");
		Assert.False (Shows ("CabinMenuPanel"));
		Assert.True (day.night);
		Assert.Equal (9, day.dayNumber);
		Assert.Equal ("Day 10", Play.Find ("Line1").GetComponent<Text> ().text);
		Play.NoErrors ();
	}

	[Fact]
	public void TheInGameMenuSavesOpensTheJournalMapHowToAndSettingsAndSavesAndQuits ()
	{
		GameHost host = InCamp ();
		DayController day = DayController.instance;
		Transform player = Play.Find ("Player").transform;

		host.Run ("press Escape");
		Assert.True (Shows ("MainMenuPanel"));
		// With the menu open, movement input is ignored, so the survivor stays at the origin.
		host.Run ("axis Horizontal 1", "frames 5", "axis Horizontal 0");
		Assert.Equal (Vector3.zero, player.position);
		day.dayNumber = 4;
		host.Run ("ui MenuItem0");
		Assert.False (Shows ("MainMenuPanel"));
		Assert.Equal (4, DayNightTests.OnDisk ().dayNumber);

		// the on-screen menu button; the how-to pages, a click each, then the menu again
		host.Run ("click MenuButton");
		Assert.True (Shows ("MainMenuPanel"));
		host.Run ("ui MenuItem4");
		SpriteRenderer page = Play.Find ("ControlsScreen").GetComponent<SpriteRenderer> ();
		Assert.Equal ("HowToMouse0", page.sprite.name);
		// The first page needs two clicks; each later page needs one, and the click after the
		// third page closes the screen.
		host.Run ("click 640 360", "wait 0.5", "click 640 360", "wait 0.5");
		Assert.Equal ("HowToMouse1", page.sprite.name);
		host.Run ("click 640 360", "wait 0.5");
		Assert.Equal ("HowToMouse2", page.sprite.name);
		host.Run ("click 640 360", "wait 0.5");
		Assert.False (Shows ("ControlsScreen"));
		Assert.True (Shows ("MainMenuPanel"));

		// (full on a new install, as the title's first start set them)
		host.Run ("ui MenuItem5");
		Assert.Equal (1f, Play.Find ("MusicSlider").GetComponent<Slider> ().value);
		host.Run ("slider MusicSlider 0.3", "slider FXSlider 0.6");
		// The default of 1 matches the untouched value, so these checks pass only if the sliders
		// wrote the new values.
		Assert.Equal (0.3f, OMOPlayerPrefs.GetFloat ("MusicVolume", 1));
		Assert.Equal (0.6f, OMOPlayerPrefs.GetFloat ("FXVolume", 1));
		host.Run ("press Escape");
		Assert.True (Shows ("MainMenuPanel"));

		host.Run ("ui MenuItem1");
		Assert.True (Shows ("JournalMain"));
		host.Run ("press Escape");
		Assert.True (Shows ("MainMenuPanel"));

		day.dayNumber = 5;
		host.Run ("ui MenuItem2");
		Assert.True (MapMapController.getOpen ());
		Assert.Equal (5, DayNightTests.OnDisk ().dayNumber);
		host.Run ("press Escape");
		Assert.True (Shows ("MainMenuPanel"));
		host.Run ("press Escape");
		Assert.False (MainMenuController.instance.isMenuOpen ());

		// Reopens the menu that the previous Escape closed, to reach the save-and-quit item.
		host.Run ("press Escape");
		day.dayNumber = 6;
		host.Run ("ui MenuItem6");
		Assert.True (host.quit);
		Assert.Equal (6, DayNightTests.OnDisk ().dayNumber);
		Play.NoErrors ();
	}
}
