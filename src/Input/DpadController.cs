/*
 * Turns a touch that starts on the stick collider into two axis values and drags the stick sprite
 * with that finger. Each frame Update hides the pad while the HUD is open and tracks only the
 * first touch. It then writes horizontal and vertical for InputController to read. When the pad is
 * inactive or disabled, both axes drop to zero and the stick returns to the centre. showHide and
 * setEnabled share isActive and shown with Update.
 */
using UnityEngine;

public class DpadController : MonoBehaviour {

    public float vertical;
    public float horizontal;

    public SpriteRenderer[] spriteRenderers;

    public Transform stick;

    public HUDController hudController;

    public bool isActive;

    public int fingerId;

    /// <summary>
    /// Tracks visibility so Update only toggles the renderers when the HUD state changes.
    /// </summary>
    public bool shown = true;

    public bool enabledDpad = true;


    /// <summary>
    /// World-space radius the stick sprite may move from the pad's centre; the axis values are
    /// clamped separately to one.
    /// </summary>
    public float maxDistance = 2;

    public void showHide(bool show)
    {

        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].enabled = show;
        }
        // Turning off the stick's collider keeps touches from hitting it while it is hidden.
        stick.GetComponent<Collider2D>().enabled = show;
        shown = show;
        if (!show)
        {
            // Hiding also ends any drag in progress.
            this.isActive = false;
        }
    }

    public void setEnabled(bool enabledDpad)
    {
        this.enabledDpad = enabledDpad;
        if (!enabledDpad)
        {
            this.showHide(false);
        }
    }

	// Update is called once per frame
	void Update () {

        if (enabledDpad)
        {
            if (hudController.open && shown)
            {
                showHide(false);
            }
            if (!hudController.open && !shown)
            {
                showHide(true);
            }


            //fist check to see if we are clicking stick
            if (Input.touchCount > 0)
            {
                // Only a touch beginning on the stick starts a drag. Its fingerId is kept to tell
                // when another finger has taken touch slot zero.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);

                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider == stick.GetComponent<Collider2D>())
                        {
                            isActive = true;
                            fingerId = Input.GetTouch(0).fingerId;
                        }
                    }
                }
                else if (Input.GetTouch(0).fingerId != fingerId)
                {
                    //the stick's finger lifted: the first touch is now another finger's
                    isActive = false;
                }

            }
            else
            {
                isActive = false;
            }

            //if is active
            //run code
            if (isActive)
            {
                //get direction of the drag
                Vector3 worldP = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                // Matching z keeps the offset planar, so its magnitude measures only the on-screen
                // drag.
                worldP.z = this.transform.position.z;
                Vector3 diff = worldP - this.transform.position;
                this.vertical = diff.y;
                this.horizontal = diff.x;

                // Each axis is clamped on its own, e.g. a drag offset of (3, 0.5) gives horizontal
                // 1 and vertical 0.5.
                if (this.vertical > 1)
                {
                    this.vertical = 1;
                }
                if (this.vertical < -1)
                {
                    this.vertical = -1;
                }
                if (this.horizontal > 1)
                {
                    this.horizontal = 1;
                }
                if (this.horizontal < -1)
                {
                    this.horizontal = -1;
                }

                // The sprite offset is limited by length instead: with maxDistance 2, an offset of
                // (3, 0.5) becomes about (1.97, 0.33).
                if (diff.magnitude > maxDistance)
                {
                    diff = diff.normalized * maxDistance;
                }
                //drag stick
                stick.transform.position = this.transform.position + diff;

            }
            else
            {
                //set back to normal if not active
                stick.transform.position = this.transform.position;
                horizontal = 0;
                vertical = 0;
            }
        }
        else
        {
            horizontal = 0;
            vertical = 0;
        }
    }
}
