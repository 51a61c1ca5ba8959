/*
 * A placed snare that first records nearby animals within noGoRadius. It becomes valid once they
 * have all moved out or 5 seconds have passed. While Set and valid, it checks the creatures
 * overlapping it each frame and may kill one. The sprite shown is chosen by the state index.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnareController : MonoBehaviour {
	
	public SnareState state = SnareState.UnSet;
	/// <summary>
	/// Indexed by the state value: 0 for UnSet, 1 for Set.
	/// </summary>
	public Sprite[] sprites;
	public float snareRadius = 0.5f;
	/// <summary>
	/// Random.value &lt; 0.4 succeeds about 40% of the time.
	/// </summary>
	public float catchChance = 0.4f;
	public float noGoRadius = 3;
	public List<Transform> closeAnimals = new List<Transform>(); //holds animals within a radius that the snare cannot be placed near
	public bool validSpot = false;
	float startTime;

	public enum SnareState {UnSet=0,Set=1};//unset/set

	// Use this for initialization
	void Start () {
		GetComponent<Renderer>().sortingLayerName = "GroundObjects";
		GetComponent<Renderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * -10);
		// The inspector value is replaced by the collider's half-width.
		snareRadius = GetComponent<Collider2D>().bounds.extents.x;
		//gets all animal objects that are within the noGoRadius and keeps them within that List
		Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position,noGoRadius);
		// Starts the 5-second limit after which nearby animals no longer block the snare.
		startTime = Time.time;
		for (int i = 0; i < hitColliders.Length; i++) {
			if (hitColliders[i].transform.GetComponent<BunnyController>() != null 
			    || hitColliders[i].transform.GetComponent<FoxController>() != null 
			    || hitColliders[i].transform.GetComponent<SquirrelController>() != null
			    || hitColliders[i].transform.GetComponent<PtarmiganController>() != null) {
				closeAnimals.Add(hitColliders[i].transform);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		//if this is not valid, dont allow it to activate, 
		if (!validSpot) {
			// Animals that have moved beyond noGoRadius are dropped. i-- keeps the element that
			// shifts into slot i from being skipped.
			for (int i = 0; i < closeAnimals.Count; i++) {
				if (Vector3.Distance(closeAnimals[i].transform.position,transform.position) > noGoRadius) {
					closeAnimals.RemoveAt(i);
					i--;
				}
			}
			// Once true, this is never recomputed, because the block only runs while the spot is
			// invalid.
			validSpot = (closeAnimals.Count == 0 || Time.time - startTime > 5.0f);
		}

		if (state == SnareState.Set) {
			if (validSpot) {
				Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position,snareRadius);
				for (int i=0;i < hitColliders.Length;i++) {
					HealthController health = hitColliders[i].transform.GetComponent<HealthController>();
					if (health != null) {
						// The catch roll is made for the creature found, before checking whether
						// it can be caught.
						bool success = Random.value < catchChance;
						bool thingCatchable = hitColliders[i].transform.GetComponent<BunnyController>() != null
												|| hitColliders[i].transform.GetComponent<FoxController>() != null 
												|| hitColliders[i].transform.GetComponent<SquirrelController>() != null
												|| hitColliders[i].transform.GetComponent<PtarmiganController>() != null;
						// A squirrel can be caught only when it is not in a tree.
						if (hitColliders[i].transform.GetComponent<SquirrelController>() != null) {
							thingCatchable = (hitColliders[i].transform.GetComponent<SquirrelController>().inTree == null);
						}
						//if SquirrelController and squirrel not in tree catch
						if (thingCatchable) {
							// A catchable creature springs the snare even when the roll fails;
							// death is called, attributed to the snare, only on success.
							setState(SnareState.UnSet);
							if (success) {
								health.death(InventoryItem.Item.Snare);
								if (hitColliders[i].transform.GetComponent<FoxController>() != null) {
									thingCatchable = true;
									if (success) {
										return;
									}
								}
							}
						}
						// The first collider with a HealthController ends the check for this
						// frame, whether or not it was caught.
						break;	
					}
				}
			}
		}
	}


	public int getState () {
		return (int)state;
	}
	public void setState (SnareState state) {
		this.state = state;
		setSpriteState(this.state);
	}
	/// <summary>
	/// Takes the raw enum value, 0 or 1, and casts it to SnareState.
	/// </summary>
	public void setState (int state) {
		this.state = (SnareState)state;
		setSpriteState(this.state);
	}
	public void setSpriteState (SnareState state) {
		GetComponent<SpriteRenderer>().sprite = sprites[(int)state];
		GetComponent<ShadowCreator>().setShadowSprite(sprites[(int)state]);
	}
}
