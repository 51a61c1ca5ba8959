using UnityEngine;

public class SortOrderController : MonoBehaviour {

    private SpriteRenderer spriteRenderer;

    // Use this for initialization
    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update () {
        // Lower on screen draws in front: y = 1.26 gives order -25, y = -0.5 gives 10.
        spriteRenderer.sortingOrder = Mathf.RoundToInt(transform.position.y * -20);
    }
}
