/*
 * Drives a horizontal slider whose knob mirrors a stored 0–1 value keyed by refString. A press on
 * the knob's collider starts a drag. The pointer's x relative to the parent is clamped and saved.
 * Every frame, the knob's position and tint are rebuilt from the stored value. addValue changes
 * the same value in clamped steps.
 */
using UnityEngine;

public class SliderController : MonoBehaviour {

    public string refString;
    private bool held;
    public bool selected;
    public float offset = 0.8f;

    public Color unselectedColor;
    public Color selectedColor;

    // Update is called once per frame
    void Update () {
        // A click plays on every release, whether or not this slider was held.
        if (InputController.instance.displayInput.main.onUp) {
            held = false;
            SoundController.instance.makeClickSound ();
        }
        if (InputController.instance.displayInput.main.onDown || held) {
            Vector3 coords = Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point);
            // A zero direction samples only the collider under the point.
            RaycastHit2D hit = Physics2D.Raycast(coords, Vector3.zero);
            if(hit.collider == GetComponent<Collider2D>()){
                held = true;
            }

            if (held) {
                // Maps the pointer into 0..2*offset. For example, with offset 0.8 and the pointer
                // 0.4 right of the parent, newX is 1.2, which is saved as 0.75.
                float newX = (coords.x - transform.parent.transform.position.x) + offset;
                if(newX < 0) {
                    newX = 0;
                }
                if(newX > offset*2) {
                    newX = offset * 2;
                }
                OMOPlayerPrefs.SetFloat(refString, newX / (offset * 2));
            }
        }
        // The inverse mapping: 0.75 gives -0.8 + 1.6 × 0.75 = 0.4.
        transform.localPosition = new Vector3(-offset + (offset * 2) * getValue(), 0, 0);
        transform.GetComponent<SpriteRenderer>().color = (held || selected) ? selectedColor : unselectedColor;
    }

    public float getValue() {
        // Returns 0 when nothing has been stored yet.
        return OMOPlayerPrefs.GetFloat(refString, 0f);
    }

    public void addValue(float val) {
        float originalValue = getValue();
        float newValue = originalValue + val;
        if(newValue > 1) {
            newValue = 1;
        }
        if(newValue < 0) {
            newValue = 0;
        }
        OMOPlayerPrefs.SetFloat (refString, newValue);
    }
}
