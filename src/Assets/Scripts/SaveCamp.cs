/*
 * Serializable save record for one camp: its name, fire value and flags, plus lists of dropped
 * items, grid items and objects that each start empty.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveCamp {

	public string name;
	public float fire;
	public bool onFire;
	public bool onEmbers;
	public List<SaveDroppedItem> droppedItems = new List<SaveDroppedItem>();
	public List<SaveGridItem> gridItems = new List<SaveGridItem>();
	public List<SaveObject> objects = new List<SaveObject>();
}
