/*
 * Queues discovery messages and shows them one at a time beside the object each one refers to, for
 * five seconds each. showMessage appends to the list and starts the discoverQueue coroutine only
 * when none is running. The coroutine drains the list front first and re-places the panel every
 * frame so it follows its target. Once the list is empty it hides the text and background and
 * clears queueStarted.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class JournalDiscoverController : MonoBehaviour {

	public static JournalDiscoverController instance;
	public Text tv;
	public Image background;
	public float buffer = 0.5f;
	/// <summary>
	/// First-in, first-out list; queueStarted ensures a single coroutine consumes it.
	/// </summary>
	private List<Discover> discoveries = new List<Discover>();
	private bool queueStarted = false;

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		tv.enabled = false;
		background.enabled = false;
	}

	public void showMessage(string message, Transform obj)
	{
		discoveries.Add(new Discover(obj, message));
		// Messages added while the coroutine runs are picked up by its do-while condition instead
		// of starting a second coroutine.
		if(!queueStarted)
			StartCoroutine(discoverQueue());
	}

	IEnumerator discoverQueue()
	{
		queueStarted = true;
		do
		{
			Discover current = discoveries[0];
			Debug.Log(current);
			discoveries.RemoveAt(0);
			tv.enabled = true;
			background.enabled = true;
			tv.text = current.message;
			float startTime = Time.time;

			// Position is recomputed every frame for the full five seconds, so the panel tracks a
			// moving target.
			while(Time.time - startTime < 5f)
			{
				Vector3 offset;
				if(current.obj != null)
				{
					if(current.obj.GetComponent<Collider2D>() != null)
					{
						// A target left of the screen centre gets the panel to its upper right.
						// Otherwise the panel goes to the upper left, shifted by its own width,
						// with the background mirrored by a negative x scale. Example: extents.x
						// 1, buffer 0.5, target at x 3 left of centre gives panel x 4.5.
						if(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f)).x > current.obj.position.x)
						{
							offset = current.obj.position + new Vector3(current.obj.GetComponent<Collider2D>().bounds.extents.x + buffer, current.obj.GetComponent<Collider2D>().bounds.extents.y + buffer, 0f);
							background.transform.localScale = new Vector3(Mathf.Abs (background.transform.localScale.x), background.transform.localScale.y, background.transform.localScale.z);
						}
						else
						{
							offset = current.obj.position + new Vector3(-current.obj.GetComponent<Collider2D>().bounds.extents.x - buffer - GetComponent<RectTransform>().sizeDelta.x, current.obj.GetComponent<Collider2D>().bounds.extents.y + buffer, 0f);
							background.transform.localScale = new Vector3(-Mathf.Abs(background.transform.localScale.x), background.transform.localScale.y, background.transform.localScale.z);
						}
					}
					else
					{
						offset = current.obj.position + new Vector3(buffer, buffer, 0f);
						background.transform.localScale = new Vector3(Mathf.Abs (background.transform.localScale.x), background.transform.localScale.y, background.transform.localScale.z);
					}
				}
				else
				{
					// Without a target the panel stays where it is.
					offset = transform.position;
				}
				transform.position = offset;
				yield return null;
			}

		}while(discoveries.Count > 0);
		tv.enabled = false;
		background.enabled = false;
		queueStarted = false;
	}


	public class Discover
	{
		public Transform obj;
		public string message;
		public Discover(Transform obj, string message)
		{this.obj = obj; this.message = message;}
	}
}
