/*
 * Serializable record of a dropped item: an item id, a total and a position stored as three
 * floats, which getPosition rebuilds into a Vector3.
 */
using UnityEngine;

[System.Serializable]
public class SaveDroppedItem {

	public int itemId;
	public int total;
	public float x;
	public float y;
	public float z;

	public SaveDroppedItem(){
	}

	public SaveDroppedItem(int itemId, int total, float x, float y, float z){
		this.itemId = itemId;
		this.total = total;
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector3 getPosition(){
		return new Vector3 (x, y, z);
	}
}
