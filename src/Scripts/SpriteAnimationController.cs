/*
 * Cycles the sprites in sequence on this object's renderer, and on a shadow renderer if there is
 * one, every frameRate seconds. The loop runs in a coroutine started in Start. While animating is
 * false, both renderers show the stationary sprite instead.
 */
using UnityEngine;
using System.Collections;

public class SpriteAnimationController : MonoBehaviour {

    public Sprite[] sequence;
    public float frameRate = .2f;
    public bool animating = true; 
    public SpriteRenderer shadowRenderer;
    public SpriteRenderer spriteRenderer;
    public Sprite stationary;

    // Use this for initialization
    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        StartCoroutine(animate());
    }

    private IEnumerator animate() {
        int index = 0;
        while (true) {
            while(!animating) {
                spriteRenderer.sprite = stationary;
                if(shadowRenderer != null) {
                    shadowRenderer.sprite = stationary;
                }
                yield return null;
            }
            // The shadow renderer is looked up from the first child on every animation step where
            // it is still null, so a child added later is picked up.
            if(shadowRenderer == null && transform.childCount > 0) {
                shadowRenderer = transform.GetChild(0).transform.GetComponent<SpriteRenderer>();
            }
            spriteRenderer.sprite = sequence[index];
            if (shadowRenderer != null) {
                shadowRenderer.sprite = sequence[index];
            }
            // The index wraps after the last sprite, so three sprites play 0, 1, 2, 0.
            index++;
            if(index >= sequence.Length) {
                index = 0;
            }
            yield return new WaitForSeconds(frameRate);
        }
    }
}
