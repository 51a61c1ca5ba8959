/*
 * Leaves a trail behind a moving animal. In winter, each move of more than trackDistance places a
 * track sprite; in other seasons it spawns a ripple when the placement point lies over the lake's
 * near collider. Tracks come from a static pool shared by every instance, and recycleTrack hides
 * them for reuse until the pool holds 75.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateTrackController : MonoBehaviour {
	public Sprite trackSprite;
	public Transform trackPrefab;
	public Vector3 lastPosition;
	public Transform trackPlacement;
	
	public float trackDistance = 0.4f;
	public float trackHeight = 0.05f;

	bool bottomTracks;
	LakeController lake;

	public static List<TrackController> unusedTracks = new List<TrackController>();

	void Start () {
		lastPosition = transform.position;
		// The pool is static and outlives the objects in it, so entries whose objects were
		// destroyed compare equal to null and are dropped here.
		unusedTracks.RemoveAll(t => t == null);
		
		lake = LakeController.getInstance();
	}

	void Update () {
		if(Mathf.Abs(Vector3.Distance(transform.position, lastPosition)) > trackDistance){			
			if(DayController.instance.season == SeasonObject.Season.Winter) {
				placeTrack();
				lastPosition = transform.position;
			}
			else {
				if(lake != null) {
					Vector3 pos = trackPlacement.transform.position + getTrackOffset();
					if(lake.lakeNearColl.OverlapPoint(pos)) {
						Instantiate (lake.ripplePrefab, pos, Quaternion.identity);
						// lastPosition only moves when a ripple is made, so away from the lake the
						// distance check stays true and the point is tested again each frame.
						lastPosition = transform.position;
					}
				}
			}
		}
	}
	
	public void placeTrack() {		
		TrackController curTrack = null;
		if(unusedTracks.Count > 0) {
			curTrack = unusedTracks[0];
			unusedTracks.RemoveAt(0);
		}
		else {
			Transform curTrackTrans =  (Instantiate(trackPrefab, transform.position, Quaternion.identity) as Transform);
			curTrack = curTrackTrans.GetComponent<TrackController>();
		}
		
		curTrack.createTrack = this;
		if(curTrack.renderer != null) {
			curTrack.renderer.enabled = true;
			curTrack.renderer.sprite = trackSprite;
		}
		
		curTrack.startTrack();
		
		if(curTrack == null) {
			return;
		}
		
		curTrack.transform.position = trackPlacement.transform.position + getTrackOffset();
	}
	
	public Vector3 getTrackOffset() {
		// Crossing velocity with +z gives the sideways direction. For velocity (1,0) with
		// trackHeight 0.05, calls return (0,-0.025,0) then (0,0.025,0), alternating sides.
		Vector3 offset = (bottomTracks ? -trackHeight / 2f : trackHeight / 2f) * Vector3.Cross(GetComponent<Rigidbody2D>().velocity, new Vector3(0, 0, 1)).normalized;
		bottomTracks = !bottomTracks;
		return offset;
	}
	
	public void recycleTrack(TrackController track) {
		if(unusedTracks.Count < 75) {
			track.renderer.enabled = false;
			unusedTracks.Add (track);
		}
		else {
			Destroy (track.gameObject);
		}
	}
}
