/*
 * Acts as a single scene-wide sun that builds shadow objects for casters. Each shadow is copied
 * from a prefab, tilted by the static sun angles, given the caster's sprite, and parented to the
 * caster.
 */
using UnityEngine;
using System.Collections.Generic;

public class SunController : MonoBehaviour {
	#region static definitions
	public static float xRotation = 70;
	public static float yRotation = 330;
	private static SunController instance;
	public Vector2 yRotationRange = new Vector2 (330,390);
	#endregion static definitions

	public Transform baseShadowPrefab;
	private List <Transform> allUnusedShadowObjects = new List<Transform>();
	public float shadowDistance = 20;
	public Transform player;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static SunController getInstance () {
		return instance;
	}


	void Awake () {
		// If several controllers exist, the last one to run Awake becomes the instance.
		instance = this;
	}
	
	void Update () {
	}

	public Transform addShadow (Transform caster, ShadowCreator creator) {
		Transform newShadow = Instantiate (baseShadowPrefab, caster.transform.position, Quaternion.identity) as Transform;
		newShadow.eulerAngles = new Vector3(xRotation,yRotation,0);
		// If the caster has no SpriteRenderer, its first child must have one.
		if (caster.GetComponent<SpriteRenderer>() != null) {
			newShadow.GetComponent<SpriteRenderer>().sprite = caster.GetComponent<SpriteRenderer>().sprite;
		} else {
			newShadow.GetComponent<SpriteRenderer>().sprite = caster.GetChild(0).GetComponent<SpriteRenderer>().sprite;
		}
		newShadow.parent = caster;
		// Puts the shadow on the "Shadow" sorting layer and tags it so it can be found as a
		// shadow.
		newShadow.GetComponent<SpriteRenderer>().sortingLayerName = "Shadow";
		newShadow.tag = "Shadow";
		return newShadow;
	}

}
