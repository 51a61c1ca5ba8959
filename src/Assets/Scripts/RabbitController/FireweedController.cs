/*
 * A fireweed plant that shows a random sprite until picked and the picked sprite after. Its picked
 * flag saves and loads as 0 or 1 through getState and setState. Outside summer it hides sprite,
 * shadow and collider.
 */
using UnityEngine;

public class FireweedController : SeasonObject {

    public Sprite[] fireweedSprites;
    public Sprite pickedSprite;
    public SpriteRenderer renderer;
    public ShadowCreator shadow;

    public bool picked;
	void Start () {
	    // Integer Range excludes the max, so the index stays within the sprite array.
	    int weed = Random.Range(0, fireweedSprites.Length);
        renderer.sprite = picked ? pickedSprite : fireweedSprites[weed];
        shadow.setShadowSprite(picked ? pickedSprite : fireweedSprites[weed]);
	}

	public void pickFireWeed () {
	    picked = true;
        renderer.sprite = pickedSprite;
        shadow.setShadowSprite(pickedSprite);
	}

    public int getState()
    {
        return picked ? 1 : 0;
    }

    public void setState(int state)
    {
        // Any nonzero value counts as picked; 0 only clears the flag and leaves the current
        // sprite.
        picked = state == 0 ? false : true;
        if (picked)
        {
            pickFireWeed();
        }
    }

    public override void setSeasonSprite(SeasonObject.Season season)
    {
        if (season == SeasonObject.Season.Summer)
        {
            // Unpicked plants get a fresh random sprite every time summer returns.
            int weed = Random.Range(0, fireweedSprites.Length);
            renderer.sprite = picked ? pickedSprite : fireweedSprites[weed];
            shadow.setShadowSprite(picked ? pickedSprite : fireweedSprites[weed]);
            GetComponent<Collider2D>().enabled = true;
        }
        else
        {
            // The collider is also disabled so the plant can't be interacted with while hidden.
            renderer.sprite = null;
            shadow.setShadowSprite(null);
            GetComponent<Collider2D>().enabled = false;
        }
    }
}
