/*
 * A lake fills itself with fish at start, spawns ripple effects on request and swaps its sprite
 * and collider mode by season. spawnFish places each fish at a point from getPositionInCollider,
 * hands it coll as its lake collider and parents it to the lake.
 */
using UnityEngine;

public class LakeController : SeasonObject {

	public int totalFish = 40;
	public static LakeController instance;
	public Transform fishPrefab;
	public Collider2D coll;
	public Collider2D lakeNearColl;
	public Transform ripplePrefab;
	public Transform rippleDirectionPrefab;
	public Sprite summerLakeSprite;
	public Sprite winterLakeSprite;

	public static LakeController getInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		spawnFish();
	}

	public void spawnFish()
	{
		// Failed samples are skipped, so fewer than totalFish may appear.
		for(int i=0; i < totalFish; i++)
		{
			Vector3 point = getPositionInCollider();
			if(point != Vector3.zero)
			{
				Transform fish = Instantiate(fishPrefab, point, Quaternion.identity) as Transform;
				fish.GetComponent<FishController>().lakeCollider = coll;
				fish.parent = transform;
			}
		}
	}

	public Vector3 getPositionInCollider()
	{
		for(int attempt=0; attempt < 5; attempt++)
		{
			// Samples a circle around the lake's position whose radius is the larger bounds
			// extent, keeping only points coll covers; five tries at most.
			Vector2 point = v3To2(transform.position) + Random.insideUnitCircle * (coll.bounds.extents.x > coll.bounds.extents.y ? coll.bounds.extents.x : coll.bounds.extents.y);
			if(coll.OverlapPoint(point))
				return point;
		}
		// Zero signals failure, so a valid point exactly at the origin is also treated as failure.
		return Vector3.zero;
	}

	public void makeRipple(Vector3 point)
	{
		Instantiate(ripplePrefab, point, Quaternion.identity);
	}

	public void makeDirectionRipple(Vector3 point, Vector3 direction)
	{
		Transform directionRipple =Instantiate(rippleDirectionPrefab, point, Quaternion.identity) as Transform;
		
		// Atan2 gives the direction's angle about the z axis, e.g. direction (0, 1) yields 90
		// degrees.
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		Quaternion rot = Quaternion.AngleAxis(angle, Vector3.forward);
		directionRipple.transform.rotation = rot;
	}

	public static Vector2 v3To2(Vector3 v3)
	{
		return new Vector2(v3.x, v3.y);
	}


	public override void setSeasonSprite(Season season)
	{
		switch(season)
		{
		case Season.Summer:
			for(int i=0; i < affectedSprites.Length; i++)
			{
				affectedSprites[i].sprite = summerLakeSprite;
			}
			// Summer makes the collider solid and winter makes it a trigger; other seasons leave
			// sprites and collider unchanged.
			coll.isTrigger = false;
			break;
		case Season.Winter:
			for(int i=0; i < affectedSprites.Length; i++)
			{
				affectedSprites[i].sprite = winterLakeSprite;
			}
			coll.isTrigger = true;
			break;

		}
	}

}
