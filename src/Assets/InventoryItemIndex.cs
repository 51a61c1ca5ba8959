/*
 * Shows one InventoryItem as a sprite with a count label, as a SeasonObject. Start sets the
 * label's draw order, picks the sprite from the HUD's array by the enum's integer value, and tilts
 * some kinds. Update keeps the label in step with the count each frame. LateUpdate destroys the
 * object once the item becomes Nothing. setSeasonSprite removes it with a ripple when summer
 * arrives and it lies over the lake.
 */
using UnityEngine;

public class InventoryItemIndex : SeasonObject
{
    public int startIndex;
    public InventoryItem item;
    public Transform shadow;
    public Transform amountTransform;
    public Transform spriteTransform;

    // Use this for initialization
    void Start()
    {
        // Update the sort order
        amountTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
        // The label sits one order above the sprite at Start, so the number draws over the icon.
        amountTransform.GetComponent<Renderer>().sortingOrder = spriteTransform.GetComponent<SpriteRenderer>().sortingOrder + 1;
        if (item.total < 2)
        {
            amountTransform.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            // Adding the empty string turns the int count into text.
            amountTransform.GetComponent<TextMesh>().text = item.total + "";
        }


        HUDController hud = GameObject.Find("HUD").GetComponent<HUDController>();
        // The enum's integer value is the index, so the array needs an element for every value
        // from 0 to 42. For example, Arrow (19) uses element 19.
        spriteTransform.GetComponent<SpriteRenderer>().sprite = hud.inventorySprites[(int)item.item];
        switch (item.item)
        {
            // Deal with rotations
            case InventoryItem.Item.EnergyBar:
            case InventoryItem.Item.Bow:
            case InventoryItem.Item.Axe:
            case InventoryItem.Item.Stick:
            case InventoryItem.Item.Match:
            case InventoryItem.Item.Feather:
            case InventoryItem.Item.FishingPole:
                // Be at a 45 degrees angle.
                spriteTransform.localEulerAngles = new Vector3(0, 0, 45);
                break;
            case InventoryItem.Item.Arrow:
                // A nonzero z tilt is turned back by 90 degrees. For example, 45 becomes -45,
                // which Unity stores as 315. With no tilt, the arrow gets the same 45 degrees as
                // the kinds above.
                if (spriteTransform.localEulerAngles.z != 0)
                {
                    spriteTransform.localEulerAngles = spriteTransform.localEulerAngles - new Vector3(0, 0, 90);
                }
                else
                {
                    spriteTransform.localEulerAngles = new Vector3(0, 0, 45);
                }
                break;
        }
    }

    public void setSortingOrder(int order)
    {
        spriteTransform.GetComponent<SpriteRenderer>().sortingOrder = order;
    }

    // Update is called once per frame
    void Update()
    {
        // Start uses amountTransform without this check, so only this per-frame update tolerates a
        // missing label.
        if (amountTransform != null)
        {
            if (item.total < 2)
            {
                amountTransform.GetComponent<Renderer>().enabled = false;
            }
            else
            {
                amountTransform.GetComponent<Renderer>().enabled = true;
                amountTransform.GetComponent<TextMesh>().text = item.total + "";
            }
        }
    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update in the frame, so an item set to Nothing during Update
        // is removed that same frame.
        if (item.item == InventoryItem.Item.Nothing)
        {
            Destroy(this.gameObject);
        }
    }

    public string getName()
    {
        return item.getName();
    }

    public override void setSeasonSprite(SeasonObject.Season season)
    {
        if (season == SeasonObject.Season.Summer && LakeController.instance != null &&
                LakeController.instance.coll.OverlapPoint(transform.position))
        {
            LakeController.instance.makeRipple(transform.position);
            // DestroyImmediate removes the object at once instead of at the end of the frame.
            DestroyImmediate(this.gameObject);
        }
    }
}
