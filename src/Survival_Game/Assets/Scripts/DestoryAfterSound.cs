using UnityEngine;

public class DestoryAfterSound : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		transform.position = new Vector3 (transform.position.x, transform.position.y, Camera.main.transform.position.z);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!transform.GetComponent<AudioSource> ().isPlaying) {
			Destroy (gameObject);
		}
	}
}
