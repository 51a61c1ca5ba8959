using UnityEngine;

public class BarController : MonoBehaviour {
	//max 10 Bars
	public Transform[] items;
	[SerializeField]
	float maxValue;	
	//Colored amoung of the bar
	[SerializeField]
	float value;
	//Amount added to bar from each Bar
	public float barValue;
	//Non red and red end sprites
	public Sprite[] bars;
	//from least damaged to most damaged
	//Ex health bar 4 9, 4 extra red filler, 5 damaged last bar.
	//9 is fist red bar
	//5 is the most recent and damaged red bars
	//0 4 is the animations that play when a bar is lost
	public Sprite[] damagedBarSprites;
	//can be max of 11
	public int damagedBars;

	void Update () {
		//Checks all the bars and sets their color

		showBars ();
	}
	/// <summary>
	/// Bar i lights when value &gt;= i*barValue. Example: barValue 10 and value 25 light bars 0 to
	/// 2, and bar 2 uses the end sprite because 25 &lt; 30. Bar 0 is always lit because value never
	/// goes negative.
	/// </summary>
	void showBars()
	{
		for (int i = 0; i < items.Length; i++) {
			//if item should be full
			if (value >= i*barValue) {


				showSprite (items [i], true, value < (i + 1) * barValue || (i+1)*barValue == maxValue,  -1);

			} else {
				showSprite (items [i], false, false,   -1);
			}
		}
		//show the damaged bars
		for (int i = items.Length - damagedBars; i < items.Length; i++) {
			showSprite (items [i],  false, false,  items.Length - 1 - i);

		}
	}

	public float getMaxValue()
	{
		// The 0.001 keeps value just under the first damaged bar's threshold. Example: maxValue
		// 100, barValue 10, two damaged bars gives 79.999, so bar 8 (80) stays unlit.
		return maxValue - barValue * damagedBars -.001f;
	}
	//used to damage the player
	public void modifyValue(float change)
	{
		//check error value
		if (value < 0) {
			value = 0;

		}
		//add the value
		value += change;
		//check error value
		if (value < 0) {
			value = 0;
		}
		if (value > getMaxValue()) {
			value = getMaxValue ();
		}
	}
	public void showSprite(Transform sprite, bool active, bool last, int damaged)
	{
		//this method changes the bars sprite image with the correct last bar colored or,  not last colored, not last white, last white

		SpriteRenderer r = sprite.GetComponent<SpriteRenderer> ();
		if (r != null) {
			r.enabled = active || !(damaged == -1);
			if (damaged == -1) {
				r.sprite = bars [last ? 0 : 1];
			} else {
					r.sprite = damagedBarSprites [damaged];
			}
		}

	}



	public float getValue()
	{
		return value;
	}
	public void setValue(float val)
	{
		// Unlike modifyValue, this does not clamp.
		value = val;
	}
	public void addDamagedBars(int damage)
	{
		damagedBars += damage;
		if (getMaxValue () < value) {

			value =  getMaxValue() ;
		}
	}
	public int getDamagedBars()
	{
		return damagedBars;
	}
	public void setDamaged(int damage)
	{
		damagedBars = damage;
	}
	public void healPlayer(int amount)
	{
		// Healing lowers only the damage. value is not raised.
		damagedBars -= amount;
		if (damagedBars < 0) {
			damagedBars = 0;
		}
	}
}
