/*
 * Recolours every listed slider each frame to match the current input type: with a controller it
 * is light brown at rest, otherwise light brown only while pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderSetUpController : MonoBehaviour {

	public Slider[] sliders;
	public Color lightBrownColor;
	public Color brownColor;


	void Update () {

		foreach(Slider slider in sliders){
			ColorBlock cb = slider.colors;

			if (InputController.getInput () == InputController.InputType.Controller) {
				cb.normalColor = lightBrownColor;
				cb.highlightedColor = brownColor;
				cb.pressedColor = brownColor;
				cb.disabledColor = brownColor;
			} else {
				cb.normalColor = brownColor;
				cb.highlightedColor = brownColor;
				cb.pressedColor = lightBrownColor;
				cb.disabledColor = brownColor;

			}
			// ColorBlock is a struct, so the edited copy must be assigned back to the slider.
			slider.colors = cb;
		}
	}
}
