/*
 * Offers a one-time rewarded video ad for an energy bar. Each frame show() displays the bar only
 * while the controller is active, no ad has been shown and the ad zone is ready. A release over
 * the bar's collider plays the ad, and a finished view adds one energy bar through the HUD. Once
 * shownAd becomes true, nothing here sets it back, so the offer appears at most once per instance.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class EarnEnergyBarControllerDEP : MonoBehaviour
{
    public Collider2D earnEnergyBar;
    public GameObject earnEnergy;
    public static EarnEnergyBarControllerDEP instance;
    public SpriteRenderer earnSprite;
    public GameObject earnText;

    bool shownAd = false;

    bool active = false;

    void Awake()
    {
        // Other code reaches this through the static instance, and the bar starts hidden until
        // setActive(true).
        instance = this;
        setActive(false);
    }

    void Update()
    {
        show();

        if (InputController.instance.displayInput.main.onUp && onThis())
        { 
            Debug.Log("Click Earn Energy Bar! " + Advertisement.isReady("rewardedVideoZone"));
            if (!shownAd && Advertisement.isReady("rewardedVideoZone"))
            {
                // Set before Show so repeated releases cannot queue a second ad.
                shownAd = true;
                earnSprite.enabled = false;
                earnText.SetActive(false);
                Debug.Log(Advertisement.isReady("rewardedVideoZone"));
                Advertisement.Show("rewardedVideoZone", new ShowOptions
                {
                    pause = false,
                    resultCallback = result =>
                    {
                        Debug.Log(result.ToString());

                        // Skipped or failed views grant nothing; only ShowResult.Finished gives
                        // the item.
                        if (result == ShowResult.Finished)
                        {
                            Debug.Log("Give Energy Bar!");
                            GoogleAnalytics.logScreen("Energy Bar Give Via Ad");
                            HUDController.instance.addItem(new InventoryItem(InventoryItem.Item.EnergyBar, 1), true, true);
                        }
                    }
                });
            }
        }
    }

    public bool onThis()
    {
        // A zero-length ray works as a point test at the pointer's world position. Every
        // overlapping collider is checked, so other colliders on top do not block the match.
        RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider == earnEnergyBar)
            {
                return true;
            }
        }
        return false;
    }

    public void setActive(bool active)
    {
        this.active = active;
    }

    void show()
    {
        bool showing = (active && !shownAd && Advertisement.isReady("rewardedVideoZone"));
        if (showing)
        {
            shownAd = false;
        }
        earnEnergy.SetActive(showing);
        earnSprite.enabled = showing;
        earnText.SetActive(showing);
    }
}
