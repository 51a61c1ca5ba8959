using UnityEngine;
using System.Collections;

/// <summary>
/// Walks to a baited trap if one is found, otherwise to a random point, and investigates SetTrapFox
/// traps on the way. It freezes while the player is within stop distance, and flees once the player
/// comes inside shy distance.
/// </summary>
public class FoxController : MonoBehaviour {
	public Transform player;

	public float foxIdleSpeed = 1.5f;
	public float foxRunSpeed = 3.5f;
	public float foxRange = 60f;
	public float foxWalkRange = 10f;
	public float foxWaitTime = 5f;
	public float playerStopDistance = 8f;
	public float playerShyDistance = 3f;
	public float trapCuriousDistance = 2f;
	
	public float buffer = 0.05f;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		StartCoroutine (movement ());
	}
	
	IEnumerator movement () {
		while (true) {
			
			bool playerNear = false;
			Transform trapNear = null;
			
			//if bait near, look at bait
			//if no bait, choose random location
			TrapController trapBaited = AnimalController.getBaitedTrap(transform.position, transform, foxRange, float.PositiveInfinity, true);
			Vector2 targetPoint;
			if(trapBaited == null) {
				targetPoint = AnimalController.getTargetPoint(transform.position, transform, foxRange, float.PositiveInfinity, true);
			}
			else {
				targetPoint = trapBaited.transform.position;
			}
			
			//go to spot
			while (Vector2.Distance (targetPoint, transform.position) > buffer && !playerNear && trapNear == null) {
				//boost speed towards target		
				GetComponent<Rigidbody2D>().velocity = (targetPoint - v3To2(transform.position)).normalized  * foxIdleSpeed;
			
				//check to see if the player near
				playerNear = isPlayerNear();
				trapNear = isTrapNear();
				yield return null;
			}
			//stop
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			
			//wait
			float pauseTime = Time.time + Random.Range (1, foxWaitTime);
			
			//wait until time to move again
			while (pauseTime > Time.time && !playerNear && trapNear == null) {
				
				//check to see if the player near
				playerNear = isPlayerNear();
				trapNear = isTrapNear();
				yield return null;
			}
			
			//do trap if trap was near
			
			if(!playerNear && trapNear != null) {
				//go to trap till contact
				while (Vector2.Distance (trapNear.transform.position, transform.position) > buffer + trapNear.GetComponent<Collider2D>().bounds.extents.x && !playerNear) {
					//boost speed towards target		
					GetComponent<Rigidbody2D>().velocity = (v3To2(trapNear.transform.position) - v3To2(transform.position)).normalized  * foxIdleSpeed;
					
				
					//check to see if the player near
					playerNear = isPlayerNear();
					yield return null;
				}
				
				//wait briefly
				yield return new WaitForSeconds(0.2f);
				
				//trigger trap
				if(!playerNear && trapNear.GetComponent<TrapController>().triggerTrap(TrapController.TrapContents.Fox)) {
					caughtFox();
				}
			}
			
			
			if(playerNear) {
				Vector2 dirToPlayer = (v3To2(player.transform.position) - v3To2(transform.position)).normalized;
				// The escape direction is fixed here, when the player is first noticed, and kept
				// for the whole flight even as the player moves.
				Vector3 runDirection = AnimalController.getRunDirectionInDirection(-dirToPlayer, transform, playerStopDistance * 2.5f);
				
				//while the player near, stop and wait
				while (Vector2.Distance (player.transform.position, transform.position) > playerShyDistance &&
						Vector2.Distance (player.transform.position, transform.position) < playerStopDistance) {
					// The fox holds still while the player is between 3 and 8 units away; crossing
					// either bound ends the wait.
					GetComponent<Rigidbody2D>().velocity = Vector2.zero;
					yield return null;
				}
				
				//if still near, run away that way
				if(Vector2.Distance (player.transform.position, transform.position) < playerShyDistance) {
					// Runs until the player is more than 12 units away (8 * 1.5). The outer loop
					// then picks a new destination.
					while (Vector2.Distance (player.transform.position, transform.position) < playerStopDistance * 1.5f) {	
						GetComponent<Rigidbody2D>().velocity = runDirection * foxRunSpeed;
						yield return null;
					}
				}
			}
			
		}
	}
	
	
	public void caughtFox() {
		//analytics
		GoogleAnalytics.logScreen ("Caught Fox");
		
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Uses playerStopDistance (8), not playerShyDistance, so the fox reacts from much farther away
	/// than the bunny does.
	/// </summary>
	public bool isPlayerNear() {
		if (Vector2.Distance (player.transform.position, transform.position) < playerStopDistance) {
			return true;
		}
		return false;
	}
	
	
	public Transform isTrapNear() {
		Collider2D[] hits = Physics2D.OverlapCircleAll (transform.position, trapCuriousDistance);
		foreach(Collider2D hit in hits) {
			if(hit.tag.Equals("SetTrapFox")) {
				return hit.transform;
			}
		}
		return null;
	}

	public static Vector2 v3To2(Vector3 v3) {
		return new Vector2(v3.x, v3.y);
	}
}
