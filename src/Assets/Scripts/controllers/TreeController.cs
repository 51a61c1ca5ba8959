using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TreeController : BasicSeasonObject {

	public Sprite stumpSprite;

	public Transform blankInventoryItem;

	public Sprite logSprite;
	public Sprite stickSprite;
	public Sprite[] treeSprite;

	/// x = min seconds to cut
	/// y = max seconds to cut
	/// currently: 1 - 2 seconds
	public Vector2 cutTimeRange = new Vector2(1, 2);

	/// <summary>
	/// x..y is an inclusive whole-number range, so (0, 2) drops 0, 1 or 2.
	/// </summary>
	public Vector2 logsOnCutDown = new Vector2(0, 2);
	public Vector2 sticksOnCutDown = new Vector2(0, 2);

	public float gravityAccel = 1;
	public float startSpeed = .4f;
	/// radius from tree that the items can fall
	public float offsetFall = 1.5f;

	/// amount the tree can be chopped before falling down
	public float fatigue = 4;

	/// chance that a feather will drop when the tree is cut down
	public float percentFeatherDrop = .1f;

	public float getCutTime () {
		// The float overload of Random.Range includes both ends, giving 1 to 2 seconds by default.
		return Random.Range (cutTimeRange.x, cutTimeRange.y);
	}
	
	public void changeToStump () {
		changeToStump (true);
	}

	/// changes the sprite to the stump sprite
	public void changeToStump (bool dropItems) {
		transform.tag = "TreeStump";
		transform.GetComponent<SpriteRenderer> ().sprite = stumpSprite;
		transform.GetComponent<ShadowCreator> ().setShadowSprite (stumpSprite);

		if (dropItems) {
			// The int overload of Random.Range excludes its max, hence the +1.
			int logsDropped	 = Random.Range (Mathf.RoundToInt(logsOnCutDown.x), Mathf.RoundToInt(logsOnCutDown.y) + 1);
			int sticksDropped	 = Random.Range (Mathf.RoundToInt(sticksOnCutDown.x), Mathf.RoundToInt(sticksOnCutDown.y) + 1);
			for (int x=0; x<logsDropped; x++) {
				StartCoroutine (createItem (new InventoryItem (InventoryItem.Item.Log, 1)));
			}
			for (int x=0; x<sticksDropped; x++) {
				StartCoroutine (createItem (new InventoryItem (InventoryItem.Item.Stick, 1)));
			}
			
			// drop feather if lucky
			float perc = Random.value;
			if (perc < percentFeatherDrop) {
				Debug.Log ("Droping");
				StartCoroutine (createItem (new InventoryItem (InventoryItem.Item.Feather, 1)));
			}

		}
		// remove limb from tree, if its there
		if (GetComponent<LimbController> () != null) {
			// A stump keeps no LimbController.
			Destroy (GetComponent<LimbController> ());
		}
	}
	
	/// falls an item from the tree
	IEnumerator createItem (InventoryItem item) {
		Vector3 endPosition = this.transform.position;
		// Two separate insideUnitCircle samples are used, so x and y each fall within ±offsetFall
		// independently.
		endPosition.x += Random.insideUnitCircle.x * offsetFall;
		endPosition.y += Random.insideUnitCircle.y * offsetFall;
		// The item starts anywhere from the landing height up to one full collider height above
		// it.
		float startHeight = endPosition.y + Random.value * GetComponent<Collider2D> ().bounds.extents.y * 2;
		
		Transform newLog = GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem(item, new Vector3(endPosition.x, startHeight, endPosition.z), true, true);
		// The collider stays off until the item is snapped to its landing spot below.
		newLog.transform.GetComponent<Collider2D> ().enabled = false;
		
		float speed = startSpeed;
		// startSpeed is positive, so the item first rises and then gravity pulls it down. If it
		// starts at the landing height, the loop never runs.
		while(newLog.transform.position.y > endPosition.y) {
			newLog.transform.Translate(new Vector3(0, speed*Time.deltaTime, 0));
			
			speed -= gravityAccel * Time.deltaTime;
			
			yield return null;
		}
		newLog.transform.position = endPosition;
		newLog.transform.GetComponent<Collider2D> ().enabled = true;
	}

	// overrides BasicSeasonObject.setSeasonSprite
	public override void setSeasonSprite (SeasonObject.Season season) {
		Sprite sprite;
		// stump sprite is the same for each season
		if (transform.tag.Equals ("TreeStump")) {
			sprite = stumpSprite;
		} else {
			// treeSprite is an array of sprites indexed by the enum Season
			sprite = treeSprite [(int)season];
		}
		transform.GetComponent<SpriteRenderer> ().sprite = sprite;
		transform.GetComponent<ShadowCreator> ().setShadowSprite (sprite);
	} 
}
