using UnityEngine;

public class NoSpawnController : MonoBehaviour {

	public Vector2 leftTop;
	public Vector2 rightBottom; //the three variables where the user sets a created zone that->
	public Collider2D noZone; 

	public bool isInNoSpawn(Vector2 point, RaycastHit2D[] allHits){
		if (noZone == null) { //if the user doesn't provide a dedicated zone, then you need to sense if the point given lies within the rectangluar area that they created
			if (point.x > transform.position.x + leftTop.x) {
				if (point.x < transform.position.x + rightBottom.x) {
					if (point.y < transform.position.y + leftTop.y) {
						if (point.y > transform.position.y + rightBottom.y) { //the point lies between the left, right, top and bottom edges of the area
							return true;
						}
					}
				}
			}

		} else { // if the user did make a zone, then just check to make sure the point is within the custom made zone
			for (int i = 0; i < allHits.Length; i++) {
				if (allHits[i].collider == noZone) {
					return true;
				}
			}
		}
		return false;
	}
}
