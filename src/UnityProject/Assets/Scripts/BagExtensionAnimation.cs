/*
 * Shows a sprite and its collider, then slides them along local x from startX to endX over
 * animateTime seconds. Hiding stops the slide and turns both off.
 */
using UnityEngine;
using System.Collections;

public class BagExtensionAnimation : MonoBehaviour {
    public SpriteRenderer sp;
    public Collider2D c2d;

    public float startX;
    public float endX;

    public float animateTime;

    public void show(){
        sp.enabled = true;
        c2d.enabled = true;
        // The coroutine is started by name so that hide can stop it with the same string. Renaming
        // animate breaks both calls.
        StartCoroutine("animate");
    }

    public void hide(){
        StopCoroutine("animate");
        sp.enabled = false;
        c2d.enabled = false;
    }

    IEnumerator animate(){
        Vector3 pos = transform.localPosition;
        pos.x = startX;
        transform.localPosition = pos;


        float startTime = Time.time;
        while(Time.time - startTime < animateTime) {
            float t = (Time.time - startTime) / (animateTime);
            pos.x = Mathf.Lerp(startX, endX, t);
            transform.localPosition = pos;
            // Child items are drawn at sorting order -1 while the bag moves and are raised to 3
            // once it arrives.
            foreach(InventoryItemIndex item in GetComponentsInChildren<InventoryItemIndex>()){
                item.setSortingOrder(-1);
            }
            yield return null;
        }

        foreach(InventoryItemIndex item in GetComponentsInChildren<InventoryItemIndex>()){
            item.setSortingOrder(3);
        }

        // The last loop frame leaves t below 1, so x snaps to endX. With animateTime 0 the loop is
        // skipped and the bag jumps straight there.
        pos.x = endX;
        transform.localPosition = pos;
    }
}
