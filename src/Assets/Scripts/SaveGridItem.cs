/// <summary>
/// Serializable pair of x and y floats for a saved grid item.
/// </summary>
[System.Serializable]
public class SaveGridItem {

	public float x;
	public float y;

	public SaveGridItem(){
	}

	public SaveGridItem(float x, float y){
		this.x = x;
		this.y = y;
	}
}
