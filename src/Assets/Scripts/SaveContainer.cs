/*
 * Keeps every save slot in one static list and tracks the chosen slot in currentId. Each instance
 * is one slot's player state, stored as save<id>.json plus a save<id>.png screenshot through
 * OMOStorageManager. loadAllSaves fills the list from persistentDataPath first. setCurrentId or
 * getAndSetNextSaveFilePath then picks a slot, and getCurrentSave, saveMeAsCurrent and
 * saveScreenShot act on that id. Saving and deleting change both the files and the list, so the
 * list matches what was written.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

[System.Serializable]
public class SaveContainer {

	private static List<SaveContainer> saves = new List<SaveContainer>();
	private static int currentId = 0;
	/// <summary>
	/// IncludeFields is needed because the state lives in public fields, which System.Text.Json
	/// skips by default.
	/// </summary>
	private static JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	public int id;
	public float hunger;
	public float fatigue;
	public int hungerDamaged;
	public int fatigueDamaged;
	public int posionedDays;
	public int dayNumber;
	public int secondsPlayed;
	public int gender;
	public bool winter;
	public bool hasBackpackAddOn;
	public int campOn;
	public float playerPositionX;
	public float playerPositionY;
	public List<SaveCamp> camps = new List<SaveCamp>();
	public List<SaveInventoryItem> inventoryItems = new List<SaveInventoryItem>();

	public static List<SaveContainer> getSaves(){
		return saves;
	}

	public static void loadAllSaves(Action<bool> onLoaded){
		saves.Clear ();
		List<int> ids = new List<int>();
		foreach (string file in Directory.GetFiles(Application.persistentDataPath, "save*.json")) {
			int fileId;
			// The file save12.json gives save12, and Substring(4) leaves 12. The names save.json
			// and saveA.json fail TryParse and are skipped.
			if (int.TryParse (Path.GetFileNameWithoutExtension (file).Substring (4), out fileId)) {
				ids.Add (fileId);
			}
		}
		// The sort is numeric, so save10 comes after save2, and the loads are requested in id
		// order.
		ids.Sort ();
		foreach (int fileId in ids) {
			OMOStorageManager.LoadString ("save" + fileId, delegate(string data) {
				if (data != null) {
					saves.Add (JsonSerializer.Deserialize<SaveContainer> (data, jsonOptions));
				}
			}, ".json");
		}
		Debug.Log ("Loaded Saves: " + saves.Count);
		onLoaded (true);
	}

	public static void setCurrentId(int id){
		currentId = id;
	}

	public static int getCurrentSaveId(){
		return currentId;
	}

	public static SaveContainer getCurrentSave(){
		foreach (SaveContainer save in saves) {
			// The first match wins. The result is null when no loaded save has currentId, as after
			// getAndSetNextSaveFilePath but before the first save.
			if (save.id == currentId) {
				return save;
			}
		}
		return null;
	}

	public static void getAndSetNextSaveFilePath(){
		int nextId = 0;
		foreach (SaveContainer save in saves) {
			// Ids 0 and 3 give 4, and an empty list gives 0. Gaps such as 1 and 2 are not reused.
			if (save.id >= nextId) {
				nextId = save.id + 1;
			}
		}
		currentId = nextId;
	}

	public SaveCamp getCampId(string levelName){
		foreach (SaveCamp camp in camps) {
			if (camp.name == levelName) {
				return camp;
			}
		}
		return null;
	}

	public void addSaveCamp(SaveCamp camp){
		// A camp whose name is already known replaces the old entry in place, so there is at most
		// one camp per name.
		for (int i = 0; i < camps.Count; i++) {
			if (camps [i].name == camp.name) {
				camps [i] = camp;
				return;
			}
		}
		camps.Add (camp);
	}

	public void saveMeAsCurrent(Vector3 playerPosition){
		// The slot comes from currentId, so pick it before saving. Only the x and y of the
		// position are kept.
		id = currentId;
		playerPositionX = playerPosition.x;
		playerPositionY = playerPosition.y;
		OMOStorageManager.SaveString (JsonSerializer.Serialize (this, jsonOptions), "save" + id, onFileSaved, ".json");
		for (int i = 0; i < saves.Count; i++) {
			if (saves [i].id == id) {
				saves [i] = this;
				return;
			}
		}
		saves.Add (this);
	}

	public void saveScreenShot(Texture2D shot){
		// The file is named by currentId, not by this object's id.
		OMOStorageManager.SaveBytes (shot.EncodeToPNG (), "save" + currentId, onFileSaved, ".png");
	}

	public void loadScreenShotInto(Image image){
		OMOStorageManager.LoadBytes ("save" + id, delegate(byte[] bytes) {
			if (bytes != null) {
				// LoadImage resizes the 2×2 texture to the PNG's size. Null bytes leave the image
				// as it was.
				Texture2D tex = new Texture2D (2, 2);
				tex.LoadImage (bytes);
				image.sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f));
				image.enabled = true;
			}
		}, ".png");
	}

	public string getPlayTime(){
		// 3725 seconds gives 1:02:05. Hours are neither padded nor capped.
		return string.Format ("{0}:{1:00}:{2:00}", secondsPlayed / 3600, (secondsPlayed / 60) % 60, secondsPlayed % 60);
	}

	public void deleteSelf(){
		OMOStorageManager.DeleteFile ("save" + id, onFileSaved, ".json");
		OMOStorageManager.DeleteFile ("save" + id, onFileSaved, ".png");
		saves.Remove (this);
	}

	private static void onFileSaved(bool b){
		Debug.Log ("Save File Done: " + b);
	}
}
