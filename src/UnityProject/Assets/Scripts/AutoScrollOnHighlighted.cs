/*
 * Each frame, nudges the ScrollRect up or down by scrollStep so that the UI element currently
 * selected in the EventSystem is brought back inside the visible area.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AutoScrollOnHighlighted : MonoBehaviour {

    public ScrollRect scroll;
    public Image ivMask;
    public float scrollOffset;
    public float scrollStep = 1.0f;
    
    private float scrollVelocity;
    
    /// <summary>
    /// The position is added to and then clamped to [0, 1] every frame, so the scroll keeps
    /// creeping at scrollStep per frame until getScrollDirection reports 0.
    /// </summary>
    void Update() {
        if(FindObjectOfType<EventSystem>().currentSelectedGameObject != null) {
            float direction = getScrollDirection(FindObjectOfType<EventSystem>().currentSelectedGameObject.GetComponent<RectTransform>().position.y, FindObjectOfType<EventSystem>().currentSelectedGameObject.GetComponent<RectTransform>().rect.height);
            scroll.verticalNormalizedPosition += (scrollStep * direction);
            if(scroll.verticalNormalizedPosition > 1)
                scroll.verticalNormalizedPosition = 1;
            if(scroll.verticalNormalizedPosition < 0)
                scroll.verticalNormalizedPosition = 0;
        }
    }

    /// <summary>
    /// Returns 1 (scroll towards the top) when the offset y is above the scroll rect's height, and
    /// -1 when the element's bottom (y minus height) is below 0; for example, with a 400-high rect,
    /// y+offset 450 gives 1.
    /// </summary>
    public float getScrollDirection(float y, float height) {
        y += scrollOffset;

        if(y > scroll.GetComponent<RectTransform>().rect.height)
            return 1;
        if(y - height < 0)
            return -1;
        return 0;
    }

}
