/*
 * Copies the inspector sorting order and layer name onto the TextMesh's renderer at Start.
 */
using UnityEngine;

public class TextSortLayer : MonoBehaviour {

	public int sortingLayer;
	public string sortingName;

    void Start()
    {
		GetComponent<TextMesh>().GetComponent<Renderer>().sortingOrder = sortingLayer;
		GetComponent<TextMesh>().GetComponent<Renderer>().sortingLayerName = sortingName;
    }
}
