using UnityEngine;

public class ButtonHeldSprite : MonoBehaviour {

	public Sprite unHeldSprite;	//buttons unheld sprite
	public Sprite heldSprite;	//buttons held sprite
	public string buttonName;	//name of button
	void Update () {
		//gets the button
		if (InputController.instance.getButton (buttonName).held) {
			GetComponent<SpriteRenderer> ().sprite = heldSprite;  //grab its held sprite
		} else {
			GetComponent<SpriteRenderer> ().sprite = unHeldSprite;  //grab its unheld sprite

		}
	}
}
