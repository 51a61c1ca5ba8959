/*
 * Sets the heading to the tap prompt on Start and hides the enter icon, the "or" text and both
 * controller prompt elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnteranceWordingController : MonoBehaviour {

    public Text heading;
    public Image ivEnter;
    public Text tvOr;
    public Image ivController;
    public Text tvController;

    public bool allowController;

	
    void Start () {
        heading.text = "Tap To Start";
        ivEnter.gameObject.SetActive(false);
        tvOr.gameObject.SetActive(false);
        ivController.gameObject.SetActive(false);
        tvController.gameObject.SetActive(false);
    }
	
}
