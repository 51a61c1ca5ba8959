/*
 * A bush whose tag, "BerryBush" or "Bush", records whether it still has berries and decides which
 * sprite and shadow it shows. Random helpers supply pick time, pick count and berry yield from
 * inspector ranges. Outside summer it shows a snow sprite with its collider off.
 */
using UnityEngine;

public class BerryController : SeasonObject {

    public Sprite bush;
    public Sprite berryBush;
    public Sprite snowBush;

    /// <summary>
    /// Each Vector2 is a (min, max) range.
    /// </summary>
    public Vector2 pickTime = new Vector2(1,4);

    public Vector2 berryAmount = new Vector2(1,3);

    public Vector2 totalPickCount = new Vector2(3,4);

    public InventoryItem.Item droppedBerry = InventoryItem.Item.Berry;

    public float getPickCount()
    {
        // Float result between x and y, e.g. 3.0–4.0 picks.
        return Random.Range(totalPickCount.x, totalPickCount.y);
    }

    public void takeBerries()
    {
        transform.tag = "Bush";
        transform.GetComponent<SpriteRenderer>().sprite = bush;
        transform.GetComponent<ShadowCreator>().setShadowSprite(bush);
    }

    public float getPickTime()
    {
        return Random.Range(pickTime.x, pickTime.y);
    }

    public InventoryItem getBerry()
    {
        // Integer Range excludes its max, hence the +1: (1,3) yields 1, 2 or 3 berries.
        return new InventoryItem(droppedBerry, Random.Range(Mathf.RoundToInt(berryAmount.x), Mathf.RoundToInt(berryAmount.y) + 1));
    }

    public void repopulate()
    {
        transform.tag = "BerryBush";
        transform.GetComponent<SpriteRenderer>().sprite = berryBush;
        transform.GetComponent<ShadowCreator>().setShadowSprite(berryBush);
    }

    public override void setSeasonSprite(SeasonObject.Season season)
    {
        if (season == SeasonObject.Season.Summer)
        {
            // Coming out of snow always restores the berries.
            if (transform.GetComponent<SpriteRenderer>().sprite == snowBush)
            {
                repopulate();
            }
            // The tag set by takeBerries or repopulate picks the summer sprite.
            transform.GetComponent<SpriteRenderer>().sprite = transform.tag.Equals("Bush") ? bush : berryBush;
            transform.GetComponent<ShadowCreator>().setShadowSprite(transform.tag.Equals("Bush") ? bush : berryBush);
            GetComponent<Collider2D>().enabled = true;
        }
        else
        {
            transform.GetComponent<SpriteRenderer>().sprite = snowBush;
            transform.GetComponent<ShadowCreator>().setShadowSprite(snowBush);
            GetComponent<Collider2D>().enabled = false;
        }
    }
}
