using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JournalTests
{
	static string Text (string name)
	{
		return Play.Find (name).GetComponent<Text> ().text;
	}

	static void Drop (InventoryItem.Item item, float x, float y)
	{
		// The name lets the click commands find this object.
		HUDController.instance.createDroppedItem (new InventoryItem (item, 1), new Vector3 (x, y, 0), false).name = "Dropped" + item;
	}

	// Picking up finds an entry, with a thought; the thoughts queue one after another; the journal lists the
	// camp's entries, opens a found one's details (not an unfound one's) and steps through the found ones only;
	// an animal in sight is found too.
	[Fact]
	public void PickingUpOrSeeingFindsTheEntryWhichTheJournalListsAndDetails ()
	{
		GameHost host = Camp.NewGame ();
		Drop (InventoryItem.Item.Stick, 1.5f, 0);
		Drop (InventoryItem.Item.Log, 2.5f, 0);
		host.Run ("click DroppedStick", "wait 1");
		Assert.Equal ("Stick Added To Your Journal!", Text ("ThoughtText"));
		Assert.Equal ("JournalIconStick", Play.Find ("ThoughtIcon").GetComponent<Image> ().sprite.name);
		// A found entry's key reads 1.
		Assert.Equal (1, OMOPlayerPrefs.GetInt ("Stick", 0));
		host.Run ("click DroppedLog", "wait 1");
		Assert.Equal (1, OMOPlayerPrefs.GetInt ("Log", 0));
		// The log's thought waits behind the stick's: still the stick's after 1 s, and the log's
		// after 1.5 s more.
		Assert.Equal ("Stick Added To Your Journal!", Text ("ThoughtText"));
		host.Run ("wait 1.5");
		Assert.Equal ("Log Added To Your Journal!", Text ("ThoughtText"));

		// Items: Axe, Log, Stick, Big Rock, Flint Stone | Feather
		host.Run ("click MenuButton", "ui MenuItem1", "ui JournalItems");
		Assert.Equal (2, GameObject.Find ("JournalContent").transform.childCount);
		// The cells follow the list order: cell 1 is Log, 2 Stick, 3 Big Rock.
		Image logIcon = Play.Find ("JournalCell1").transform.GetChild (0).GetComponent<Image> ();
		Image rockIcon = Play.Find ("JournalCell3").transform.GetChild (0).GetComponent<Image> ();
		Assert.Equal ("JournalIconLog", logIcon.sprite.name);
		// Found entries show white, unfound ones black.
		Assert.Equal (Color.white, logIcon.color);
		Assert.Equal (Color.black, rockIcon.color);
		// Picking the unfound Big Rock opens nothing; the phase stays Select.
		host.Run ("ui JournalCell3");
		Assert.Equal (MainMenuController.JournalPhase.Select, MainMenuController.instance.journalPhase);
		host.Run ("ui JournalCell2");
		Assert.Equal ("Stick", Text ("JournalTitle"));
		Assert.Equal ("Kindling, and the frame of many a trap.", Text ("JournalDescription"));
		Assert.Equal ("JournalImageStick", Play.Find ("JournalImage").GetComponent<Image> ().sprite.name);
		Assert.Equal ("BiomeItem", Play.Find ("JournalBiome0").GetComponent<Image> ().sprite.name);
		Assert.Equal ("BiomeWoodland", Play.Find ("JournalBiome1").GetComponent<Image> ().sprite.name);
		// Stick shows two biome icons; the third image is hidden.
		Assert.False (Play.Find ("JournalBiome2").GetComponent<Image> ().enabled);
		host.Run ("ui JournalNext");
		Assert.Equal ("Log", Text ("JournalTitle"));
		host.Run ("ui JournalPrevious");
		Assert.Equal ("Stick", Text ("JournalTitle"));
		// the keys step on a touch device
		InputController.setInput (InputController.InputType.Touch);
		host.Run ("press D");
		Assert.Equal ("Log", Text ("JournalTitle"));
		InputController.setInput (InputController.InputType.MouseKeyboard);
		// Escape leaves the details for the list; three more close the menu.
		host.Run ("press Escape");
		Assert.Equal (MainMenuController.JournalPhase.Select, MainMenuController.instance.journalPhase);
		host.Run ("press Escape", "press Escape", "press Escape");
		Assert.False (MainMenuController.instance.isMenuOpen ());

		// an animal in sight finds its "See" entry, shown beside it; every other watcher of it goes
		Object.Instantiate (CampWorld.Prefab ("Fox"), new Vector3 (2, 1.5f, 0), Quaternion.identity);
		// 0.2 s in sight is enough to find the entry.
		host.Run ("wait 0.2");
		Assert.Equal (1, OMOPlayerPrefs.GetInt ("RedFox", 0));
		Assert.Equal ("Red Fox Added To Your Journal!", Text ("JournalDiscoverText"));
		Assert.DoesNotContain (Object.FindObjectsOfType<JournalPlayerCanSee> (), s => s.seeObject == JournalItem.CanSeeObject.Fox);
		Play.NoErrors ();
	}

	// With a gamepad (the input type a previous run stored), a found entry's details step with the D-pad and the
	// left stick.
	[Fact]
	public void APadStepsThroughTheFoundEntriesWithItsDpadAndStick ()
	{
		// Stored input 2, with a pad connected, leaves the title by its Press Enter object.
		GameHost host = Camp.NewGame ("ui PressEnter", 2, "Wireless_Controller");
		OMOPlayerPrefs.SetInt ("Stick", 1); // (set up: two entries found)
		OMOPlayerPrefs.SetInt ("Log", 1);
		// The menu is opened by a pad button, then the journal's items and the found Stick.
		host.Run ("button OSX0RM 1", "button OSX0RM 0", "frames 1", "ui MenuItem1", "ui JournalItems", "ui JournalCell2");
		Assert.Equal ("Stick", Text ("JournalTitle"));
		host.Run ("button OSX0DR 1", "button OSX0DR 0");
		Assert.Equal ("Log", Text ("JournalTitle"));
		// The stick is held left for one frame, then released: one step back.
		host.Run ("axis OSX0LAX -1", "frames 1", "axis OSX0LAX 0");
		Assert.Equal ("Stick", Text ("JournalTitle"));
		Play.NoErrors ();
	}
}
