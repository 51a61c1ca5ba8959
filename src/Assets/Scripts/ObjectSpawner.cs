using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectSpawner : MonoBehaviour {
	/// <summary>
	/// Cell size in world units; a world position maps to its cell index as round(position /
	/// width), so with width 40 the cell 1 is centred at x = 40 and spans 20 to 60.
	/// </summary>
	public int width = 40;
	public int height = 40;
	/// <summary>
	/// Spawn budget per frame in spawnTreeRoutine: once the running total passes this, the
	/// coroutine yields one frame and the total resets to zero.
	/// </summary>
	public int batchNumber = 50;
	/// <summary>
	/// Frame batch size for spawnObjects, which yields after each full group of this many restored
	/// objects.
	/// </summary>
	public int batchNumberContinue = 500;
	/// <summary>
	/// Number of flower and rock patch attempts made per cell; an attempt is dropped when getPoint
	/// finds no free spot.
	/// </summary>
	public int totalPatchs = 50;
	public float patchSize = 1;
	/// <summary>
	/// Both range limits are rounded and passed to the integer Random.Range, whose maximum is
	/// exclusive, so (5, 10) yields 5 to 9 flowers per patch.
	/// </summary>
	public Vector2 patchFlowerRange = new Vector2(5, 10);
	public Vector2 patchRockRange = new Vector2(1, 3);
	public Transform[] flowers;
	public Transform[] rocks;
	/// <summary>
	/// Cell indices, not world coordinates, of cells already generated or restored from a save.
	/// </summary>
	public List<Vector2> grid = new List<Vector2>();
	/// <summary>
	/// World-space centres of cells waiting to be generated; the entry at index 0 is the cell in
	/// progress and stays in the list until that cell is finished.
	/// </summary>
	public List<Vector2> todoGrid = new List<Vector2>();
	public Transform player;
	public HUDController hudController;
	public DayController dayController;

	public bool loading = true;
	public static ObjectSpawner instance;

	public Transform[] treePrefab;
	public int treeLine;
	/// <summary>
	/// When set, each cell's bottom edge startY is compared with treeLine: below it spawn trees,
	/// fallen trees, squirrels and deer; above it spawn lingonberry bushes, dall sheep and lemming
	/// holes; a cell whose edge equals treeLine gets neither set.
	/// </summary>
	public bool hasTreeLine;
	/// <summary>
	/// Per-cell tree count for the treePrefab entry at the same index, so this array needs at least
	/// as many entries as treePrefab.
	/// </summary>
	public float[] amountOfTrees;
	public Transform berryBushPrefab;
	/// <summary>
	/// Each amountOf value below goes through spawnTransforms: 1 or more is a count per cell, and
	/// below 1 it is the chance that a single one spawns.
	/// </summary>
	public float amountOfBerryBush;
	public Transform bunnyHolePrefab;
	public float amountOfBunnyHole;
	public Transform grassClumpPrefab;
	public float amountOfGrassClump;
	public Transform fallenTreePrefab;
	public float amountOfFallenTree;
	public Transform butterflyPrefab;
	public float amountOfButterfly;
	public Transform bigRockPrefab;
	public float amountOfRock;
	public Transform foxPrefab;
	public float amountOfFox;
	public Transform squirrelPrefab;
	public float amountOfSquirrel;
	public Transform fireWeedPrefab;
	public float amountOfFireWeed;
	public Transform trapPrefab;
	public Transform snarePrefab;
	public Transform flintRockPrefab;
	/// <summary>
	/// Chance, from 0 to 1, that a patch also receives one flint rock.
	/// </summary>
	public float amountOfFlintRock;
	public Transform deerPrefab;
	public float amountOfDeer;
	public Transform dallSheepPrefab;
	public float amountOfDallSheep;
	public Transform[] rockGrassClumpPrefab;
	public float amountOfRockGrassClumps;
	public Transform alpineFlowerGroupPrefab;
	public float amountAlpineFlowerGroup;
	public Transform lindgonBushPrefab;
	public float amountOfLindgonBush;
	public Transform lemmingHolePrefab;
	public float amountOfLemmingHole;
	public Transform ptarmiganPrefab;
	public float amountOfPtarmigan;
	public Transform banesberryPrefab;
	public float amountOfBanesBerry;

	/// <summary>
	/// Indexed by the integer value of the season, so it needs one entry per season value that is
	/// used.
	/// </summary>
	public Color[] seasonColors;
	public bool overrideSpawnNewDEBUG;
	public Transform extraInventoryPrefab;
	public Transform foodCachePrefab;

	/// <summary>
	/// Scene objects destroyed before a saved camp's objects are rebuilt, so placed camp pieces do
	/// not appear twice.
	/// </summary>
	public GameObject[] destoryIfALoad;
	/// <summary>
	/// World positions compared with each cell's lower-left corner; a corner within Manhattan
	/// distance 2 of an entry makes getPoint test every candidate point against the
	/// NoSpawnController areas.
	/// </summary>
	public Vector2[] noSpawnGrids;

	public Transform iceHolePrefab;
	void Start () {
		// Sets the static accessor before any spawning starts, so other code that reads instance
		// during this frame finds it.
		instance = this;
		dayController.lastTotalSecAdd = Time.unscaledTime;
		Debug.Log ("Spawning Objects");
		// The fresh-world path runs when no save is flagged for loading, or when the debug
		// override forces it; only the origin cell is queued, and Update fills in the neighbours.
		if(OMOPlayerPrefs.GetInt("Load", 0) == 0 || overrideSpawnNewDEBUG){
			Debug.Log ("Loading New!");

			player.GetComponent<PlayerController> ().gender = OMOPlayerPrefs.GetInt ("PlayerSelectedGender", 0);
			spawnTrees (0, 0);
		} else {
			SaveContainer saveLoad = SaveContainer.getCurrentSave ();
			if(saveLoad!=null){
				Debug.Log ("Loading Existing: " + saveLoad.id);
				// Player Stats
				Debug.Log (saveLoad.hunger);
				dayController.hunger.setValue(saveLoad.hunger);
				dayController.fatigue.setValue(saveLoad.fatigue);
				dayController.hunger.setDamaged(saveLoad.hungerDamaged);
				dayController.fatigue.setDamaged(saveLoad.fatigueDamaged);
				dayController.playerPosioned = saveLoad.posionedDays;
				// Check if dead
				if(saveLoad.fatigue < 0){
					Debug.Log ("You are dead!");
					return;
				}
				dayController.passedJourney = true;
				Debug.Log ("Say you passed the journey!");
				dayController.dayNumber = saveLoad.dayNumber;
				dayController.totalSecs = saveLoad.secondsPlayed;
				dayController.season = saveLoad.winter ? SeasonObject.Season.Winter : SeasonObject.Season.Summer;
				hudController.hasBackPackAddOn = saveLoad.hasBackpackAddOn;

				// The fire state is restored through a scene object found by name, so the scene
				// needs an object called FirePit that carries a FireController.
				FireController fireController = GameObject.Find("FirePit").transform.GetComponent<FireController> ();
				player.GetComponent<PlayerController> ().gender = saveLoad.gender;

				player.transform.position = new Vector3(saveLoad.playerPositionX,saveLoad.playerPositionY,0);
				Debug.Log ("Saved Camps: " + saveLoad.camps.Count);
				// Camps are keyed by scene name, so each level restores only its own camp.
				SaveCamp saveCamp = saveLoad.getCampId(Application.loadedLevelName);
				if(saveCamp != null){
					// Destory Camp
					foreach(GameObject obj in destoryIfALoad){
						DestroyImmediate(obj);
					}
					// Spawn Back In
					fireController.totalLogs = saveCamp.fire;
					fireController.onFire = saveCamp.onFire;
					fireController.onEmbers = saveCamp.onEmbers;
					// The final two flags passed to createDroppedItem differ from a normal drop;
					// their meaning lives in HUDController.
					for(int i = 0; i < saveCamp.droppedItems.Count;i++){
						hudController.createDroppedItem(new InventoryItem((InventoryItem.Item)saveCamp.droppedItems[i].itemId,saveCamp.droppedItems[i].total),saveCamp.droppedItems[i].getPosition(),true,false);
					}
					// Restoring the saved cell indices into grid stops Update from generating
					// those cells again, while any cell not in the list is generated fresh once
					// the player comes near.
					for(int i = 0; i < saveCamp.gridItems.Count;i++){
						grid.Add(new Vector2(saveCamp.gridItems[i].x,saveCamp.gridItems[i].y));
					}
					StartCoroutine(spawnObjects(saveCamp.objects));
				} else {
					Debug.Log("Loading Camp Failed!");
					// With no camp saved for this scene, a fresh world is generated, though the
					// player stats restored above are kept.
					spawnTrees(0, 0);
				}
				// Items
				for(int i = 0; i < saveLoad.inventoryItems.Count; i++){
					hudController.items[i] = new InventoryItem((InventoryItem.Item)saveLoad.inventoryItems[i].itemId,saveLoad.inventoryItems[i].total);
				}
			} else {
				Debug.Log("Loading Existing Failed...");
				spawnTrees(0, 0);
			}
		}

		if(Application.loadedLevelName.Equals("WoodlandLake")){
				
		}
		if(Application.loadedLevelName.Equals("Alpine")){
		}
		if(Application.loadedLevelName.Equals("Mountain")){

		}
	}
	/// <summary>
	/// FindObjectsOfType searches the whole scene, so only SeasonObjects that exist at the time of
	/// the call get the new sprite; both spawn coroutines call this when they finish to cover what
	/// they created.
	/// </summary>
	public void changeSeason(SeasonObject.Season season){
		dayController.season = season;
		Camera.main.backgroundColor = seasonColors [(int)season];
		SeasonObject[] objects = FindObjectsOfType<SeasonObject> ();
		for(int i = 0; i < objects.Length;i++){
			objects [i].setSeasonSprite (season);
		}
	}
	public void flipSeason(){
		// Any season other than Summer flips to Summer.
		if (dayController.season == SeasonObject.Season.Summer) {
			changeSeason(SeasonObject.Season.Winter);
		} else {
			changeSeason(SeasonObject.Season.Summer);
		}

	}
	public static SaveContainer loadSaveContainer(){
		return SaveContainer.getCurrentSave ();
	}
	// Update is called once per frame
	void Update () {
		// Rounding picks the nearest cell centre: a player at x = 61 with width 40 gives 61 / 40 =
		// 1.525, which rounds to cell 2. The eight checks below cover the neighbours but not the
		// player's own cell.
		int x = Mathf.RoundToInt(player.transform.position.x / width);
		int y = Mathf.RoundToInt(player.transform.position.y / height);

		if (!hasSpawned (x + 1, y)) {
			spawnTrees (width * (x + 1), height * y);
		}
		if (!hasSpawned (x + 1, y + 1)) {
			spawnTrees (width * (x + 1), height * (y + 1));
		}
		if (!hasSpawned (x + 1, y - 1)) {
			spawnTrees (width * (x + 1), height * (y - 1));
		}
		if (!hasSpawned (x, y + 1)) {
			spawnTrees (width * (x), height * (y + 1));
		}
		if (!hasSpawned (x, y - 1)) {
			spawnTrees (width * (x), height * (y - 1));
		}
		if (!hasSpawned (x - 1, y)) {
			spawnTrees (width * (x - 1), height * (y));
		}
		if (!hasSpawned (x - 1, y + 1)) {
			spawnTrees (width * (x - 1), height * (y + 1));
		}
		if (!hasSpawned (x - 1, y - 1)) {
			spawnTrees (width * (x - 1), height * (y - 1));
		}
	}
	/// <summary>
	/// Points are cell indices compared with grid within 0.2, which for whole-number cells means
	/// equality. An empty list returns true, and cells that are queued but not yet recorded count
	/// as missing.
	/// </summary>
	public bool hasSpawnedAll(List<Vector2> should){
		foreach(Vector2 point in should){
			bool spawned = false;
			foreach(Vector2 point2 in grid){
				if(Vector2.Distance(point,point2) < .2F){
					spawned = true;
					break;
				}
			}
			if(!spawned){
				return false;
			}
		}
		return true;
	}
	public bool hasSpawned(int x,int y){
		for (int i = 0; i < grid.Count; i++) {
			if (Vector2.Distance (new Vector2(x,y), grid[i]) < .2F) {
				return true;
			}
		}
		for (int i = 0; i < todoGrid.Count; i++) {
			Vector2 pos = new Vector2(Mathf.RoundToInt(todoGrid[i].x/width),Mathf.RoundToInt(todoGrid[i].y/height));
			if (Vector2.Distance (new Vector2(x,y), pos) < .2F) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Takes cell indices, rounds them and queues the ones not found in either list, scaling them
	/// back to world centres for spawnTrees.
	/// </summary>
	public void SpawnGrids(List<Vector2> add){
		foreach(Vector2 point in add){
			// Does spawn test
			bool spawned = false;
			foreach(Vector2 pos in grid){
				if(Mathf.RoundToInt(pos.x) == Mathf.RoundToInt(point.x) && Mathf.RoundToInt(pos.y) == Mathf.RoundToInt(point.y)){
					spawned = true;
					break;
				}
			}
			foreach(Vector2 pos in todoGrid){
				if(Mathf.RoundToInt(pos.x/width) == Mathf.RoundToInt(point.x) && Mathf.RoundToInt(pos.y/height) == Mathf.RoundToInt(point.y)){
					spawned = true;
					break;
				}
			}
			if(!spawned){
				Debug.Log(point);
				spawnTrees(point.x*width,point.y*height);

			}
		}
	}
	/// <summary>
	/// The coroutine starts only when this add makes the queue length one. Otherwise a running
	/// routine picks up the new entry, because it removes its current entry only after finishing
	/// it. Duplicates are not filtered here; callers check hasSpawned first.
	/// </summary>
	public void spawnTrees(float midX, float midY){
		todoGrid.Add (new Vector2 (midX, midY));
		if(todoGrid.Count == 1){
			StartCoroutine(spawnTreeRoutine());
		}
	}
	IEnumerator spawnTreeRoutine(){
		Debug.Log ("Starting Spawn Tree Routine");
		do{
			// The first yield lets the rest of the current frame, including further spawnTrees
			// calls, run before the work begins.
			yield return null;

			loading = true;
			float total = 0;
			float midX = todoGrid[0].x;
			float midY = todoGrid[0].y;


			// The cell is recorded in grid before any object is placed, so a cell counts as
			// spawned while it is still being filled.
			grid.Add(new Vector2(Mathf.RoundToInt(midX/width),Mathf.RoundToInt(midY/height)));
			// Spawn Normal
			float startX = midX - width / 2;
			float startY = midY - height / 2;
			// Spawn Trees
			for(int idx = 0; idx < treePrefab.Length; idx++){
				if(!hasTreeLine || startY < treeLine){
					for(int i = 0; i < amountOfTrees[idx];i++){
						spawnTransforms (1, treePrefab[idx], startX, startY);
						total++;
						// total counts objects created since the last yield; crossing batchNumber
						// spreads the work of one cell over several frames.
						if(total > batchNumber){
							total = 0;
							yield return null;
						}
					}
				}
			}
			spawnTransforms (amountOfBerryBush, berryBushPrefab, startX, startY);
			total += amountOfBerryBush;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			if(hasTreeLine && startY > treeLine){
				spawnTransforms (amountOfLindgonBush, lindgonBushPrefab, startX, startY);
				total += amountOfLindgonBush;
				if(total > batchNumber){
					total = 0;
					yield return null;
				}
			}
			for(int i = 0; i < amountOfGrassClump;i++){
				spawnTransforms (1, grassClumpPrefab, startX, startY);
				// Each grass clump adds 4 to the budget instead of 1, so with batchNumber 50 a
				// yield follows roughly every 13 clumps.
				total += 4;
				if(total > batchNumber){
					total = 0;
					yield return null;
				}
			}
			if(!hasTreeLine || startY < treeLine){
				spawnTransforms (amountOfFallenTree, fallenTreePrefab, startX, startY);
			}
			// The fallen-tree amount is added to the budget even when the tree-line test skipped
			// it; the same holds for squirrels, deer and dall sheep below.
			total += amountOfFallenTree;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			spawnTransforms (amountOfButterfly, butterflyPrefab, startX, startY);
			total += amountOfButterfly;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			spawnTransforms (amountOfRock, bigRockPrefab, startX, startY);
			total += amountOfRock;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			if(!hasTreeLine || startY < treeLine){
				spawnTransforms (amountOfSquirrel, squirrelPrefab, startX, startY);
			}
			total += amountOfSquirrel;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			spawnTransforms (amountOfFox, foxPrefab, startX, startY);
			total += amountOfFox;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			if(!hasTreeLine || startY < treeLine){
				spawnTransforms (amountOfDeer, deerPrefab, startX, startY);
			}
			total += amountOfDeer;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			if(hasTreeLine && startY > treeLine){
				spawnTransforms (amountOfDallSheep, dallSheepPrefab, startX, startY);
			}
			total += amountOfDallSheep;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			spawnTransforms (amountOfBunnyHole, bunnyHolePrefab, startX, startY);
			total += amountOfBunnyHole;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			spawnTransforms (amountOfFireWeed, fireWeedPrefab, startX, startY);
			total += amountOfFireWeed;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			// spawning Rock of Grass Clumps
			if(rockGrassClumpPrefab.Length > 0){
				for(int i = 0; i < amountOfRockGrassClumps;i++){
					// Each clump picks a random entry of rockGrassClumpPrefab, so one cell mixes
					// the clump variants.
					spawnTransforms (1, rockGrassClumpPrefab[Random.Range(0,rockGrassClumpPrefab.Length)], startX, startY);
					total ++;
					if(total > batchNumber){
						total = 0;
						yield return null;
					}
				}
			}
			// SpawnAlpine Flowers!
			for(int i = 0; i < amountAlpineFlowerGroup;i++){
				spawnTransforms (1, alpineFlowerGroupPrefab, startX, startY);
				total ++;
				if(total > batchNumber){
					total = 0;
					yield return null;
				}
			}


			if(hasTreeLine && startY > treeLine){
				spawnTransforms (amountOfLemmingHole, lemmingHolePrefab, startX, startY);
				total += amountOfLemmingHole;
				if(total > batchNumber){
					total = 0;
					yield return null;
				}
			}
			spawnTransforms (amountOfBanesBerry, banesberryPrefab, startX, startY);
			total += amountOfBanesBerry;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			spawnTransforms (amountOfPtarmigan, ptarmiganPrefab, startX, startY);
			total += amountOfPtarmigan;
			if(total > batchNumber){
				total = 0;
				yield return null;
			}
			// Spawn Patchs
			for(int i = 0; i < totalPatchs; i++){
				Vector2 position = getPoint(startX,startY);
				// getPoint returns Vector2.zero when it could not find a spot outside the no-spawn
				// areas, and the whole patch is then skipped.
				if(position != Vector2.zero){
					int totalFlowers = Random.Range(Mathf.RoundToInt(patchFlowerRange.x),Mathf.RoundToInt(patchFlowerRange.y));
					int totalRocks = Random.Range(Mathf.RoundToInt(patchRockRange.x),Mathf.RoundToInt(patchRockRange.y));

					for(int idx = 0; idx < totalFlowers; idx++){
						// insideUnitCircle scaled by patchSize keeps every piece of a patch within
						// patchSize of the patch centre.
						Vector2 offset = Random.insideUnitCircle;
						float xOffset = offset.x * patchSize;
						float yOffset = offset.y * patchSize;
						Transform newFlower = Instantiate(flowers[Random.Range(0,flowers.Length)],new Vector3(position.x + xOffset, position.y + yOffset,0),Quaternion.identity) as Transform;
						newFlower.parent = transform;

						// Sorting order is round(y * -10), so an object lower on screen draws in
						// front: y = 2.34 gives -23 and y = -1 gives 10.
						newFlower.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(newFlower.position.y * -10);
						total ++;
						if(total > batchNumber){
							total = 0;
							yield return null;
						}
					}
					for(int idx = 0; idx < totalRocks; idx++){
						Vector2 offset = Random.insideUnitCircle;
						float xOffset = offset.x * patchSize;
						float yOffset = offset.y * patchSize;
						Transform newRock = Instantiate(rocks[Random.Range(0,rocks.Length)],new Vector3(position.x + xOffset, position.y + yOffset,0),Quaternion.identity) as Transform;
						newRock.parent = transform;
						newRock.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(newRock.position.y * -10);
						total ++;
						if(total > batchNumber){
							total = 0;
							yield return null;
						}
					}
					if(Random.value < amountOfFlintRock){
						Vector2 offset = Random.insideUnitCircle;
						float xOffset = offset.x * patchSize;
						float yOffset = offset.y * patchSize;
						Transform newRock = Instantiate(flintRockPrefab,new Vector3(position.x + xOffset, position.y + yOffset,0),Quaternion.identity) as Transform;
						newRock.parent = transform;
						newRock.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(newRock.position.y * -10);
						total ++;
						if(total > batchNumber){
							total = 0;
							yield return null;
						}
					}
				}

			}
			// spawning
			yield return null;
			todoGrid.RemoveAt(0);
		}while(todoGrid.Count > 0);
		// Runs once, after the queue is empty, so every object spawned across all queued cells
		// gets the current season's sprite.
		changeSeason (dayController.season);
		loading = false;
	}
	public Vector2 getPoint(float startX,float startY){
		// Random.value lies in [0, 1], so the point falls anywhere in the cell rectangle that
		// starts at (startX, startY).
		Vector2 point = new Vector2(startX + width * Random.value, startY + height * Random.value);
		// The costly no-spawn test runs only for cells whose corner is near a noSpawnGrids entry;
		// elsewhere the first random point is used as is.
		if(containedInNoSpawnCheck(startX,startY)){
			int tries = 0;
			while(isInNoSpawn(point) && tries < 5){
				tries ++;
				point = new Vector2(startX + width * Random.value, startY + height * Random.value);
			}
			// Once tries reaches 5 the method returns Vector2.zero, which every caller treats as
			// no spot found.
			if(tries >=5){
				return Vector2.zero;
			}
		}
		return point;
	}
	public bool containedInNoSpawnCheck(float x,float y){
		foreach(Vector2 check in noSpawnGrids){
			// Manhattan distance in world units: a corner at (60, 20) matches an entry at (61,
			// 20.5), since 1 + 0.5 is less than 2.
			if(Mathf.Abs(check.x - x)+Mathf.Abs(check.y-y) < 2){
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Objects without their own SpriteRenderer sort through each direct child's renderer, using
	/// the parent's y; deeper descendants are left unchanged.
	/// </summary>
	public void updateSorting(Transform obj){
		if(obj.GetComponent<SpriteRenderer>() == null){
			for(int i = 0; i < obj.childCount;i++){
				if(obj.GetChild(i).GetComponent<SpriteRenderer>() != null){
					obj.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(obj.position.y * -10);
				}
			}
		}else{
			obj.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(obj.position.y * -10);
		}
	}
	public void spawnTransforms(float times, Transform prefab,float startX,float startY){
		// Amounts of 1 or more loop while i < times, so 2.5 runs three times (i = 0, 1, 2). Below
		// 1, the amount is a single chance, so 0.3 spawns one object about 30% of the time and 0
		// never spawns one.
		if(times >= 1){
			for(int i = 0; i < times; i++){
				Vector2 point = getPoint(startX,startY);
				if(point != Vector2.zero){
					Transform newTransform = Instantiate(prefab,new Vector3(point.x,point.y,0),Quaternion.identity) as Transform;
					// Every spawned object is parented to this spawner, so the whole generated
					// world sits under one transform.
					newTransform.parent = transform;
					updateSorting (newTransform);
				}
			}
		}else{
			if(Random.value < times){
				Vector2 point = getPoint(startX,startY);
				if(point != Vector2.zero){
					Transform newTransform = Instantiate(prefab,new Vector3(point.x,point.y,0),Quaternion.identity) as Transform;
					newTransform.parent = transform;
					updateSorting (newTransform);
				}
			}
		}
	}
	public bool isInNoSpawn(Vector2 point){
		// Each call searches the whole scene and casts one zero-length ray, which returns the 2D
		// colliders at the point; those hits are shared with every NoSpawnController.
		NoSpawnController[] noSpawns = FindObjectsOfType<NoSpawnController>();
		RaycastHit2D[] hits = Physics2D.RaycastAll(point,Vector2.zero);
		for(int i = 0; i < noSpawns.Length;i++){
			if(noSpawns[i].GetComponent<NoSpawnController>().isInNoSpawn(point,hits)){
				return true;
			}
		}
		return false;
	}

	IEnumerator spawnObjects(List<SaveObject> objects){
		loading = true;
		int spawning = 0;
		while(spawning < objects.Count){
			SaveObject obj = objects[spawning];
			Transform newObject = null;
			// Spawn Object Types
			switch((SaveObject.Object) obj.objectId){
				// Trees
				case SaveObject.Object.TreeA:
					newObject = Instantiate(treePrefab[0],obj.getPosition(),Quaternion.identity) as Transform;
					// A false attribute turns a tree into a stump; the default true keeps it
					// standing when the attribute is missing.
					if(!obj.getAttribute1Bool(true)){
						newObject.transform.GetComponent<TreeController>().changeToStump(false);
					}
					break;
				case SaveObject.Object.TreeB:
					newObject = Instantiate(treePrefab[1],obj.getPosition(),Quaternion.identity) as Transform;
					if(!obj.getAttribute1Bool(true)){
						newObject.transform.GetComponent<TreeController>().changeToStump(false);
					}
					break;
				case SaveObject.Object.TreeC:
					newObject = Instantiate(treePrefab[2],obj.getPosition(),Quaternion.identity) as Transform;
					if(!obj.getAttribute1Bool(true)){
						newObject.transform.GetComponent<TreeController>().changeToStump(false);
					}
					break;
				case SaveObject.Object.TreeD:
					newObject = Instantiate(treePrefab[3],obj.getPosition(),Quaternion.identity) as Transform;
					if(!obj.getAttribute1Bool(true)){
						newObject.transform.GetComponent<TreeController>().changeToStump(false);
					}
					break;
				case SaveObject.Object.BerryBush:
					newObject = Instantiate(berryBushPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					// A false attribute marks the bush as already picked; the lingonberry and
					// banesberry cases below follow the same rule.
					if(!obj.getAttribute1Bool(true)){
						newObject.transform.GetComponent<BerryController>().takeBerries();
					}
					break;
				case SaveObject.Object.BanesBerryBush:
					newObject = Instantiate(banesberryPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					if(!obj.getAttribute1Bool(true)){
						newObject.transform.GetComponent<BerryController>().takeBerries();
					}
					break;
				case SaveObject.Object.LingonBerryBush:
					newObject = Instantiate(lindgonBushPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					if(!obj.getAttribute1Bool(true)){
						newObject.transform.GetComponent<BerryController>().takeBerries();
					}
					break;
				case SaveObject.Object.BunnyHole:
					newObject = Instantiate(bunnyHolePrefab,obj.getPosition(),Quaternion.identity) as Transform;
					// The saved count sets both the capacity and the current number in the hole,
					// and newHole = false keeps the controller from treating the hole as freshly
					// generated; lemming holes use the same controller and rule.
					newObject.transform.GetComponent<BunnyHoleController>().maxBunnies = obj.getAttribute1Int(0);
					newObject.transform.GetComponent<BunnyHoleController>().totalBunniesInHole = obj.getAttribute1Int(0);
					newObject.transform.GetComponent<BunnyHoleController>().newHole = false;
					break;
				case SaveObject.Object.GrassClump:
					newObject = Instantiate(grassClumpPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.FallenTree:
					newObject = Instantiate(fallenTreePrefab,obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.Butterfly:
					newObject = Instantiate(butterflyPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					newObject.transform.GetComponent<ButterflyController>().type = obj.getAttribute1Int(0);
					break;
				case SaveObject.Object.BigRock:
					newObject = Instantiate(bigRockPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.Fox:
					newObject = Instantiate(foxPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.Ptarmigan:
					newObject = Instantiate(ptarmiganPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.Deer:
					newObject = Instantiate(deerPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.DallSheep:
					newObject = Instantiate(dallSheepPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.Squirrel:
					newObject = Instantiate(squirrelPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.Flower:
					// Flower and rock variants are stored 1-based, so subtracting 1 gives the
					// array index and the default of 1 gives the first prefab.
					newObject = Instantiate(flowers[obj.getAttribute1Int(1)-1],obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.Rock:
					newObject = Instantiate(rocks[obj.getAttribute1Int(1)-1],obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.Trap:
					newObject = Instantiate(trapPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					newObject.GetComponent<TrapController>().setState(obj.getAttribute1Int(0));
					break;
				case SaveObject.Object.Fireweed:
					newObject = Instantiate(fireWeedPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					newObject.GetComponent<FireweedController>().setState(obj.getAttribute1Int(0));
					break;
				case SaveObject.Object.Snare:
					newObject = Instantiate(snarePrefab,obj.getPosition(),Quaternion.identity) as Transform;
					newObject.GetComponent<SnareController>().setState(obj.getAttribute1Int(0));
					break;
				case SaveObject.Object.FlintRock:
					newObject = Instantiate(flintRockPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.RockGrassClumpA:
					newObject = Instantiate(rockGrassClumpPrefab[0],obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.RockGrassClumpB:
					newObject = Instantiate(rockGrassClumpPrefab[1],obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.RockGrassClumpC:
					newObject = Instantiate(rockGrassClumpPrefab[2],obj.getPosition(),Quaternion.identity) as Transform;
					break;
				case SaveObject.Object.AlpineFlowerGroup:
					newObject = Instantiate(alpineFlowerGroupPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					newObject.GetComponent<AlpineFlowerGroup>().setState(obj.getAttribute1Int(0));
					break;
				case SaveObject.Object.ExtraInventory:
					newObject = Instantiate(extraInventoryPrefab,obj.getPosition(),Quaternion.identity) as Transform;
					// Extra inventory and food caches pass the raw attribute string to setState,
					// unlike the int-parsed state of the other types.
					newObject.GetComponent<ExtraInventoryController>().setState(obj.attribute1);
					break;
				case SaveObject.Object.FoodCache:
					newObject = Instantiate(foodCachePrefab,obj.getPosition(),Quaternion.identity) as Transform;
					newObject.GetComponent<ExtraInventoryController>().setState(obj.attribute1);
					break;
				case SaveObject.Object.IceHole:
					newObject = Instantiate(iceHolePrefab,obj.getPosition(),Quaternion.identity) as Transform;
					newObject.GetComponent<IceHoleController>().setState(obj.getAttribute1Int(0));
					break;
				case SaveObject.Object.LemmingHole:
					newObject = Instantiate(lemmingHolePrefab,obj.getPosition(),Quaternion.identity) as Transform;
					newObject.transform.GetComponent<BunnyHoleController>().maxBunnies = obj.getAttribute1Int(0);
					newObject.transform.GetComponent<BunnyHoleController>().totalBunniesInHole = obj.getAttribute1Int(0);
					newObject.transform.GetComponent<BunnyHoleController>().newHole = false;
					break;
			}
			// Make child
			newObject.parent = transform;
			// Update sprite depth
			if(newObject.GetComponent<SpriteRenderer>() == null){
				for(int i = 0; i < newObject.childCount;i++){
					if(newObject.GetChild(i).GetComponent<SpriteRenderer>() != null){
						newObject.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(newObject.position.y * -10);
					}
				}
			}else{
				newObject.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(newObject.position.y * -10);
			}
			// wait for
			if(spawning % batchNumberContinue == batchNumberContinue-1){
				yield return null;
			}
			spawning++;
		}
		// Restored objects are not added to grid here; grid was filled from the saved cell list in
		// Start.
		loading = false;
		changeSeason (dayController.season);
	}
}
