/*
 * Drives a wandering animal with one endless coroutine. It walks at foxIdleSpeed to a point chosen
 * around homePoint, stops, then pauses for 1 to foxWaitTime seconds. Either phase ends early once
 * the player is within playerStopDistance. A nearby player first makes it freeze, and if the
 * player closes within playerShyDistance it flees. treeLine comes from the scene's ObjectSpawner
 * when that spawner has one, and otherwise stays unbounded.
 */
using UnityEngine;
using System.Collections;

public class DeerController : MonoBehaviour {
	public Vector3 homePoint;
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
	
	public float treeLine = float.PositiveInfinity;
	public bool belowTreeLine = true;
	
	void Start () {
		ObjectSpawner spawner = FindObjectOfType<ObjectSpawner>();
		if(spawner != null) {
			if(spawner.hasTreeLine) {
				treeLine = spawner.treeLine;
			}
		}
	
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		StartCoroutine (movement ());
	}
	
	IEnumerator movement () {
		while (true) {
			
			bool playerNear = false;
			
			//go to spot
			Vector2 targetPoint = AnimalController.getTargetPoint(homePoint, transform, foxRange, treeLine, belowTreeLine);
			// Arrival is judged within buffer of the target rather than by exact equality.
			while (Vector2.Distance (targetPoint, transform.position) > buffer && !playerNear) {
				//boost speed towards target		
				GetComponent<Rigidbody2D>().velocity = (targetPoint - v3To2(transform.position)).normalized  * foxIdleSpeed;
				
				//check to see if the player near
				playerNear = isPlayerNear();
				
				yield return null;
			}
			//stop
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			
			//wait
			float pauseTime = Time.time + Random.Range (1, foxWaitTime);
			
			//wait until time to move again
			while (pauseTime > Time.time && !playerNear) {			
				//check to see if the player near
				playerNear = isPlayerNear();
				
				yield return null;
			}
			
			if(playerNear) {
				Vector2 dirToPlayer = (v3To2(player.transform.position) - v3To2(transform.position)).normalized;
				// The flee direction is fixed here, before the freeze, so the animal runs from
				// where the player stood when first noticed.
				Vector3 runDirection = AnimalController.getRunDirectionInDirection(-dirToPlayer, transform, playerStopDistance * 2.5f);
				
				//while the player near, stop and wait
				while (Vector2.Distance (player.transform.position, transform.position) > playerShyDistance &&
						Vector2.Distance (player.transform.position, transform.position) < playerStopDistance) {
					GetComponent<Rigidbody2D>().velocity = Vector2.zero;
					yield return null;
				}
				
				//if still near, run away that way
				if(Vector2.Distance (player.transform.position, transform.position) < playerShyDistance) {
					// Flight lasts until the player is beyond 1.5 × playerStopDistance, which is
					// 12 units by default.
					while (Vector2.Distance (player.transform.position, transform.position) < playerStopDistance * 1.5f) {	
						GetComponent<Rigidbody2D>().velocity = runDirection * foxRunSpeed;
						yield return null;
					}
				}
			}
		}
	}
	

	public bool isPlayerNear() {
		if (Vector2.Distance (player.transform.position, transform.position) < playerStopDistance) {
			return true;
		}
		return false;
	}

	public static Vector2 v3To2(Vector3 v3) {
		return new Vector2(v3.x, v3.y);
	}
}
