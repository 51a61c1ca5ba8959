using UnityEngine;

public class JournalPlayerCanSee : MonoBehaviour {

	private float distance; //distance that the player can see something and deem it worthy of being visited, checked, and erased
	private Transform player; //var rep for the player

	public float minDistance; //the minimum distance that the player has to pass in order to be able to mark something off as seen, visited, as checked
	public JournalItem.CanSeeObject seeObject; //var rep for all of the object the player can see in the level (look to journal item for the list of possible cases)
	
	// called first
	void Start () {
		// The sight distance is the world length of the lower 40% of the viewport height, never
		// less than minDistance.
		Vector3 locOne = Camera.main.ViewportToWorldPoint(new Vector3(0f, .4f, 0f));
		Vector3 positionOne = Camera.main.ViewportToWorldPoint(new Vector3 (0, 0, 0));
		distance = Vector3.Distance (locOne, positionOne);
		
		if (distance < minDistance) {
			distance = minDistance;
		}
		player = GameObject.FindGameObjectWithTag("Player").transform;
		checkFound();
	}

	// called 2nd
	void Update () {
		//for distance to be calculated between player and object
		if (Vector3.Distance(player.transform.position, transform.position) < distance) {
			foreach (JournalItem i in MainMenuController.instance.journalItems) {
				//checks the "seeObject" variable against all journal items, then marks the matching one as found
				if (i.foundMethod == JournalItem.FoundMethod.See && i.seeObject == seeObject) {
					i.setHasFound(transform);

					// Other components with the same seeObject are removed at once, so only one
					// can mark the item found.
					foreach (JournalPlayerCanSee e in GameObject.FindObjectsOfType<JournalPlayerCanSee>()) {
						if (e.seeObject == seeObject && e != this) {
							GameObject.DestroyImmediate(e);
						}
					}

					GameObject.DestroyImmediate(this);

					// This component has just been destroyed, so the search stops here.
					break;
				}
			}
		}
	}

	private void checkFound() {
		if (MainMenuController.instance != null) {
			foreach (JournalItem i in MainMenuController.instance.journalItems) {
				//If the item has been found, destroy this component immediately
				if (i.foundMethod == JournalItem.FoundMethod.See && i.seeObject == seeObject && i.hasFound()) {
					// An item already found removes this component at startup, so Update never
					// runs its check.
					GameObject.DestroyImmediate(this);
				
					break;
				}
			}
		}
	}
}
