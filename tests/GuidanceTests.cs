using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
	static string Text (string name)
	{
		return Play.Find (name).GetComponent<Text> ().text;
	}

	static void Drop (InventoryItem.Item item, int total, float x, float y)
	{
		// The name lets "click DroppedLog" find the item.
		HUDController.instance.createDroppedItem (new InventoryItem (item, total), new Vector3 (x, y, 0), false).name = "Dropped" + item;
	}

	// Make a fire: find wood, place it in the pit, light it; each step says it is done, then the next shows;
	// the fire's crackle sounds once it burns. Then the trap tutorial, its first step done at three sticks.
	[Fact]
	public void TheFireTutorialStepsAreDoneByGatheringPlacingAndLighting ()
	{
		GameHost host = Camp.NewGame ();
		Assert.Equal ("Make A Fire", Text ("TutorialTextLeft"));
		Assert.Equal ("Find Wood", Text ("TutorialTextRight"));
		AudioSource crackle = Play.Find ("FirePit").GetComponent<AudioSource> ();
		Assert.True (crackle.mute);

		Drop (InventoryItem.Item.Log, 1, -1.5f, 0);
		// The step is marked done at once, while its text stays until the next step shows two
		// seconds later.
		host.Run ("click DroppedLog", "wait 1.5");
		Assert.Equal ("TutorialCompleted", Play.Find ("TutorialIconRight").GetComponent<Image> ().sprite.name);
		Assert.Equal ("Find Wood", Text ("TutorialTextRight"));
		// TutorialFire holds the number of fire steps done.
		Assert.Equal (1, OMOPlayerPrefs.GetInt ("TutorialFire", 0));
		host.Run ("wait 2");
		Assert.Equal ("Place Wood In The Fire Pit", Text ("TutorialTextRight"));

		// slot 4 holds the log, slot 2 the matches
		host.Run ("press 4", "click FirePit", "wait 2");
		Assert.Equal (2, OMOPlayerPrefs.GetInt ("TutorialFire", 0));
		host.Run ("press 2", "click FirePit", "wait 1");
		Assert.Equal (3, OMOPlayerPrefs.GetInt ("TutorialFire", 0));
		Assert.Equal ("Start The Fire", Text ("TutorialTextRight"));
		// Once the fire is lit, the crackle is unmuted and playing.
		Assert.True (crackle.isPlaying && !crackle.mute);
		host.Run ("wait 5");
		Assert.True (crackle.isPlaying);
		Assert.Equal ("Trap Small Game", Text ("TutorialTextLeft"));
		Assert.Equal ("Find Three Sticks", Text ("TutorialTextRight"));

		// three sticks are counted by the bag's totals
		Drop (InventoryItem.Item.Stick, 2, 1.5f, 0);
		// Two sticks leave TutorialTrap at 0. The third brings the bag's total to three.
		host.Run ("click DroppedStick", "wait 1.5");
		Assert.Equal (0, OMOPlayerPrefs.GetInt ("TutorialTrap", 0));
		Drop (InventoryItem.Item.Stick, 1, 2.5f, 0);
		host.Run ("click DroppedStick", "wait 1");
		Assert.Equal (1, OMOPlayerPrefs.GetInt ("TutorialTrap", 0));
		Assert.Equal ("Find Three Sticks", Text ("TutorialTextRight"));
		Play.NoErrors ();
	}
}

public class NudgeTests
{
	// A hint shows once when its need comes (here hunger), not again; none for what the player has done already.
	[Fact]
	public void ANudgeShowsOnceAndNotForWhatThePlayerHasDone ()
	{
		GameHost host = Camp.NewGame ();
		Text thought = Play.Find ("ThoughtText").GetComponent<Text> ();
		host.Run ("click Player", "wait 0.5", "click Player");
		DayController.instance.fatigue.setValue (35);
		host.Run ("wait 1.5");
		// The hint is hidden, with alpha 0, after fatigue is lowered to 35.
		Assert.Equal (0f, thought.color.a);

		DayController.instance.hunger.setValue (35);
		host.Run ("wait 1.5");
		Assert.Equal ("You Can Drag Edible Items On To Your Player To Consume", thought.text);
		Assert.Equal (1f, thought.color.a);
		// NUDGE_Eat_Food set to 1 records that this hint has been shown.
		Assert.Equal (1, OMOPlayerPrefs.GetInt ("NUDGE_Eat_Food", 0));
		// shown for its length (4 s), then not again though hunger stays low
		host.Run ("wait 5");
		// After its 4 s the hint is hidden again and does not come back, though hunger stays at
		// 35.
		Assert.Equal (0f, thought.color.a);
		Play.NoErrors ();
	}
}
