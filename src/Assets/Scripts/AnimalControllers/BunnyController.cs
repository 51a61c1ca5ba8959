using UnityEngine;
using System.Collections;

/// <summary>
/// Wanders near its hole and sometimes returns into it. It walks up to any set trap it senses and
/// tries to trigger it. When the player comes close it flees toward the hole, or directly away if
/// the hole lies toward the player.
/// </summary>
public class BunnyController : MonoBehaviour {
	public Transform myBunnyHole;
	public Transform player;

	public float bunnyIdleSpeed = 1.5f;
	public float bunnyRunSpeed = 3.5f;
	public float bunnyRange = 6f;
	public float bunnyWaitTime = 5f;
	public float playerShyDistance = 2f;
	public float trapCuriousDistance = 0.3f;
	public float chanceToGoToHole = 0.1f;
	
	public float buffer = 0.05f;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		StartCoroutine (movement ());
	}
	
	IEnumerator movement () {
		while (true) {
			//doesn't simulate when offscreen, just doesn't allow movement change without this
			while(!AnimalController.shouldSimulate(transform)){
				yield return null;
			}
			
			bool playerNear = false;
			Transform trapNear = null;
			
			//chance to visit hole instead of going anywhere
			bool goToHole = Random.value < chanceToGoToHole;
			
			//go to spot around hole or just somewhere randomly
			Vector2 targetPoint = AnimalController.getTargetPoint(myBunnyHole, transform, bunnyRange);
			
			//go to hole part:
			while(goToHole && !playerNear && trapNear == null) {
				//boost speed towards target		
				GetComponent<Rigidbody2D>().velocity = (v3To2(myBunnyHole.transform.position) - v3To2(transform.position)).normalized * bunnyIdleSpeed;
			
				//if near target, stop
				if(Vector2.Distance(myBunnyHole.transform.position, transform.position) < buffer) {
					// Destroy only takes effect at the end of the frame, so the checks below still
					// run once before the coroutine stops.
					getInMyBunnyHole();
				}
				
				playerNear = isPlayerNear();
				trapNear = isTrapNear();
				yield return null;
			}
						
			//go to spot
			while (Vector2.Distance (targetPoint, transform.position) > buffer && !playerNear && trapNear == null) {
				//boost speed towards target		
				GetComponent<Rigidbody2D>().velocity = (targetPoint - v3To2(transform.position)).normalized  * bunnyIdleSpeed;
				
				playerNear = isPlayerNear();
				trapNear = isTrapNear();
				yield return null;
			}
			//stop
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			
			//wait
			float pauseTime = Time.time + Random.Range (1, bunnyWaitTime);
			
			//wait until time to move again
			while (pauseTime > Time.time && !playerNear && trapNear == null) {		
				playerNear = isPlayerNear();
				trapNear = isTrapNear();
				yield return null;
			}
	
			
			//if check if trap is near
			if(!playerNear && trapNear != null) {
				//go to trap till contact
				while (Vector2.Distance (trapNear.transform.position, transform.position) > buffer + trapNear.GetComponent<Collider2D>().bounds.extents.x && !playerNear) {
					//boost speed towards target		
					GetComponent<Rigidbody2D>().velocity = (v3To2(trapNear.transform.position) - v3To2(transform.position)).normalized  * bunnyIdleSpeed;
		
					playerNear = isPlayerNear();
					yield return null;
				}
				
				//wait briefly
				yield return new WaitForSeconds(0.2f);
				
				//trigger trap
				if(!playerNear && trapNear.GetComponent<TrapController>().triggerTrap(TrapController.TrapContents.Bunny)) {
					caughtBunny();
				}
			}
			
			//if playerNear, run
			while (playerNear) {
				//get dir to hole
				Vector2 dirToHole = (v3To2(myBunnyHole.transform.position) - v3To2(transform.position)).normalized;
				Vector2 dirToPlayer = (v3To2(player.transform.position) - v3To2(transform.position)).normalized;
				
				//get angle between
				float angle = Mathf.Acos((dirToHole.x * dirToPlayer.x + dirToHole.y * dirToPlayer.y)/(dirToHole.magnitude * dirToPlayer.magnitude));
				
				//if the hole lies towards the player, run away from the player instead
				if(angle < 0.4f) {
					// An angle of 0.4 rad (about 23 degrees) or less means running for the hole
					// would mean running at the player.
					GetComponent<Rigidbody2D>().velocity = AnimalController.getRunDirectionInDirection(-dirToPlayer * bunnyRunSpeed, transform, 2);
				}
				else {
					//but make sure there isn't something in the way.
					GetComponent<Rigidbody2D>().velocity = AnimalController.getRunDirectionInDirection(dirToHole * bunnyRunSpeed, transform, 2);
				}
				
				//if near target, stop
				if(Vector2.Distance(myBunnyHole.transform.position, transform.position) < buffer) {
					getInMyBunnyHole();
				}
				
				//if player far enough, shrug off
				if(Vector2.Distance (player.transform.position, transform.position) > playerShyDistance * 3) {
					// Fleeing starts inside playerShyDistance but only ends beyond three times it
					// (2 and 6 units by default). The gap keeps the bunny from flipping between
					// fleeing and idling at the edge.
					playerNear = false;
				}
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// A caught bunny is gone for good, so only the hole's live count drops. totalBunniesInHole is
	/// left alone and it can never respawn.
	/// </summary>
	public void caughtBunny() {
		myBunnyHole.GetComponent<BunnyHoleController>().removeBunny();
		
		//analytics
		GoogleAnalytics.logScreen ("Caught Rabbit");
		
		Destroy (this.gameObject);
	}
	
	/// <summary>
	/// Hands the bunny back to the hole's spawn pool; the hole's live count is unchanged because
	/// the bunny still exists.
	/// </summary>
	public void getInMyBunnyHole() {
		myBunnyHole.transform.GetComponent<BunnyHoleController>().captureBunny();
		Destroy (this.gameObject);
	}

	public bool isPlayerNear() {
		if (Vector2.Distance (player.transform.position, transform.position) < playerShyDistance) {
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Returns the first collider tagged SetTrap within trapCuriousDistance, or null when there is
	/// none.
	/// </summary>
	public Transform isTrapNear() {
		Collider2D[] hits = Physics2D.OverlapCircleAll (transform.position, trapCuriousDistance);
		foreach(Collider2D hit in hits) {
			if(hit.tag.Equals("SetTrap")) {
				return hit.transform;
			}
		}
		return null;
	}

	/// <summary>
	/// Drops z so that directions and normalized velocities stay in the 2D plane.
	/// </summary>
	public static Vector2 v3To2(Vector3 v3) {
		return new Vector2(v3.x, v3.y);
	}
}
