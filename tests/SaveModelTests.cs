/*
 * Writes a save and a player preference and reads them back in a later run. Each Play.Host (false,
 * dir) resets the statics without starting the game, so it acts as a new process over the same
 * save folder, and what is read back can only come from the files.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveModelTests
{
	[Fact]
	public void ASaveIsFoundAgainWithItsFieldsAndDeleteSelfRemovesIt ()
	{
		string dir = Play.NewFolder ();
		Play.Host (false, dir);
		// Picks the file the next save goes to before the container is filled and saved.
		SaveContainer.getAndSetNextSaveFilePath ();
		SaveContainer save = new SaveContainer ();
		save.hunger = 61.5f;
		save.dayNumber = 3;
		save.winter = true;
		save.campOn = 1;
		save.inventoryItems.Add (new SaveInventoryItem ((int)InventoryItem.Item.Axe, 1));
		SaveCamp camp = new SaveCamp ();
		camp.name = "WoodlandLake";
		camp.fire = 1.5f;
		camp.objects.Add (new SaveObject ((int)SaveObject.Object.Trap, "2", new Vector3 (4, 5, 0)));
		save.addSaveCamp (camp);
		save.saveMeAsCurrent (new Vector3 (7, -2, 0));

		Play.Host (false, dir);
		SaveContainer.loadAllSaves (b => { });
		List<SaveContainer> saves = SaveContainer.getSaves ();
		Assert.Single (saves);
		SaveContainer loaded = saves [0];
		Assert.Equal (61.5f, loaded.hunger);
		Assert.Equal (3, loaded.dayNumber);
		Assert.True (loaded.winter);
		Assert.Equal (7f, loaded.playerPositionX);
		Assert.Equal (InventoryItem.Item.Axe, (InventoryItem.Item)loaded.inventoryItems [0].itemId);
		SaveObject trap = loaded.getCampId ("WoodlandLake").objects [0];
		Assert.Equal (SaveObject.Object.Trap, (SaveObject.Object)trap.objectId);
		Assert.Equal (2, trap.getAttribute1Int (0));
		Assert.Equal (new Vector3 (4, 5, 0), trap.getPosition ());
		// Only the camp that was added is stored.
		Assert.Null (loaded.getCampId ("Woodland"));

		loaded.deleteSelf ();
		SaveContainer.loadAllSaves (b => { });
		Assert.Empty (SaveContainer.getSaves ());
	}

	[Fact]
	public void PlayerPrefsKeepAValueAcrossRuns ()
	{
		string dir = Play.NewFolder ();
		Play.Host (false, dir);
		OMOPlayerPrefs.SetInt ("PlayerSelectedGender", 1);
		Play.Host (false, dir);
		Assert.Equal (1, OMOPlayerPrefs.GetInt ("PlayerSelectedGender", 0));
		// A key never set returns the given default.
		Assert.Equal (7, OMOPlayerPrefs.GetInt ("NotSet", 7));
	}
}
