/*
 * Drives a bear that wanders near homePoint, stops for a standoff when the player comes within
 * playerStopRoarDistance, and then mauls, eats dropped food, or retreats and despawns. All of this
 * runs in one endless movement coroutine started in Start. The standoff shares the firedBow and
 * maulPlayer fields with onFireBow, which is subscribed to the HUD's fire-bow event only during
 * the standoff, and with isActive. RoarController and SoundController play the roar and sounds,
 * and HUDController freezes the player's controls and applies the maul. The static
 * processAttackItem maps a carried item to what is left after an attack and drops parts nearby.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BearController : MonoBehaviour
{
    #region Variables

    //! Public
    public Vector3 homePoint;
    public Transform player;
    public RoarController bearAnimation;

    //! Private
    private bool firedBow;

    public float idleSpeed = 1.5f;
    public float runSpeed = 3.5f;
    public float wonderFromHomeRange = 60f;
    public float bearWalkRange = 10f;
    public float bearWaitTime = 5f;
    /// <summary>
    /// Radius that starts a standoff. It also sets the treat search radius (1.5 times, 12 by
    /// default) and the distance the bear retreats to before despawning (2 times, 16 by default).
    /// </summary>
    public float playerStopRoarDistance = 8f;
    public float buffer = 0.05f;

    [SerializeField]
    private float playerWalkAwayDistance;

    [SerializeField]
    private float playerWalkAwayChanceToGetMauled;

    [SerializeField]
    private float playerWalkTowardsDistance;

    [SerializeField]
    private float playerMaxStandStill;

    [SerializeField]
    private float playerStandStillChanceToGetMauled;

    [SerializeField]
    private float waitToEatFood = 0.5f;

    /// <summary>
    /// Outcome of a standoff: 0 means no maul, 1 a soft maul that food nearby can buy off, and 2 a
    /// certain attack. It is reset to 0 when each standoff starts.
    /// </summary>
    private int maulPlayer;

    private float startTime;
    /// <summary>
    /// Seconds after Start after which the bear may despawn. This is checked only when a wander
    /// pause ends, and only if the player is more than 20 units away.
    /// </summary>
    public float bearLifeTime;

    #endregion
    #region Integral

    #region Standard

    // Initialization
    private void Start()
    {
        // Needs an object tagged Player in the scene; any Inspector value for player is
        // overwritten here.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        StartCoroutine(movement());
        startTime = Time.time;
    }

    // Movement
    private IEnumerator movement()
    {
        while (true)
        {
            // Bear Wonders Around By Itself For Awhile
            bool playerNear = false;
            // Each wander leg takes a new target from AnimalController based on homePoint and
            // wonderFromHomeRange. The leg ends on reaching the target within buffer, or when the
            // player comes near.
            Vector2 targetPoint = AnimalController.getTargetPoint(homePoint, this.transform, wonderFromHomeRange);
            while (Vector2.Distance(targetPoint, this.transform.position) > buffer && !playerNear)
            {
                GetComponent<Rigidbody2D>().velocity = (targetPoint - v3To2(transform.position)).normalized * idleSpeed;
                playerNear = isPlayerNear();
                yield return null;
            }

            // Stop Moving
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            // Is Wondering Still, Pause For Awhile
            float pauseTime = Time.time + Random.Range(1f, bearWaitTime);
            // The pause lasts a random time between 1 and bearWaitTime seconds, and the player
            // approaching also cuts it short.
            while (pauseTime > Time.time && !playerNear)
            {
                playerNear = isPlayerNear();
                yield return null;
            }
            if (bearLifeTime < Time.time - startTime && Vector3.Distance(player.transform.position, transform.position) > 20f)
            {
                Destroy(gameObject);
                SoundController.instance.bearIsNoLongerActive();
            }

            // We Have Encountered The Player, Stop Moving
            if (playerNear)
            {
                // Stop Moving
                GetComponent<Rigidbody2D>().velocity = Vector3.zero;

                // Save The Distance From The Player
                float startPlayerDistance = Vector3.Distance(player.transform.position, transform.position);

                // We Persist While Processing The Situation
                bool processingSituation = true;

                // The PLayer Might Get Mauled If An Option Is Hit
                maulPlayer = 0;

                // Variabled For Further Check Processing
                firedBow = false;
                // The stand-still timer starts before the one-second freeze below, so that second
                // counts toward playerMaxStandStill.
                float startSituation = Time.time;

                // Listen For FireBow
                HUDController.instance.onFireBow += onFireBow;

                // Play Bear Roaring Animation
                Debug.Log("Animate Roar");
                Vector2 dirP = (v3To2(player.transform.position) - v3To2(transform.position)).normalized;
                // The roar faces the player and keeps running until stopRoaring is called after
                // the standoff loop.
                bearAnimation.startToRoar(dirP);
                SoundController.instance.triggerBearGrowling();
                HUDController.instance.stopPerformingAction(true);
                // The player is frozen for one second of roar: actions are stopped, control,
                // animation and action override are disabled, and velocity is zeroed. All three
                // flags are then restored.
                HUDController.instance.playerController.canAnimate = false;
                HUDController.instance.playerController.canOverrideAction = false;
                HUDController.instance.playerController.canControl = false;
                HUDController.instance.player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                yield return new WaitForSeconds(1f);
                HUDController.instance.playerController.canAnimate = true;
                HUDController.instance.playerController.canOverrideAction = true;
                HUDController.instance.playerController.canControl = true;
                HUDController.instance.player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

                // While In This State, The Player Can Step Back Or Step Forward
                while (processingSituation)
                {
                    // Check If Player Has Ran
                    float playerDistance = Vector3.Distance(player.transform.position, transform.position);
                    // The checks run in this order, and the first match ends the standoff.
                    // Example: with a start distance of 7 and playerWalkAwayDistance 3, stepping
                    // back past 10 units counts as walking away. That mauls only when Random.value
                    // falls below playerWalkAwayChanceToGetMauled.
                    if (playerDistance - startPlayerDistance > playerWalkAwayDistance)
                    {
                        processingSituation = false;

                        // We Maul Player The More We Roar
                        if (Random.value < playerWalkAwayChanceToGetMauled)
                            maulPlayer = 1;
                    }

                    // Check If Player Has Walked Towards Bear
                    else if (startPlayerDistance - playerDistance > playerWalkTowardsDistance)
                    {
                        // Closing in by more than playerWalkTowardsDistance always gives a full
                        // attack.
                        processingSituation = false;

                        // Player Is Toast
                        maulPlayer = 2;
                    }

                    // The Look On His Face At Seeing Your OP Bow
                    else if (firedBow)
                    {
                        // firedBow is set by onFireBow while it is subscribed, so firing during
                        // the standoff always gives a full attack.
                        processingSituation = false;
                        maulPlayer = 2;
                    }

                    // Check If Player Has Stayed The Same Length
                    else if (Time.time - startSituation > playerMaxStandStill)
                    {
                        // Outlasting playerMaxStandStill without passing either distance check
                        // ends the standoff with only a chance of a soft maul.
                        processingSituation = false;

                        // We Maul Player The More We Roar
                        if (Random.value < playerStandStillChanceToGetMauled)
                            maulPlayer = 1;
                    }

                    yield return null;
                }

                // Stop Listening To The Bow
                HUDController.instance.onFireBow -= onFireBow;

                // Stop Animation
                Debug.Log("Stop Animate Roar");
                // Ends the roar coroutine and unpauses the bear's animation once the bow handler
                // has been removed.
                bearAnimation.stopRoaring();

                // Check If Maul Player Is Triggered
                Debug.Log("Maul: " + maulPlayer);
                // Only a soft maul (1) looks for food. A full attack (2) leaves treatsValue at 0
                // and so always leads to the charge below.
                if (maulPlayer > 0)
                {
                    Debug.Log("Maul The Player!");

                    // Get Treats
                    List<InventoryItemIndex> treats = new List<InventoryItemIndex>();
                    float treatsValue = 0f;

                    // Add Treats For Soft Mauling
                    if (maulPlayer == 1)
                    {
                        // Scans every InventoryItemIndex in the scene and counts only food lying
                        // within 1.5 times playerStopRoarDistance of the bear.
                        InventoryItemIndex[] items = GameObject.FindObjectsOfType<InventoryItemIndex>();

                        // Check For Treats
                        foreach (InventoryItemIndex item in items)
                        {
                            if (Vector3.Distance(this.transform.position, item.transform.position) < playerStopRoarDistance * 1.5f)
                            {
                                // Values add up toward the 1.0 needed to buy off the bear. A fish
                                // plus an energy bar makes exactly 1.0, which is enough; three
                                // rabbits make 0.75, which is not.
                                switch (item.item.item)
                                {
                                    case InventoryItem.Item.RawDeerMeet:
                                    case InventoryItem.Item.CookedDeerMeet:
                                        treatsValue += 1.0f;
                                        treats.Add(item);
                                        break;

                                    case InventoryItem.Item.RawFish:
                                    case InventoryItem.Item.CookedFish:
                                        treatsValue += 0.5f;
                                        treats.Add(item);
                                        break;

                                    case InventoryItem.Item.RawFox:
                                    case InventoryItem.Item.CookedFox:
                                        treatsValue += 0.34f;
                                        treats.Add(item);
                                        break;

                                    case InventoryItem.Item.RawRabbit:
                                    case InventoryItem.Item.CookedRabbit:
                                        treatsValue += 0.25f;
                                        treats.Add(item);
                                        break;

                                    case InventoryItem.Item.EnergyBar:
                                        treatsValue += 0.5f;
                                        treats.Add(item);
                                        break;

                                    case InventoryItem.Item.Berry:
                                    case InventoryItem.Item.Fireweed:
                                        treatsValue += 0.05f;
                                        treats.Add(item);
                                        break;
                                }
                            }
                        }
                    }

                    // Trigger Maul Player
                    if (treatsValue < 1.0f)
                    {
                        // Attack Player
                        SoundController.instance.triggerBearAttack();
                        // Charges at runSpeed until within 0.5 units, then applies the maul
                        // through HUDController.
                        while (Vector2.Distance((Vector2)player.transform.position, (Vector2)transform.position) > 0.5f)
                        {
                            Vector2 dirToPlayer = (v3To2(player.transform.position) - v3To2(transform.position)).normalized;
                            GetComponent<Rigidbody2D>().velocity = dirToPlayer * runSpeed;
                            yield return null;
                        }

                        Debug.Log("You Mauled The Player!");
                        HUDController.instance.maulPlayer();

                        // Parks the coroutine forever, so after a maul this bear does nothing more
                        // and maulPlayer stays nonzero.
                        while (true)
                        {
                            yield return null;
                        }
                    }

                    // Trigger Eat Treat
                    else
                    {
                        SoundController.instance.triggerBearAttack();
                        // Eats treats nearest first, choosing again after each meal because the
                        // bear has moved.
                        while (treats.Count > 0)
                        {
                            // Get Closest Treat
                            int closestId = getClosestId(treats);
                            InventoryItemIndex closestTreat = treats[closestId];
                            // The treat is removed before walking so it is never chosen twice. One
                            // destroyed on the way ends the walk early, because Unity reports
                            // destroyed objects as null.
                            treats.RemoveAt(closestId);

                            // Walk Towards Item
                            while (closestTreat != null && Vector2.Distance(closestTreat.transform.position, (Vector2)transform.position) > 0.5f)
                            {
                                Vector2 dirToItem = (v3To2(closestTreat.transform.position) - v3To2(transform.position)).normalized;
                                GetComponent<Rigidbody2D>().velocity = dirToItem * runSpeed;
                                yield return null;
                            }

                            // Eat Item
                            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                            // The bear waits waitToEatFood seconds before the treat disappears.
                            // The null check covers a treat taken during that wait, and RemoveAll
                            // keeps destroyed entries out of the next getClosestId call.
                            yield return new WaitForSeconds(waitToEatFood);
                            if (closestTreat != null)
                                Destroy(closestTreat.gameObject);
                            // Forget Treats Picked Up Or Gone Meanwhile
                            treats.RemoveAll(treat => treat == null);
                        }

                        // Eating the food turns the maul off, which sends the bear into the
                        // retreat below.
                        maulPlayer = 0;
                    }
                }

                if (maulPlayer == 0)
                {
                    // Attack Player
                    SoundController.instance.triggerBearRetreat();
                    // While closer than 2 times playerStopRoarDistance, the bear steers each frame
                    // along AnimalController's direction, built from the away-from-player vector
                    // and 2.5 times that distance. It then destroys itself.
                    while (Vector2.Distance((Vector2)player.transform.position, (Vector2)transform.position) < playerStopRoarDistance * 2f)
                    {
                        Vector2 dirToPlayer = (v3To2(player.transform.position) - v3To2(transform.position)).normalized;
                        Vector3 walkDirection = AnimalController.getRunDirectionInDirection(-dirToPlayer, this.transform, playerStopRoarDistance * 2.5f);
                        GetComponent<Rigidbody2D>().velocity = walkDirection * runSpeed;
                        yield return null;
                    }

                    // Despawn
                    Destroy(this.gameObject);
                }
            }
        }
    }

    // Get The Closest Id
    public int getClosestId(List<InventoryItemIndex> items)
    {
        // Returns -1 for an empty list; movement only calls it while treats remain. On ties the
        // earlier index wins because the comparison is strict.
        if (items.Count == 0)
            return -1;

        int closestId = 0;
        for (int i = 1; i < items.Count; i++)
        {
            if (Vector3.Distance(items[i].transform.position, this.transform.position) < Vector3.Distance(items[closestId].transform.position, this.transform.position))
                closestId = i;
        }

        return closestId;
    }

    // Fire Bow OP Event
    public void onFireBow()
    {
        // Reached only while subscribed during a standoff; firedBow is reset to false at each
        // standoff start.
        firedBow = true;
    }

    // Check If Player Is Near
    public bool isPlayerNear()
    {
        // The Vector3 positions convert to Vector2, so any z difference between bear and player is
        // ignored.
        if (Vector2.Distance(player.transform.position, transform.position) < playerStopRoarDistance)
            return true;

        return false;
    }

    #endregion
    #region Helpers

    public static Vector2 v3To2(Vector3 v3)
    {
        return new Vector2(v3.x, v3.y);
    }

    #endregion
    #region Accessors

    public bool isActive()
    {
        // True only after a standoff chose a maul: until the treats are eaten, or for good after a
        // full attack.
        return !(maulPlayer == 0);
    }

    #endregion
    #endregion
    #region Death

    /// <summary>
    /// Returns what stays in the slot after an attack. Axe, Blanket, Bow and FishingLure are kept
    /// unchanged, the jacket and hat become damaged versions with the same total, and everything
    /// else comes back empty, with parts or units dropped near playerFeet.
    /// </summary>
    public static InventoryItem processAttackItem(InventoryItem item, Vector3 playerFeet)
    {
        switch (item.item)
        {
            case InventoryItem.Item.Axe:
            case InventoryItem.Item.Blanket:
                return item;

            case InventoryItem.Item.Bow:
                return item;

            case InventoryItem.Item.DeerJacket:
                return new InventoryItem(InventoryItem.Item.DamagedJacket, item.total);

            case InventoryItem.Item.FoxHat:
                return new InventoryItem(InventoryItem.Item.DamagedHat, item.total);

            // Crafted tools break into their parts, each dropped with the usual 20% chance to be
            // lost.
            case InventoryItem.Item.FireBow:
                attackDropItem(new InventoryItem(InventoryItem.Item.Rope, 1), playerFeet, true);
                attackDropItem(new InventoryItem(InventoryItem.Item.Stick, 1), playerFeet, true);
                attackDropItem(new InventoryItem(InventoryItem.Item.Stick, 1), playerFeet, true);
                attackDropItem(new InventoryItem(InventoryItem.Item.FlintRock, 1), playerFeet, true);
                return new InventoryItem();

            case InventoryItem.Item.Arrow:
                attackDropItem(new InventoryItem(InventoryItem.Item.Stick, 1), playerFeet, true);
                attackDropItem(new InventoryItem(InventoryItem.Item.Feather, 1), playerFeet, true);
                attackDropItem(new InventoryItem(InventoryItem.Item.ArrowHead, 1), playerFeet, true);
                return new InventoryItem();

            case InventoryItem.Item.FishingLure:
                return item;

            case InventoryItem.Item.FishingPole:
                attackDropItem(new InventoryItem(InventoryItem.Item.Stick, 1), playerFeet, true);
                attackDropItem(new InventoryItem(InventoryItem.Item.Rope, 1), playerFeet, true);
                // The lure alone is dropped with no chance to be lost.
                attackDropItem(new InventoryItem(InventoryItem.Item.FishingLure, 1), playerFeet, false);
                return new InventoryItem();

            case InventoryItem.Item.Snare:
                attackDropItem(new InventoryItem(InventoryItem.Item.Rope, 1), playerFeet, true);
                attackDropItem(new InventoryItem(InventoryItem.Item.Stick, 1), playerFeet, true);
                attackDropItem(new InventoryItem(InventoryItem.Item.Stick, 1), playerFeet, true);
                return new InventoryItem();

            case InventoryItem.Item.Trap:
                attackDropItem(new InventoryItem(InventoryItem.Item.BigRock, 1), playerFeet, true);
                attackDropItem(new InventoryItem(InventoryItem.Item.Stick, 1), playerFeet, true);
                attackDropItem(new InventoryItem(InventoryItem.Item.Stick, 1), playerFeet, true);
                attackDropItem(new InventoryItem(InventoryItem.Item.Stick, 1), playerFeet, true);
                return new InventoryItem();

            default:
                if (item.item != InventoryItem.Item.Nothing)
                {
                    // Any other stack drops one unit at a time, so each unit rolls its own loss
                    // chance; Nothing drops nothing.
                    for (int i = 0; i < item.total; i++)
                    {
                        attackDropItem(new InventoryItem(item.item, 1), playerFeet, true);
                    }
                }
                break;
        }

        return new InventoryItem();
    }

    private static void attackDropItem(InventoryItem item, Vector3 position, bool chanceToLose = true)
    {
        // When chanceToLose is set, Random.value below 0.20 means a 20% chance the item is simply
        // not dropped.
        if (chanceToLose && Random.value < 0.20f)
            return;

        // The two offsets come from separate insideUnitCircle samples, so the drop lands within 3
        // units of position on each axis, not inside a circle of radius 3.
        position.x += Random.insideUnitCircle.x * 3.0f;
        position.y += Random.insideUnitCircle.y * 3.0f;
        HUDController.instance.createDroppedItem(item, position, true, false);

    }

    #endregion
}
