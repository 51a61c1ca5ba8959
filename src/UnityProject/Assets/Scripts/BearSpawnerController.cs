/*
 * Spawns a bear near the player when the player crosses into a new grid cell, then pans the camera
 * to show it. Update turns the transform's position into a grid cell and fires onChangedGrid on
 * each change; Start subscribes CheckSpawnBear, which counts the change per save and rolls a
 * scene-dependent chance. TryToSpawnBear starts the SpawnBear coroutine, which asks ObjectSpawner
 * for the cells between bear and player, waits until they exist, instantiates the bear and runs
 * the camera pan with player control off. The static instance lets isActive and DestoryBear reach
 * the current bear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BearSpawnerController : MonoBehaviour {

    [SerializeField]
    private int surviveWinterDays = 8;

    private Vector2 lastGrid;
    [SerializeField]
    private float width;
    [SerializeField]
    private float chanceToSpawnInLake;
    [SerializeField]
    private float chanceToSpawnInAlpine;
    [SerializeField]
    private float spawnBearDistance;
    [SerializeField]
    private float spawnMinBearDistance;
    [SerializeField]
    private float nearCabin;
    [SerializeField]
    private Transform bearPrefab;
    [SerializeField]
    private float incrementsBuffer;
    [SerializeField]
    private Transform cameraTransform;
    [SerializeField]
    private float camSmoothTime;
    [SerializeField]
    private float bearWaitTime;
    public delegate void OnChangedGrid();


	private Transform bear;
   
    private static BearSpawnerController instance;
	public OnChangedGrid onChangedGrid = null;
	// Use this for initialization
	void Start () {
        // Stored so that the static isActive and DestoryBear calls can reach this spawner's bear.
        instance = this;
		onChangedGrid += CheckSpawnBear;
		lastGrid = GetGridPoint (transform.position);
	}
	
	// Update is called once per frame
	void Update () {
		// Only a change of the rounded cell coordinates counts, so movement within one cell fires
		// nothing.
		if (Mathf.RoundToInt(GetGridPoint (transform.position).x) != Mathf.RoundToInt(lastGrid.x) || Mathf.RoundToInt(GetGridPoint (transform.position).y) != Mathf.RoundToInt(lastGrid.y)) {
			lastGrid = GetGridPoint (transform.position);
			if(onChangedGrid != null)
				onChangedGrid();
		}
	}

	/// <summary>
	/// For example, with width 10, an x of 4 gives (4+5)/10 = 0.9, which rounds to cell 1, and an x
	/// of 14 gives 1.9, which rounds to cell 2.
	/// </summary>
	private Vector2 GetGridPoint(Vector3 pos){
		return new Vector2(Mathf.RoundToInt((pos.x + width / 2f) / width), Mathf.RoundToInt((pos.y + width / 2f) / width));
		
	}

	private void CheckSpawnBear(){

        // The count is kept per save, because the key includes the current save id.
        string key = "totalGridChanges" + SaveContainer.getCurrentSaveId();
        OMOPlayerPrefs.SetInt(key, OMOPlayerPrefs.GetInt(key, 0) + 1);
        Debug.Log("Grid Changes: " + OMOPlayerPrefs.GetInt(key, 0));

        if (Application.loadedLevelName.Equals("WoodlandLake")){
            if (DayController.instance.dayNumber > surviveWinterDays &&  Random.value < chanceToSpawnInLake)
                TryToSpawnBear();
        }else if (Application.loadedLevelName.Equals("Alpine")){

            if(Random.value < chanceToSpawnInAlpine) 
                TryToSpawnBear();

		}

	}

	public void TryToSpawnBear(){
        // No bear while any hunger or fatigue bar is damaged, and at most one bear while the last
        // one still exists.
        if (DayController.instance.hunger.getDamagedBars() > 0 || DayController.instance.fatigue.getDamagedBars() > 0)
            return;
		if (bear == null) {
			StartCoroutine(SpawnBear());
		}
	}

	private IEnumerator SpawnBear(){

        Debug.Log("Spawn Bear");
        Vector3 bearPosition;
        // Keeps drawing positions until one is at least spawnMinBearDistance from the player,
        // loading the cells along the way before each check.
        do {

            bearPosition = GetBearPosition();
            List<Vector2> neededGrid = GetNeededGrid(bearPosition, transform.position);

            if (neededGrid.Count > 0) {
                ObjectSpawner.instance.SpawnGrids(neededGrid);

                // Yields frame by frame until every requested cell reports spawned.
                while (!ObjectSpawner.instance.hasSpawnedAll(neededGrid)) {
                    yield return null;
                }

                neededGrid = GetNeededGrid(bearPosition, transform.position);
            }

        } while (Vector3.Distance(bearPosition,transform.position) < spawnMinBearDistance);

        Debug.Log("Pan To Bear");
		// Control is switched off only after the bear exists, and is given back after the camera
		// has returned.
		bear = Instantiate (bearPrefab, bearPosition, Quaternion.identity) as Transform;
        SoundController.instance.triggerBearInRange();

        HUDController.instance.stopPerformingAction();
        HUDController.instance.playerController.canControl = false;
        HUDController.instance.playerController.canOverrideAction = false;


        HUDController.instance.player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Vector3 camVelo = Vector3.zero;
		// SmoothDamp carries camVelo between frames, so it is reset before the return pan starts
		// from rest.
		while (Vector2.Distance(new Vector2(cameraTransform.position.x,cameraTransform.position.y),new Vector2(bear.position.x,bear.position.y)) > 5) {
			Vector3 targetPosition = bear.position;
			targetPosition.z = cameraTransform.position.z;

			cameraTransform.transform.position = Vector3.SmoothDamp(cameraTransform.transform.position, targetPosition, ref camVelo, camSmoothTime);
			yield return null;
		}

		float startWait = Time.time;
		while (Time.time - startWait < bearWaitTime) {
			Vector3 targetPosition = bear.position;
			targetPosition.z = cameraTransform.position.z;
			
			cameraTransform.transform.position = Vector3.SmoothDamp(cameraTransform.transform.position, targetPosition, ref camVelo, camSmoothTime);
			yield return null;
		}

		camVelo = Vector3.zero;
		// The return pan ends within 0.1 units of the local offset (0, 0.5), and a one-second Lerp
		// then finishes the move.
		while (Vector2.Distance(new Vector2(cameraTransform.localPosition.x,cameraTransform.localPosition.y),new Vector2(0,0.5f)) > 0.1f) {
			Vector3 targetPosition = new Vector3(0,0.5f,cameraTransform.localPosition.z);
			cameraTransform.transform.localPosition = Vector3.SmoothDamp(cameraTransform.transform.localPosition, targetPosition, ref camVelo, camSmoothTime/2);
			yield return null;
		}
        HUDController.instance.playerController.canControl = true;
        HUDController.instance.playerController.canOverrideAction = true;

        float smoothLerp = Time.time;
        Vector3 startPos = cameraTransform.transform.localPosition;
        float smoothLerpTime = 1f;

        while (Time.time - smoothLerp < smoothLerpTime)
        {
            float t = (Time.time - smoothLerp) / smoothLerpTime;
            cameraTransform.transform.localPosition = Vector3.Lerp(startPos, new Vector3(0, 0.5f, cameraTransform.localPosition.z), t);           
            yield return null;
        }        
	}

	private Vector3 GetBearPosition(){
		// Zeroing z leaves a horizontal offset of length 0 to 1, so the bear lands anywhere up to
		// spawnBearDistance away; this is why SpawnBear checks the minimum distance afterwards.
		Vector3 offset = Random.onUnitSphere;
		offset.z = 0;

		offset *= spawnBearDistance;
		offset += transform.position;

		// Positions inside the lake collider, or within nearCabin of the world origin, are redrawn
		// recursively.
		if (LakeController.instance != null && LakeController.instance.coll.OverlapPoint (offset))
			return GetBearPosition ();

        if (offset.magnitude < nearCabin)
            return GetBearPosition();

		return offset;
	}

	private List<Vector2> GetNeededGrid(Vector3 startPosition, Vector3 endPosition){
		List<Vector2> lineGrids = new List<Vector2> ();

		// For example, a distance of 20 and a buffer of 5 give 4 samples, at t = 0, 0.25, 0.5 and
		// 0.75, so the end point itself is never sampled; if the count rounds to 0, the list stays
		// empty.
		int increments = Mathf.RoundToInt ((spawnBearDistance / incrementsBuffer));

		for (int i = 0; i < increments; i++) {
			Vector3 point = Vector3.Lerp(startPosition, endPosition, i / ((float)increments));
			Vector2 grid = GetGridPoint(point);
			if(!lineGrids.Contains(grid))
				lineGrids.Add(grid);

		}

		// Each sampled cell is widened to its 3×3 block, and duplicates are skipped.
		List<Vector2> allGrids = new List<Vector2> ();
		foreach (Vector2 v2 in lineGrids) {
			if(!allGrids.Contains(v2))
				allGrids.Add(v2);

			Vector2 up = v2 + new Vector2(0,1);
			if(!allGrids.Contains(up))
				allGrids.Add(up);
			
			Vector2 down = v2 + new Vector2(0,-1);
			if(!allGrids.Contains(down))
				allGrids.Add(down);

			Vector2 right = v2 + new Vector2(1,0);
			if(!allGrids.Contains(right))
				allGrids.Add(right);
			
			Vector2 left = v2 + new Vector2(-1,0);
			if(!allGrids.Contains(left))
				allGrids.Add(left);
			
			Vector2 ul = v2 + new Vector2(-1,1);
			if(!allGrids.Contains(ul))
				allGrids.Add(ul);

			Vector2 ur = v2 + new Vector2(1,1);
			if(!allGrids.Contains(ur))
				allGrids.Add(ur);

			Vector2 dl = v2 + new Vector2(-1,-1);
			if(!allGrids.Contains(dl))
				allGrids.Add(dl);

			Vector2 dr = v2 + new Vector2(1,-1);
			if(!allGrids.Contains(dr))
				allGrids.Add(dr);

		}

		return allGrids;
	}

	/// <summary>
	/// Returns false when there is no spawner or no bear; otherwise the answer comes from the
	/// bear's BearController.
	/// </summary>
	public static bool isActive(){
		if (instance == null)
			return false;
		if (instance.bear == null)
			return false;
		return instance.bear.GetComponent<BearController> ().isActive();
	}

    /// <summary>
    /// After Destroy, Unity's null check treats bear as null, so TryToSpawnBear can spawn again.
    /// </summary>
    public static void DestoryBear() {
        if(instance != null)
        if (instance.bear != null) {
            Destroy(instance.bear.gameObject);
        }
    }
	
}
