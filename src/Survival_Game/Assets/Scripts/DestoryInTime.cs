using UnityEngine;

public class DestoryInTime : MonoBehaviour
{
	public float lifetime = 0.2f;
	float toDestroyAt;
	// Use this for initialization
	void Start ()
	{
		toDestroyAt = Time.time + lifetime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.time > toDestroyAt) {
			Destroy(gameObject);
		}
	}
}
