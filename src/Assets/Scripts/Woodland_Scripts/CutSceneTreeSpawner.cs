/*
 * Fakes walking forward in a cutscene: trees spawned around this object sink, spread sideways and
 * grow as if approaching. Start runs spawnTrees, which first pre-simulates bufferSeconds of trees
 * so the scene opens already filled, then spawns at random intervals. The public startMountains
 * raises the mountain, slides the clouds and later spawns the cabin. When the cabin sinks below
 * cabinGoTo it clears the shared animationActive flag, which freezes every moving object in place.
 * It then stops the player animation, fades to black and loads Woodland.
 */
using UnityEngine;
using System.Collections;

public class CutSceneTreeSpawner : MonoBehaviour {

	public Transform treePrefab;
	public Sprite[] treeSprites;
	public Vector2 xTreePos = new Vector2(-10f, 10f);
	public float fullSize = 6f;
	public float growAmount = 1f;
	public float length = 2f;
	public float bufferSeconds = 0f;
	public float walkSpeed = 2f;
	public float perspectiveSpeed = 0.5f;
	public float startSize = 0.3f;
	public Vector2 spawnRate = new Vector2(0.1f, 0.3f);
	public float perspectiveScale = 2f;
	public float verticalScale = 6f;
	public float speedOffset = 0.3f;
	public bool scaleOffset = true;
	public float bufferInterval = 0.1f;
	public float animationLength = 10f;
	public Transform mountain;
	public Vector2 mountainHeight = new Vector2(0f, 0f);
	public Transform clouds;
	public Vector2 cloudX = new Vector2(-6f, 6f);
	public Transform cabinPrefab;
	public float cabinGoTo = 0f;
	public Transform player;
	public Vector2 noSpawn = new Vector2(-0.05f, 0.05f);
	public bool animationActive = true;
	public float cabinAnimationLength = 3f;
	public SpriteRenderer blackFade;
	public float fadeLengthOut = 5f;






	// Use this for initialization
	void Start ()
	{
		StartCoroutine(spawnTrees());
	}

	IEnumerator spawnTrees()
	{
		// Each pre-simulated tree gets the time left in the buffer, so earlier ones fast-forward
		// further. For example, with 2 seconds the first tree runs 2, the next about 1.8.
		float totalBuffer = bufferSeconds;
		float startBuffer = totalBuffer;
		while(totalBuffer > 0)
		{
			StartCoroutine(spawnTree(totalBuffer));
			totalBuffer -= Random.Range(spawnRate.x, spawnRate.y);
			// The loop yields once per bufferInterval of simulated time, spreading the
			// pre-simulation over several frames.
			if(startBuffer - totalBuffer > bufferInterval)
			{
				startBuffer = totalBuffer;
				yield return null;
			}
		}
		while(animationActive)
		{
			StartCoroutine(spawnTree(0));
			yield return new WaitForSeconds(Random.Range(spawnRate.x, spawnRate.y));
		}
	}
	
	IEnumerator spawnTree(float bufferTime)
	{
		float startBuffer = bufferTime;
		Vector3 spawnPos = transform.position;
		spawnPos.x +=  Random.Range(xTreePos.x, xTreePos.y);
		// A reroll adds another random offset rather than replacing the value, until x lies
		// outside the noSpawn band around the centre.
		while(spawnPos.x >= transform.position.x + noSpawn.x &&
		      spawnPos.x <= transform.position.x + noSpawn.y)
		{
			spawnPos.x +=  Random.Range(xTreePos.x, xTreePos.y);
		}
		Transform tree = Instantiate(treePrefab, spawnPos, Quaternion.identity) as Transform;
		// treeSprites must not be empty.
		tree.GetComponent<SpriteRenderer>().sprite = treeSprites[Random.Range(0, treeSprites.Length)];
		tree.parent = transform;
		tree.localScale=new Vector3(startSize, startSize, startSize);

		// lastSize holds the collider half-height so that scaleOffset can lift the tree by however
		// much it grew each step.
		float lastSize = tree.GetComponent<Collider2D>().bounds.extents.y;
		// The step is a fixed 1/60 while pre-simulating and the real frame time afterwards.
		float delta = 1f / 60f;
		// The tree ends once it is fullSize*length below the spawner (12 units by default) or when
		// the animation stops.
		while(tree.transform.position.y > transform.position.y - fullSize * length && animationActive)
		{
			float diff = Mathf.Abs(tree.transform.position.y - transform.position.y);
			// Scale grows linearly with depth and is capped. With the defaults, 3 units below
			// gives 3/6*1 = 0.5, so the scale is 0.8; from 6 units down it stays 1.3.
			diff = diff/fullSize * growAmount;
			if(diff > growAmount)
				diff = growAmount;
			float scale = startSize + diff;
			tree.localScale = new Vector3(scale, scale, scale);
			if(tree.childCount > 0)
			{
				tree.GetChild(0).localScale = new Vector3(scale, scale, scale);
			}
			// The tree falls faster the lower it is. With the defaults it falls 0.1 units/s at the
			// spawner and 2.1 units/s at 6 units below.
			float moveSpeed = -walkSpeed * delta * ((Mathf.Abs(tree.transform.position.y - transform.position.y) + speedOffset)/verticalScale);
			// Sideways drift away from the centre is proportional to horizontal distance. At 10
			// units out this is 10/2*0.5 = 2.5 units/s.
			if(tree.transform.position.x > transform.position.x)
				tree.transform.Translate(new Vector3(Mathf.Abs(tree.transform.position.x - transform.position.x) / perspectiveScale * perspectiveSpeed * delta ,moveSpeed, 0));
			else
				tree.transform.Translate(new Vector3(-(Mathf.Abs(tree.transform.position.x - transform.position.x) / perspectiveScale ) * perspectiveSpeed * delta,moveSpeed, 0));
			if(scaleOffset)
			{
				tree.Translate(new Vector3(0, tree.GetComponent<Collider2D>().bounds.extents.y - lastSize, 0));
				lastSize = tree.GetComponent<Collider2D>().bounds.extents.y;
			}
			if(bufferTime <= 0)
			{
				yield return null;
				delta = Time.deltaTime;
			}
			else
			{
				delta = 1f / 60f;
				bufferTime -= delta;
				if(startBuffer - bufferTime > bufferInterval)
				{
					startBuffer = bufferTime;
					yield return null;
				}
			}
		}
		// Trees still on screen when the animation stops are left frozen, not destroyed.
		if(animationActive)
			Destroy(tree.gameObject);
	}

	public void startMountains()
	{
		StartCoroutine(raiseTheWorld());
	}

	IEnumerator raiseTheWorld()
	{
		float startTime = Time.time;
		bool spawnedCabin = false;
		while(Time.time < startTime + animationLength && animationActive)
		{
			// Progress runs from 0 to 1. Mountain y goes from mountainHeight.x to x+y, and cloud x
			// goes from cloudX.x to x+y.
			float progress = 1f - Mathf.Abs(startTime + animationLength - Time.time)/animationLength;
			mountain.transform.localPosition = new Vector3(0, mountainHeight.x + progress * mountainHeight.y, 0);
			clouds.transform.localPosition = new Vector3(cloudX.x +  progress * cloudX.y, clouds.transform.localPosition.y, 0);
			// The cabin starts once, when less than cabinAnimationLength remains. With 10 and 3,
			// that is after 7 seconds.
			if(Mathf.Abs(startTime + animationLength - Time.time) < cabinAnimationLength && !spawnedCabin)
			{
				spawnedCabin = true;
				StartCoroutine(startCabin());
			}
			yield return null;
		}
		yield return null;
	}

	IEnumerator startCabin()
	{
		// The cabin spawns at the centre and only moves vertically.
		Transform cabin = Instantiate(cabinPrefab, transform.position, Quaternion.identity) as Transform;
		cabin.parent = transform;
		cabin.localScale=new Vector3(startSize, startSize, startSize);

		float lastSize = cabin.GetComponent<Collider2D>().bounds.extents.y;
		while(animationActive)
		{
			float diff = Mathf.Abs(cabin.transform.position.y - transform.position.y);
			diff = diff/fullSize * growAmount;
			if(diff > growAmount)
				diff = growAmount;
			float scale = startSize + diff;
			cabin.localScale = new Vector3(scale, scale, scale);
			if(cabin.childCount > 0)
			{
				cabin.GetChild(0).localScale = new Vector3(scale, scale, scale);
			}
			float moveSpeed = -walkSpeed * Time.deltaTime * ((Mathf.Abs(cabin.transform.position.y - transform.position.y) + speedOffset)/verticalScale);
			cabin.transform.Translate(new Vector3(0, moveSpeed, 0));
			if(scaleOffset)
			{
				cabin.Translate(new Vector3(0, cabin.GetComponent<Collider2D>().bounds.extents.y - lastSize, 0));
				lastSize = cabin.GetComponent<Collider2D>().bounds.extents.y;
			}
			// cabinGoTo is a world y value; passing it ends every spawn and move loop.
			if(cabin.transform.position.y < cabinGoTo)
			{
				animationActive = false;
			}
			yield return null;
		}
		//stop character
		player.GetComponent<SpriteAnimationController>().animating = false;
		//small wait
		yield return new WaitForSeconds(3f);
		//fade out
		float fadeStart = Time.time;
		while(Time.time < fadeStart + fadeLengthOut)
		{
			// Alpha climbs from 0 to 1 over fadeLengthOut.
			blackFade.color = new Color(1f,1f,1f, ((1f) - ((fadeStart + fadeLengthOut - Time.time)/fadeLengthOut)));
			yield return null;
		}
		Debug.Log ("Start New Camp Level!");
		StartCoroutine(loadLevel("Woodland"));
	}

	IEnumerator loadLevel(string levelName)
	{
		AsyncOperation async = Application.LoadLevelAsync (levelName);
		// Yielding the operation resumes only when loading finishes.
		yield return async;
		Debug.Log ("Loading complete");
	}


}
