/*
 * Applies the inspector-set sorting order and sorting layer name to one renderer at start.
 */
using UnityEngine;

public class SortingLayerSet : MonoBehaviour {

	public Renderer renderer;
	public int sortingLayer;
	public string sortingName;

	void Start () {
		renderer.sortingOrder = sortingLayer;
		renderer.sortingLayerName = sortingName;
	}
}    
