/*
 * A single shared instance shows one thought at a time, as text, backdrop and an optional icon.
 * Each message holds for timeLengths[length] seconds and then fades out over fadeTime. A message
 * whose text is already queued or showing is ignored. Queued coroutines wait until the displaying
 * flag clears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ThoughtController : MonoBehaviour {

	public enum DisplayLength {Short,Long};
	
	public float fadeTime = 0.3f;
	public Text tvText;
	public Image ivBackdrop;
	[SerializeField]
	private Color[] imageColors;
	[SerializeField]
	private Color[] textColors;
	[SerializeField]
	private Color[] backgroudColors;

	public static ThoughtController instance;	
	/// <summary>
	/// Indexed by DisplayLength, so Short reads entry 0 and Long reads entry 1.
	/// </summary>
	public float[] timeLengths;

	public bool displaying;

	public Image ivIcon;

	// Use this for initialization
	void Start() {
		instance = this;
		// Entry 0 of each array holds the scene's visible colour; entry 1 holds the same RGB with
		// alpha 0. Any serialized values are replaced, and the UI starts hidden.
		textColors = new Color[2];
		backgroudColors = new Color[2];
		imageColors = new Color[2];
		textColors [0] = tvText.color;
		textColors [1] = new Color (textColors [0].r, textColors [0].g, textColors [0].b, 0f);
		backgroudColors [0] = ivBackdrop.color;
		backgroudColors [1] = new Color (backgroudColors [0].r, backgroudColors [0].g, backgroudColors [0].b, 0f);
		imageColors [0] = ivIcon.color;
		imageColors [1] = new Color (imageColors [0].r, imageColors [0].g, imageColors [0].b, 0f);
		ivIcon.gameObject.SetActive(false);
		tvText.color = textColors[1];
		ivBackdrop.color = backgroudColors[1];
	}

	public class Message {
		public string message;
		public Sprite icon;
		public Message (string message, Sprite icon) {
			this.message = message;
			this.icon = icon;
		}
		/// <summary>
		/// Two messages are equal when their text matches; the icon is ignored.
		/// </summary>
		public override bool Equals(System.Object obj) {
			// Check for null values and compare run-time types.
			if (obj == null)
				return false;
			Message p = obj as Message;
			if ((System.Object)p == null)
				return false;		
			return message.Equals (p.message);
		}
		public bool Equals(Message p)
		{
			// If parameter is null return false:
			if ((object)p == null)
			{
				return false;
			}		
			//checks if names are similar
			return (message.Equals (p.message));
		}
	}
	/// <summary>
	/// Holds messages that are waiting or on screen, so duplicates can be rejected.
	/// </summary>
	System.Collections.Generic.List<Message> messages = new System.Collections.Generic.List<Message>();
	public void showMessage (string message, DisplayLength length = DisplayLength.Short, Sprite withImage = null) {
		Message newMessage = new Message (message,withImage);
		if (!messages.Contains(newMessage)) {
			StartCoroutine(displayMessage (newMessage,length));
		}
	}

	private IEnumerator displayMessage (Message message, DisplayLength length) {
		// Added before waiting, so a repeat text is rejected even while the first is still queued.
		messages.Add(message);
		// Polled every frame; when the flag clears, the first waiting coroutine to resume claims
		// the display.
		while (displaying) {
			yield return null;
		}
		displaying = true;
		tvText.text = message.message;
		ivIcon.gameObject.SetActive((message.icon != null));
		if (message.icon != null) {
			ivIcon.sprite = message.icon;
		}
		ivIcon.color = imageColors[0];
		tvText.color = textColors[0];
		ivBackdrop.color = backgroudColors[0];
		yield return new WaitForSeconds(timeLengths [(int)length]);
		float startTime = Time.time;
		while (Time.time < startTime + fadeTime) {
			// For example, with fadeTime 0.3, after 0.15 s interp is 0.5 and alpha is halfway.
			float interp = (Time.time - startTime)/fadeTime;
			ivIcon.color = Color.Lerp(imageColors[0],imageColors[1],interp);
			tvText.color = Color.Lerp(textColors[0],textColors[1],interp);
			ivBackdrop.color = Color.Lerp(backgroudColors[0],backgroudColors[1],interp);
			yield return null;
		}
		// The loop ends before interp reaches 1, so the fully transparent colours are set here
		// explicitly.
		ivIcon.color = imageColors[1];
		tvText.color = textColors[1];
		ivBackdrop.color = backgroudColors[1];
		displaying = false;
		// Removing the message lets the same text be shown again.
		messages.Remove(message);
	}
}
