/*
 * Applies the inspector-set sorting order and sorting layer name to this object's particle
 * renderer once, when Start runs.
 */
using UnityEngine;

public class ParticleSortLayer : MonoBehaviour
{
	public int sortingLayer;
	public string sortingName;

    void Start()
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingLayer;
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingName;
    }
}
