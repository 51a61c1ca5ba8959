/*
 * Shows or hides one HUD status icon each frame, based on the game state chosen by its buff type,
 * by polling the HUDController and DayController singletons. When shown, a strength in 0..1 sets
 * both the icon's opacity and how fast it pulses in scale; when hidden, the icon is disabled and
 * left out of layout.
 */
using UnityEngine;

public class StatusProviderController : MonoBehaviour {


	public enum BuffType{
		Nothing,Eating,Weight,Cold,WalkBack,Sleep,FireSleep,BlanketSleep,BearHunger,BearFatigue,Posion
	}

	public BuffType buff;

	public UnityEngine.UI.LayoutElement lE;
	public UnityEngine.UI.Image icon;

	public AnimationCurve showWeightBuff;

	/// <summary>
	/// Tracks current visibility so hide and show only touch the layout and image when the state
	/// actually changes.
	/// </summary>
	private bool showing;
	private float blinkSpeed;


	public float scaleSpeed;
	public float opacMin;
	public float scaleAmount;

	// Use this for initialization
	void Awake () {
		// Set true first so hide's guard passes and the icon really starts hidden; Nothing falls
		// to default and stays hidden.
		showing = true;
		hide ();
	}
	
	// Update is called once per frame
	void Update () {
		switch (buff) {
		case BuffType.Eating:
			if (HUDController.instance.isEating ()) {
				show (0.5f);
			} else {
				hide ();
			}
			break;
		case BuffType.Weight:
			// The curve maps weight to a strength; a value at or below zero hides the icon.
			if (showWeightBuff.Evaluate(HUDController.instance.getWeight()) > 0) {
				show (showWeightBuff.Evaluate(HUDController.instance.getWeight()));
			} else {
				hide ();
			}		
			break;
		case BuffType.Cold:
			if (DayController.instance.getWinterModifer () > 0f) {
				show (DayController.instance.getWinterModifer () / DayController.instance.winterModifer);
			} else {
				hide ();
			}		
			break;
		case BuffType.WalkBack:
			if (DayController.instance.getShowWalkBackBuff ()) {
				show (0.5f);
			} else {
				hide ();
			}		
			break;
		case BuffType.Sleep:
			if (DayController.instance.getShowSleepBuff ()) {
				show (0.5f);
			} else {
				hide ();
			}		
			break;
		case BuffType.FireSleep:
			if (DayController.instance.getShowFireSleep ()) {
				show (0.5f);
			} else {
				hide ();
			}		
			break;
		case BuffType.BlanketSleep:
			if (DayController.instance.getBlanketSleep ()) {
				show (0.5f);
			} else {
				hide ();
			}		
			break;
		case BuffType.BearFatigue:
			if (DayController.instance.fatigue.getDamagedBars () > 0) {
				// Each damaged bar adds a third, so two bars give about 0.67, and three or more
				// clamp to full.
				show (DayController.instance.fatigue.getDamagedBars () / 3f);
			} else {
				hide ();
			}		
			break;
		case BuffType.BearHunger:
			if (DayController.instance.hunger.getDamagedBars () > 0) {
				show (DayController.instance.hunger.getDamagedBars () / 3f);
			} else {
				hide ();
			}		
			break;
		case BuffType.Posion:
			if (DayController.instance.playerPosioned > 0) {
				show (DayController.instance.playerPosioned / 3f);
			} else {
				hide ();
			}		
			break;
		default:
			break;

		}

		if (showing) {
			// Alpha rises linearly from opacMin at strength 0 to 1 at strength 1; for example,
			// opacMin 0.4 and strength 0.5 give 0.7.
			icon.color = new Color (1f, 1f, 1f, opacMin + (1f - opacMin) * blinkSpeed);
			// Strength also multiplies the sine frequency, so stronger buffs pulse faster around a
			// scale of 1 plus or minus scaleAmount.
			float scal = 1f + Mathf.Sin (Time.time * blinkSpeed * scaleSpeed) * scaleAmount;
			icon.rectTransform.localScale = new Vector3 (scal, scal, scal);
		}



	}

	void hide ()
	{
		if (showing) {
			showing = false;
			lE.ignoreLayout = true;	
			icon.enabled = false;
		}
	}

	void show (float blinkSpeed)
	{
		if (blinkSpeed < 0) {
			blinkSpeed = 0;
		}
		if (blinkSpeed > 1) {
			blinkSpeed = 1;
		}

		this.blinkSpeed = blinkSpeed;
		if (!showing) {
			showing = true;
			lE.ignoreLayout = false;	
			icon.enabled = true; 
		}
	}
}
