/*
 * Shows the first unfinished tutorial in a panel, with its main icon and text on the left and its
 * current step on the right. Update polls the active tutorial. A finished step is shown with the
 * completed icon for showCompletedFor seconds, and once every tutorial is done the panel fades out
 * and deactivates.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour
{

	public UnityEngine.UI.Image iconLeft;
	public UnityEngine.UI.Text textLeft;

	public UnityEngine.UI.Image iconRight;
	public UnityEngine.UI.Text textRight;

	public UnityEngine.UI.Image backgroundObject;
	public Sprite completedIcon;
	public Tutorial[] tutorials;
	private int tutorialOn;

	private bool hiding;
	public float fadeTime = 0.3f;
	public float showCompletedFor = 2.0f;

	/// <summary>
	/// Starts far in the past so the completed-message delay has already elapsed on the first
	/// frame, for example 0 - (-100) = 100, which is greater than 2.
	/// </summary>
	private float showingCompleted = -100;

	private Color[] imageColors;
	private Color[] textColors;
	private Color[] backgroudColors;

	void Start ()
	{
		// Stays -1 when every tutorial is already completed, which sends Update straight to
		// hiding.
		tutorialOn = -1;
		for (int i=0; i < tutorials.Length; i ++) {
			if (!tutorials [i].completed ()) {
				tutorialOn = i;
				break;
			}
		}
		
		textColors = new Color[2];
		backgroudColors = new Color[2];
		imageColors = new Color[2];
		
		
		textColors [0] = textLeft.color;
		// Each colour pair holds the panel's starting colour and the same colour with zero alpha,
		// used as fade endpoints.
		textColors [1] = new Color (textColors [0].r, textColors [0].g, textColors [0].b, 0f);
		
		backgroudColors [0] = backgroundObject.color;
		backgroudColors [1] = new Color (backgroudColors [0].r, backgroudColors [0].g, backgroudColors [0].b, 0f);
		
		imageColors [0] = iconLeft.color;
		imageColors [1] = new Color (imageColors [0].r, imageColors [0].g, imageColors [0].b, 0f);
	}
	void Update ()
	{
		if (tutorialOn != -1 && tutorialOn < tutorials.Length) {
			if (tutorials [tutorialOn].processTutorial ()) {
				showCompletedStep ();
			} else {
				showStep ();

			}

			// Moving past the last tutorial makes the bounds check fail, so the panel hides on
			// later frames.
			if (tutorials [tutorialOn].completed ()) {
				tutorialOn ++;
			}
		
		} else {
			hideTutorial ();
		}

	}

	void hideTutorial ()
	{
		// Hiding waits until the completed message has had its time, and only starts on an active
		// panel with no fade already running.
		if (Time.time - showingCompleted > showCompletedFor && backgroundObject.gameObject.activeSelf && !hiding) {
			StartCoroutine ("hide");

		}
	}

	IEnumerator hide ()
	{
		hiding = true;

		Debug.Log ("Hide");
		float startTime = Time.time;
		while (Time.time < startTime + fadeTime) {
			float interp = (Time.time - startTime) / fadeTime;
			iconLeft.color = Color.Lerp (imageColors [0], imageColors [1], interp);
			textLeft.color = Color.Lerp (textColors [0], textColors [1], interp);
			// Both icons fade from the left icon's colour, and both texts from the left text's
			// colour.
			iconRight.color = Color.Lerp (imageColors [0], imageColors [1], interp);
			textRight.color = Color.Lerp (textColors [0], textColors [1], interp);
			backgroundObject.color = Color.Lerp (backgroudColors [0], backgroudColors [1], interp);
	
			yield return null;
		}
	
		backgroundObject.gameObject.SetActive (false);
		hiding = false;
	}
	void showTutorial ()
	{
	
		// A running fade is cancelled so it cannot deactivate the panel right after it is shown
		// again.
		if (hiding) {
			StopCoroutine ("hide");
			hiding = false;
		}
		backgroundObject.gameObject.SetActive (true);

		textRight.color = textColors [0];
		iconRight.color = imageColors [0];
		
		textLeft.color = textColors [0];
		iconLeft.color = imageColors [0];
		backgroundObject.color = backgroudColors [0];
	}

	void showStep ()
	{
		// While a completed step is still on screen, the panel is not refreshed, so that message
		// stays up for showCompletedFor seconds.
		if (Time.time - showingCompleted > showCompletedFor) {
			showTutorial ();


			iconLeft.sprite = tutorials [tutorialOn].mainIcon;
			textLeft.text = tutorials [tutorialOn].mainText;

		
			if (tutorials [tutorialOn].getStep () != null) {
				iconRight.sprite = tutorials [tutorialOn].getStep ().mainIcon;
				textRight.text = tutorials [tutorialOn].getStep ().mainText;
			} 
		}
	}

	void showCompletedStep ()
	{
		showTutorial ();
		showingCompleted = Time.time;
		iconLeft.sprite = tutorials [tutorialOn].mainIcon;
		textLeft.text = tutorials [tutorialOn].mainText;
	

		if (tutorials [tutorialOn].getLastStep () != null) {
			iconRight.sprite = completedIcon;
			textRight.text = tutorials [tutorialOn].getLastStep ().mainText;
		} 
	}
  
}
