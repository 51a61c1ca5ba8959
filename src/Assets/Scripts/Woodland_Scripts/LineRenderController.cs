/*
 * Each frame a two-point line is drawn between the from and to transforms.
 */
using UnityEngine;

public class LineRenderController : MonoBehaviour {

	public Transform from;
	public Transform to;
	public LineRenderer lr;

	void Start()
	{
		updateLines();
	}

	// Update is called once per frame
	void Update ()
	{
		updateLines();
	}

	public void updateLines()
	{
		lr.SetVertexCount(2);
		Vector3 fromPos = from.transform.position;
		Vector3 toPos = to.transform.position;
		// Both ends are forced to depth -2 whatever the endpoints' own depth.
		fromPos.z = -2f;
		toPos.z = -2f;
		lr.SetPosition(0, fromPos);
		lr.SetPosition(1, toPos);
	}
}
