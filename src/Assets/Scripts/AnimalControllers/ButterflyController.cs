/*
 * Moves a butterfly with two coroutines that share the flying flag. fly makes hops of random
 * length, each lasting a random number of seconds, to a random nearby point. After a random flight
 * time, it instead lands on the first flower, berry bush or bush within 2 units and rests there.
 * flap toggles the wing sprite quickly in flight and slowly at rest. Update puts the shadow height
 * units below the body and sets the draw order from that ground point. The butterfly is visible
 * only in summer.
 */
using UnityEngine;
using System.Collections;

public class ButterflyController : SeasonObject {
	public Transform butterflyObject;
	public ShadowCreator shadowCreator;
	public Transform testHeight;
	
	public Sprite[] openSprite;
	public Sprite[] closeSprite;
	
	public Vector2 heightRange = new Vector2(0.3f, 1.4f);
	public Vector2 speedRange = new Vector2(0.5f, 1.3f);
	
	public float height = 1;
	
	public bool flying = true;
	
	public int type = -1;
	public float flyingFlapSpeed = 0.1f;
	public Vector2 stationaryFlapSpeed = new Vector2(0.5f, 3f);
	public Vector2 flightTime = new Vector2(10, 40);
	public Vector2 restTime = new Vector2(5, 20);
	
	void Start () {
		if(type == -1) {
			// Integer Random.Range excludes the upper bound, so this is always a valid index into
			// openSprite.
			type = Random.Range(0, openSprite.Length);
		}
		
		StartCoroutine (fly());
		StartCoroutine (flap());
	}
	
	void Update() {
		if(AnimalController.shouldSimulate(transform)) {
			shadowCreator.setShadowPosition(transform.position - new Vector3(0f, height, 0f));
			butterflyObject.transform.GetComponent<Renderer>().sortingLayerName = "Objects";
			// Sorts by the ground point under the butterfly rather than its body: y = 3 with
			// height = 1 gives order -20, so lower objects draw in front.
			butterflyObject.transform.GetComponent<Renderer>().sortingOrder = Mathf.RoundToInt((Mathf.RoundToInt((transform.position.y - height) * -10f)));
		}
	}
	
	IEnumerator fly () {
		// Stays in the air until this time, then looks for somewhere to land.
		float landAt = Time.time + Random.Range(flightTime.x, flightTime.y);
		bool landing = false;
		while (true) {
			//doesn't simulate when offscreen, just doesn't allow movement change without this
			while(!AnimalController.shouldSimulate(transform)){
				yield return null;
			}
			
			float oldHeight = height;
			float newHeight = height;
			
			Vector3 startPosition = Vector3.zero + transform.position;
			Vector3 endPosition = startPosition;
			
			if(Time.time > landAt) {
				Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, 2f);
				for(int i = 0; i < hits.Length; i ++) {
					if(hits[i].transform.tag == "Flower" ||
					   hits[i].transform.tag == "BerryBush" ||
					   hits[i].transform.tag == "Bush" ) {
						landing = true;
						
						endPosition = hits[i].transform.position;
						endPosition.z = transform.position.z;
						
						// Lands at a random x within the collider's width, at a random height up
						// to its half-height.
						endPosition.x += (Random.value * 2 - 1) * hits[i].GetComponent<Collider2D>().bounds.extents.x;
						
						newHeight = Random.value * hits[i].GetComponent<Collider2D>().bounds.extents.y;
						break;
					}
				}
			}
			if(!landing) {
				// A random unit-sphere offset moves up to 1 unit in x and y; z is reset below so
				// the butterfly stays on its layer.
				endPosition = transform.position + Random.onUnitSphere;
				newHeight = Random.Range(heightRange.x, heightRange.y);
				endPosition.z = transform.position.z;
			}
			
			// Used as the hop's duration in seconds, so a higher value gives a slower hop.
			float speed = Random.Range(speedRange.x, speedRange.y);
			
			float started = Time.time;
			while(started + speed > Time.time) {
				// t runs from 0 toward 1 over the hop, moving the position and the height
				// together.
				float t = (Time.time - started) / speed;
				transform.position = Vector3.Lerp (startPosition, endPosition, t);
				
				height = Mathf.Lerp (oldHeight, newHeight, t);
				
				// Tilts the sprite 50 degrees and turns it to face the direction of travel: moving
				// straight up gives 0 degrees, moving right gives -90.
				butterflyObject.transform.eulerAngles = new Vector3(50, 0, (Mathf.Atan2(startPosition.x - endPosition.x, endPosition.y - startPosition.y)*Mathf.Rad2Deg));
				yield return null;
			}
			
			if(landing) {
				landing = false;
				// Clearing flying switches flap to its slow resting rhythm until the next flight.
				flying = false;
				yield return new WaitForSeconds(Random.Range(restTime.x, restTime.y));
				
				landAt = Time.time + Random.Range(flightTime.x, flightTime.y);
				flying = true;
			}
			
			yield return null;
		}
	}
	
	IEnumerator flap () {
		bool wingsOpen = true;
		while(true) {
			//doesn't simulate when offscreen, just doesn't allow movement change without this
			while(!AnimalController.shouldSimulate(transform)){
				yield return null;
			}
			
			if(flying) {
				wingsOpen = !wingsOpen;
				yield return new WaitForSeconds(flyingFlapSpeed);
			}
			else {
				wingsOpen = !wingsOpen;
				// While resting, the wings stay open only briefly and stay closed for a random 0.5
				// to 3 seconds.
				if(wingsOpen) {
					yield return new WaitForSeconds(flyingFlapSpeed);
				}
				else {
					yield return new WaitForSeconds(Random.Range(stationaryFlapSpeed.x, stationaryFlapSpeed.y));
				}
			}
			
			// Applied after the wait, so the new wing state shows only once that delay has passed.
			setWingsOpen(wingsOpen);
		}
	}
	
	public void setWingsOpen(bool open) {
		butterflyObject.transform.GetComponent<SpriteRenderer>().sprite = open ? openSprite[type] : closeSprite[type];
		shadowCreator.setShadowSprite(open ? openSprite[type] : closeSprite[type]);
	}
	
	public override void setSeasonSprite(Season season) {
		butterflyObject.transform.GetComponent<SpriteRenderer>().enabled = season == Season.Summer;
		shadowCreator.setActive(season == Season.Summer);
	}
}
