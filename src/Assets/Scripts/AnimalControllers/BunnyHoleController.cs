/*
 * Keeps two counts for a bunny hole: totalBunniesInHole is how many bunnies are inside and free to
 * spawn, and bunnies is how many still belong to the hole. spawnBunny and captureBunny move a
 * bunny out of and back into the hole, changing only the first count. removeBunny lowers the
 * second count and sets the hole's sprite.
 */
using UnityEngine;
using System.Collections;

public class BunnyHoleController : SeasonObject {
	public Transform bunnyPrefab;
	
	public int maxBunnies = 2;
	public int totalBunniesInHole;
	public int bunnies; //number here
	
	public Sprite[] unusedSprite;
	public Sprite[] usedSprite;
	
	public Vector2 bunnyExitTime = new Vector2(5f, 60f);
	
	public bool newHole = true;
	
	void Start () {
		if(newHole) {
			// Integer Random.Range excludes its upper bound, so maxBunnies = 2 gives 1 or 2
			// bunnies.
			totalBunniesInHole = Random.Range(1, maxBunnies + 1);
			bunnies = totalBunniesInHole;
		}
		else {
			bunnies = totalBunniesInHole;
		}
		
		StartCoroutine (bunnyEscape());
		
		if(Random.value > 0.5f) {
			spawnBunny();
		}
	}
	
	public void removeBunny () {
		// Once this reaches zero, the hole shows its unused sprite for the current season.
		bunnies --;
		if (bunnies == 0) {
			GetComponent<SpriteRenderer>().sprite = unusedSprite[(int)DayController.instance.season];
		}
	}
	
	IEnumerator bunnyEscape() {
		while(true) {
			//doesn't simulate when offscreen, just doesn't allow movement change without this
			while(!AnimalController.shouldSimulate(transform)){
				yield return null;
			}
			
			// Waits here while every bunny is outside, so the exit timer only starts once one has
			// come back.
			while(totalBunniesInHole <= 0) {
				yield return null;
			}
			
			yield return new WaitForSeconds(Random.Range(bunnyExitTime.x, bunnyExitTime.y));
			
			//spawn bunny
			spawnBunny();
			
			yield return null;
		}
	}
	
	public void spawnBunny() {
		// With no bunny inside, nothing spawns and the count cannot go below zero.
		if(totalBunniesInHole > 0) {
			Transform bunnyTrans = (Instantiate(bunnyPrefab, this.transform.position, Quaternion.identity) as Transform);
			bunnyTrans.transform.GetComponent<BunnyController>().myBunnyHole = this.transform;
			bunnyTrans.parent = transform;
			totalBunniesInHole--;
		}
	}
	
	public void captureBunny() {
		totalBunniesInHole ++;
	}
	
	public override void setSeasonSprite(Season season) {
		// Sets the sprite from the number of bunnies still belonging to the hole, not from how
		// many are inside it.
		if (bunnies == 0) {
			GetComponent<SpriteRenderer>().sprite = unusedSprite[(int)season];
		}
		else {
			GetComponent<SpriteRenderer>().sprite = usedSprite[(int)season];
		}
	}
}
