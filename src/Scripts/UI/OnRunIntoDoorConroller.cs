/*
 * When a collider tagged PlayerFeet enters, asks the main menu controller to open the cabin menu.
 */
using UnityEngine;

public class OnRunIntoDoorConroller : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D coll) {
        if (coll.tag == "PlayerFeet")
        {
            MainMenuController.instance.openCabinMenu();
        }
	}
}
