/// <summary>
/// Serializable pair of an item id and a total for saving.
/// </summary>
[System.Serializable]
public class SaveInventoryItem {

	public int itemId;
	public int total;

	public SaveInventoryItem(){
	}

	public SaveInventoryItem(int itemId, int total){
		this.itemId = itemId;
		this.total = total;
	}
}
