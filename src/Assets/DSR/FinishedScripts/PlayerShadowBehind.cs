/*
 * Once at start, sets this sprite and each sprite in others to round((y + player collider
 * half-height) * -10), finding the object named "Player" if none is assigned.
 */
using UnityEngine;

public class PlayerShadowBehind : MonoBehaviour {

	public Transform player;
	public SpriteRenderer[] others;
	public int sortY;


	// Use this for initialization
	void Start () {
		if (player == null) {
			player = GameObject.Find("Player").transform;
		}
		sortY = Mathf.RoundToInt((transform.position.y + player.GetComponent<Collider2D>().bounds.extents.y) * -10);
		transform.GetComponent<SpriteRenderer>().sortingOrder = sortY;
		for (int i= 0; i < others.Length;i++) {
			others[i].sortingOrder = sortY;
		}
	}

	void Update () {
	
	}
}
