/*
 * Runs the player's on-screen inventory and the timed actions the player carries out in the world.
 * Slot contents live in three places: items (hotbar 0–8, equip slots 9–10, add-on slots 11–13),
 * the nearest ExtraInventoryController (shown as slot indices 14–25) and craftingSlots (26–28);
 * inventorySlots holds one screen anchor for every index. Update starts drags and crafts, and
 * startDrag and snapToPosition then move, split, merge, swap or drop the item, with onItemDrop
 * turning world drops into actions. performAction starts one coroutine at a time by name and
 * records it in the currentlyPerforming fields. Each coroutine finishes through endPerformAction,
 * which returns control to the player and charges fatigue, while stopPerformingAction can cut it
 * short and refund its item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class HUDController : MonoBehaviour
{
    /// <summary>
    /// Signature of the callback that fireBowArrow raises on the frame an arrow is spawned;
    /// listeners attach through the onFireBow field.
    /// </summary>
    public delegate void OnFireBow();
    /// <summary>
    /// Index into items of the equipped slot. It is static, so every HUDController shares it and
    /// other code reads it as HUDController.equipedIndex. keyPressEquip keeps it within 0–8, and
    /// Update, getEquipedItem and the eating and trap code index items with it directly.
    /// </summary>
    public static int equipedIndex = 0;

    /// <summary>
    /// View currently held by startDrag; Update reads its InventoryItemIndex so the slot highlight
    /// only lands on slots the dragged item may enter.
    /// </summary>
    private Transform draggingItem;
    private bool aiming;

    public PlayerController playerController;
    public Transform player;
    public Transform[] inventorySlots;
    public Transform[] bagBackgrounds;
    public Transform[] craftBackgrounds;
    public BagExtensionAnimation backpackAddOn;

    public Transform itemPrefab;

    public float proximityActionRange = 2f;
    /// <summary>
    /// Largest distance in world units between a point and a slot anchor at which findClosestSlot
    /// still counts the point as over that slot; beyond it the search returns -1.
    /// </summary>
    public float snapRadius = 0.3f;
    /// <summary>
    /// Reach for grabbing an item lying in the world. Update starts a drag on a non-temporary item
    /// only when it is nearer than this to this object and the press isn't over the backpack HUD.
    /// </summary>
    public float grabDroppedItemDistance = 4f;
    /// <summary>
    /// Views spawned by createInventoryItem for the open inventory. destoryTempItems destroys every
    /// one of them on close, so startDrag removes a view from this list before dragging it, which
    /// keeps it alive.
    /// </summary>
    private List<Transform> temporaryItems = new List<Transform>();
    public Transform equipedIcon;

    /// <summary>
    /// Arrival tolerance for the walking loops in the action coroutines. The player is pushed
    /// toward a target until closer than this, plus the target's collider half-width where the
    /// routine adds it.
    /// </summary>
    public float buffer = 0.05f;

    public bool open;

    /// <summary>
    /// Player slot contents addressed by slot index. Only the first getPackMax() entries count as
    /// the pack for adding, weighing and highlighting, and an entry of Item.Nothing marks an empty
    /// slot.
    /// </summary>
    public InventoryItem[] items;
    /// <summary>
    /// Contents of the three crafting slots, drawn at slot indices 26–28; closeInventory returns
    /// whatever is left in them to the pack or drops it.
    /// </summary>
    public InventoryItem[] craftingSlots;
    /// <summary>
    /// Icons indexed by the integer value of InventoryItem.Item, so their order must follow the
    /// enum.
    /// </summary>
    public Sprite[] inventorySprites;
    /// <summary>
    /// Per-unit weight, indexed the same way as inventorySprites; getWeight multiplies each stack's
    /// total by it.
    /// </summary>
    public float[] itemWeight;

    /// <summary>
    /// Cache of the scene's ExtraInventoryController objects. openInventory refreshes it each time
    /// and getClosestExtra fills it when it is still null, so a storage object created later isn't
    /// seen until the next open.
    /// </summary>
    private ExtraInventoryController[] extras;
    /// <summary>
    /// Radius around this object within which an ExtraInventoryController counts as near enough for
    /// its slots to be shown, filled and searched.
    /// </summary>
    public float CABIN_MENU_DISTANCE = 2f;

    /// <summary>
    /// Sorting order inside the HUD layer given to a dragged item's sprite; its amount label gets
    /// one more so the number draws over the icon.
    /// </summary>
    public int itemSortingLayer = 3;

    /// <summary>
    /// Fuel units that a log and a stick add to a fire. They are also passed to hasRoomForLogs
    /// before a drop onto a fire is accepted.
    /// </summary>
    public float logFireAmount = 1f, stickFireAmount = 0.2f;
    /// <summary>
    /// Values passed to DayController.modifyHunger when each food is eaten and to canEat before a
    /// dropped food is eaten; consumeFoodItem returns them as well. The energy bar additionally
    /// adds energyFatigue.
    /// </summary>
    public float rabbitHunger = 15f, berryHunger = 3f, foxHunger = 30f, fishHunger = 20f, energyHunger = 10f, energyFatigue = 10f;
    public float eatTimeLength = 3f;

    public float randomAccruacySlingshot = 0.5f;

    /// <summary>
    /// Fishing line tuning. castSpeed moves the bobber along the cast arc and reelSpeed pulls it
    /// home. Sag changes by sagVelocity per second, up to sagMax, and sagAmount scales how far the
    /// middle of the line drops. The lob values shape the cast arc and set how close the bobber
    /// must get to each arc point.
    /// </summary>
    public float castSpeed = 5f, reelSpeed = 1f, sagVelocity = 2f, sagMax = 1f, sagAmount = 0.5f, sagSmoothness = 10f, lobAmount = 1.5f, lobSmoothness = 10f, lobClose = 0.1f;

    /// <summary>
    /// Every action the HUD can trigger. canDoAction and the two try methods check them in array
    /// order, so an earlier entry wins when several could run.
    /// </summary>
    public ActionItem[] ALL_ACTIONS;

    public Transform droppedPrefab;

    public Transform woodChopPrefab;

    /// <summary>
    /// True while an action coroutine runs. performAction refuses to start a second one, and
    /// keyPressEquip won't change the equipped slot until it clears.
    /// </summary>
    public bool performingAction;

    public Transform[] campBackgrounds;

    /// <summary>
    /// True from the start of startDrag until one frame after the drop is resolved; Update skips
    /// its new-press handling while it is set.
    /// </summary>
    public bool dragging;

    /// <summary>
    /// Whether the crafting panel is part of the open inventory. It also lets addItem,
    /// createTempItems and findClosestSlot use the crafting slots, and closeInventory clears it.
    /// </summary>
    public bool craftingMenuOpen;
    public Transform highlightObject;

    public Transform trapPrefab, snarePrefab;

    public Transform amountEquipedTransform;

    public Transform bigRockPrefab;

    public CraftingOutputController craftingController;
    public Transform eatObjectTransform;
    public Color eatBerryColor, eatMeatColor;

    /// <summary>
    /// State of the running action, shared by performAction, the action coroutines,
    /// endPerformAction and stopPerformingAction. currentlyPerformingRoutine holds the string the
    /// coroutine was started with, which stopPerformingAction passes to StopCoroutine.
    /// </summary>
    private ActionItem currentlyPerformingAction;
    private Transform currentlyPerformingObject;
    private string currentlyPerformingRoutine;
    private bool currentlyPerformingUseItem;

    public MainMenuController mainMainController;

    public Transform aimAt;

    /// <summary>
    /// Assigned in Start, so it is still null for any code that runs before this object's Start.
    /// </summary>
    public static HUDController instance;

    // Throw
    public Transform pebblePrefab, arrowPrefab;

    public Transform openCraftingMenuButton;

    /// <summary>
    /// Hint renderers over equip slots 9 and 10. They show wearableEquipSprite while the slot is
    /// empty and switch to invalidEquipSprite while a dragged item hovers a slot it can't enter.
    /// </summary>
    public SpriteRenderer leftEquipInvalidRenderer, rightEquipInvalidRenderer;

    public float fireWeedHunger;
    public Color fireWeedColor;

    public Transform bobberPrefab;
    public Transform wormPrefab;
    public Sprite wearableEquipSprite, invalidEquipSprite;
    public float deerHunger;
    public float actionRadius;
    public float playerHeightOffset;

    public ParticleSystem smoke;
    /// <summary>
    /// Fire bow tuning. Each tap adds fireBowHeatIncrease, heat decays by fireBowHeatDecrease per
    /// second, and smoke emission scales from zero to smokeEmissionRateMax as heat goes from 0 to
    /// 1.
    /// </summary>
    public float fireBowHeatIncrease, fireBowHeatDecrease, smokeEmissionRateMax;

    public Transform iceHolePrefab;
    public float chopHoleFatigue, fireBowFatigue;

    // Ice Fishing
    public Vector2 waitForBite, iceFishWeight, biteTimeLength, iceFishDistanceStart;
    /// <summary>
    /// Per-second ice fishing rates: stress lost (scaled by the fish's pull), stress gained while
    /// reeling, distance won while reeling and distance lost at all times.
    /// </summary>
    public float iceFishSlack, iceFishReelIn, iceFishDistanceIn, iceFishDistanceOut;
    /// <summary>
    /// Seconds a hooked ice fish may stay at the far distance limit before it gets away.
    /// </summary>
    public float maxTimeFishOnLine;
    public GameObject iceFishingDisplay;
    public Text tvIceFishingDistance;

    public Sprite[] couchSprite;

    /// <summary>
    /// Whether add-on slots 11–13 are open; while true, getPackMax returns items.Length instead of
    /// 11.
    /// </summary>
    public bool hasBackPackAddOn;

    /// <summary>
    /// Raised by fireBowArrow, when not null, as each arrow is spawned.
    /// </summary>
    public OnFireBow onFireBow;

    void Awake()
    {
        Debug.Log("Awake!");
    }

    /// <summary>
    /// Spawns an aim marker at the given point with z set to 0. Unless perfect is true, the point
    /// is shifted by a random vector inside a circle of radius randomAccruacySlingshot. With 0.5, a
    /// target at (3, 2) gives a marker anywhere within half a unit of it.
    /// </summary>
    public Transform getAimAt(Vector3 point, bool perfect)
    {
        Vector2 randomPosition = Vector2.zero;
        if (!perfect)
            randomPosition = Random.insideUnitCircle * randomAccruacySlingshot;
        return Instantiate(aimAt, new Vector3(point.x + randomPosition.x, point.y + randomPosition.y, 0), Quaternion.identity) as Transform;
    }

    /// <summary>
    /// Creates an ice hole at the point with z forced to 0 and parents it under the scene object
    /// named ObjectSpawner. That object is looked up by name on every call and must exist.
    /// </summary>
    public Transform getNewIceHole(Vector3 point)
    { 
        point.z = 0;
        Transform iceHole = Instantiate(iceHolePrefab, point, Quaternion.identity) as Transform;
        iceHole.SetParent(GameObject.Find("ObjectSpawner").transform);
        return iceHole;
    }

    /// <summary>
    /// Shows the crafting panel: its backgrounds, wherever they have a renderer or collider, and
    /// the colliders of the crafting slots. The open button's collider is turned off, but its
    /// renderer is left as it was.
    /// </summary>
    public void openCraftingMenu()
    {
        craftingMenuOpen = true;
        PlayerNudger.instance.craftedOpen();

        for (int b = 0; b < craftBackgrounds.Length; b++)
        {
            if (craftBackgrounds[b].transform.GetComponent<SpriteRenderer>() != null)
                craftBackgrounds[b].transform.GetComponent<SpriteRenderer>().enabled = true;
            if (craftBackgrounds[b].GetComponent<Collider2D>() != null)
                craftBackgrounds[b].GetComponent<Collider2D>().enabled = true;
        }

        // The crafting slots sit at indices 26, 27 and 28 of inventorySlots.
        for (int i = 26; i < 29; i++)
        {
            if (inventorySlots[i].GetComponent<Collider2D>() != null)
                inventorySlots[i].GetComponent<Collider2D>().enabled = true;
        }

        openCraftingMenuButton.GetComponent<Collider2D>().enabled = false;
    }

    /// <summary>
    /// Opens the pack view. The player is stopped and the extras cache is refreshed before the menu
    /// check, so both happen even when a menu is up and the method returns early. After that, any
    /// running action is stopped, and the bag, item views, camp and crafting panels and slot
    /// colliders are enabled.
    /// </summary>
    public void openInventory()
    {
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        extras = FindObjectsOfType<ExtraInventoryController>();
        PlayerNudger.instance.openedInventory();

        // With a menu up the method returns here and the inventory stays closed.
        if (mainMainController.isMenuOpen())
        {
            return;
        }

        // Opening mid-action cancels the action. The parameterless stopPerformingAction passes
        // true, so even a rod cast is stopped and the usual refund rules apply.
        if (performingAction)
        {
            stopPerformingAction();
        }

        // open gates Update's drag, highlight and close handling.
        open = true;
        for (int b = 0; b < bagBackgrounds.Length; b++)
        {
            bagBackgrounds[b].transform.GetComponent<SpriteRenderer>().enabled = true;
            if (bagBackgrounds[b].GetComponent<Collider2D>() != null)
                bagBackgrounds[b].GetComponent<Collider2D>().enabled = true;
        }

        if (hasBackAddOn())
        {
            backpackAddOn.show();
        }

        // Views for pack, nearby camp and (when open) crafting slots are spawned here from slot
        // data.
        createTempItems();

        // if standing at cabin
        if (getClosestExtra() != null)
        {
            for (int b = 0; b < campBackgrounds.Length; b++)
            {
                campBackgrounds[b].transform.GetComponent<SpriteRenderer>().enabled = true;
                if (campBackgrounds[b].GetComponent<Collider2D>() != null)
                    campBackgrounds[b].GetComponent<Collider2D>().enabled = true;
            }
        }

        // The crafting panel reopens if it was open before; otherwise only its open button is
        // shown and made clickable.
        if (craftingMenuOpen)
        {
            openCraftingMenu();
        }
        else
        {
            openCraftingMenuButton.GetComponent<SpriteRenderer>().enabled = true;
            openCraftingMenuButton.GetComponent<Collider2D>().enabled = true;
        }

        // Pack slots 0–10 get clickable colliders, or every items slot with the add-on, so
        // inventorySlots must have at least items.Length entries.
        for (int i = 0; i < getPackMax(); i++)
        {
            inventorySlots[i].GetComponent<Collider2D>().enabled = true;
        }

        if (getClosestExtra() != null)
        {
            // Camp slots 14–25 are only made clickable when an ExtraInventoryController lies
            // within CABIN_MENU_DISTANCE.
            for (int i = 14; i < 26; i++)
            {
                if (inventorySlots[i].GetComponent<Collider2D>() != null)
                    inventorySlots[i].GetComponent<Collider2D>().enabled = true;
            }
        }

        highlightObject.GetComponent<SpriteRenderer>().enabled = true;
    }

    /// <summary>
    /// Returns the cached ExtraInventoryController nearest to this object whose distance is
    /// strictly under CABIN_MENU_DISTANCE, or null. With a limit of 2, extras at 1.5 and 1.0 give
    /// the one at 1.0, and one at exactly 2.0 is ignored. Every call measures again, so the answer
    /// follows the player's movement.
    /// </summary>
    public ExtraInventoryController getClosestExtra()
    {
        ExtraInventoryController closest = null;

        if (extras == null)
        {
            extras = FindObjectsOfType<ExtraInventoryController>();
        }

        foreach (ExtraInventoryController extra in extras)
        {
            if (Vector3.Distance(extra.transform.position, transform.position) < CABIN_MENU_DISTANCE)
            {
                if (closest == null)
                    closest = extra;
                else
                    if (Vector3.Distance(extra.transform.position, transform.position) < Vector3.Distance(closest.transform.position, transform.position))
                        closest = extra;
            }
        }
        return closest;
    }

    /// <summary>
    /// Stops the current action unconditionally, including a rod cast.
    /// </summary>
    public void stopPerformingAction() {
        stopPerformingAction(true);
    }

    /// <summary>
    /// Ends the running action early. With overrideAction false, a running castFishingRod is left
    /// alone. Otherwise the coroutine is stopped by the name it was started with and player control
    /// is restored. No fatigue is charged, unlike endPerformAction.
    /// </summary>
    public void stopPerformingAction(bool overrideAction)
    {
        // currentlyPerformingRoutine is null until an action has run, hence the null test before
        // Equals.
        if (!overrideAction && currentlyPerformingRoutine != null && currentlyPerformingRoutine.Equals("castFishingRod")) {
            // don't stop
            return;
        }

        if (performingAction)
        {
            performingAction = false;
            playerController.canAnimate = true;
            playerController.canControl = true;
            playerController.canOverrideAction = true;
            // StopCoroutine with a string only stops coroutines started with that same string,
            // which is why performAction starts every routine by name.
            StopCoroutine(currentlyPerformingRoutine);
            // A drop-started action (currentlyPerformingUseItem false) already took one unit from
            // the dropped stack, so this switch hands that unit back. Actions using the equipped
            // item only take their unit when the coroutine completes, so nothing is returned for
            // them.
            if (!currentlyPerformingUseItem)
            {
                switch (currentlyPerformingAction.action)
                {
                    case ActionItem.Action.CookRabbit:
                        if (!addItem(new InventoryItem(InventoryItem.Item.RawRabbit, 1), true))
                        {
                            // Refund position: this object's position moved right by the parent
                            // collider's half-width plus 0.1, so the item lands beside the player.
                            // The drop action is off, so the item just lies there.
                            createDroppedItem(new InventoryItem(InventoryItem.Item.RawRabbit, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;

                    case ActionItem.Action.CookRawfish:
                        if (!addItem(new InventoryItem(InventoryItem.Item.RawFish, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.RawFish, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.CookFox:
                        if (!addItem(new InventoryItem(InventoryItem.Item.RawFox, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.RawFox, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.CookRawDeerMeat:
                        if (!addItem(new InventoryItem(InventoryItem.Item.RawDeerMeet, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.RawDeerMeet, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.PlaceLog:
                        if (!addItem(new InventoryItem(InventoryItem.Item.Log, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.Log, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.PlaceStick:
						if (!addItem(new InventoryItem(InventoryItem.Item.Stick, 1), true))
						{
							createDroppedItem(new InventoryItem(InventoryItem.Item.Stick, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
						}
                        break;
                    case ActionItem.Action.LightFire:
                        if (!addItem(new InventoryItem(InventoryItem.Item.Match, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.Match, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.SetTrap:
                        if (!addItem(new InventoryItem(InventoryItem.Item.Berry, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.Berry, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.SetTrapBanes:
                        if (!addItem(new InventoryItem(InventoryItem.Item.BanesBerry, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.BanesBerry, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    // A fox-trap refund always gives back one RawRabbit.
                    case ActionItem.Action.SetTrapFox:
                        if (!addItem(new InventoryItem(InventoryItem.Item.RawRabbit, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.RawRabbit, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.EatRabbit:
                        if (!addItem(new InventoryItem(InventoryItem.Item.CookedRabbit, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.CookedRabbit, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.EatFish:
                        if (!addItem(new InventoryItem(InventoryItem.Item.CookedFish, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.CookedFish, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.EatDeerMeat:
                        if (!addItem(new InventoryItem(InventoryItem.Item.CookedDeerMeet, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.CookedDeerMeet, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.EatFireWeed:
                        if (!addItem(new InventoryItem(InventoryItem.Item.Fireweed, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.Fireweed, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.EatBerry:
                        if (!addItem(new InventoryItem(InventoryItem.Item.Berry, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.Berry, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.EatBanesBerry:
                        if (!addItem(new InventoryItem(InventoryItem.Item.BanesBerry, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.BanesBerry, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.EatFox:
                        if (!addItem(new InventoryItem(InventoryItem.Item.CookedFox, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.CookedFox, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                    case ActionItem.Action.EatEnergyBar:
                        if (!addItem(new InventoryItem(InventoryItem.Item.EnergyBar, 1), true))
                        {
                            createDroppedItem(new InventoryItem(InventoryItem.Item.EnergyBar, 1), transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x + 0.1f, 0, 0), true, false);
                        }
                        break;
                }
            }
            // Any eat animation is hidden for every stopped action. Then action-specific visuals
            // are turned off: the fire bow smoke, or the fishing line and distance display of ice
            // fishing.
            stopEating();
            switch (currentlyPerformingAction.action)
            {
                case ActionItem.Action.UseFireBow:
                    smoke.gameObject.SetActive(false);
                    break;
                case ActionItem.Action.IceFish:
                    Debug.Log("Stop Ice Fishing");
                    playerController.fishingLineRenderer.enabled = false;
                    iceFishingDisplay.gameObject.SetActive(false);
                    break;
            }
        }
        // Cleared in every case, so the next call has no routine name left to stop or to compare
        // with castFishingRod.
        currentlyPerformingRoutine = string.Empty;
    }

    /// <summary>
    /// Hides the pack view. craftingMenuOpen is cleared first so that the addItem calls below can't
    /// put items back into the crafting slots being emptied. Each crafting slot's item is returned
    /// to the pack or dropped at this object's position. Then slot colliders, backgrounds, the
    /// add-on view, the highlight and the crafting button are hidden, and every item view is
    /// destroyed.
    /// </summary>
    public void closeInventory()
    {
        open = false;
        craftingMenuOpen = false;

        for (int i = 0; i < craftingSlots.Length; i++)
        {
            if (craftingSlots[i].item != InventoryItem.Item.Nothing)
            {
                InventoryItem item = craftingSlots[i];
                // Combining is on, so a returned item first joins an existing pack stack. Camp
                // storage isn't tried because canGoInCamp defaults to false.
                if (!addItem(item, true))
                    createDroppedItem(item, transform.position, true, false);
                craftingSlots[i] = new InventoryItem();
            }
        }

        for (int i = 0; i < inventorySlots.Length; i++)
        {
            if (inventorySlots[i].GetComponent<Collider2D>() != null)
                inventorySlots[i].GetComponent<Collider2D>().enabled = false;
        }

        for (int i = 0; i < bagBackgrounds.Length; i++)
        {
            bagBackgrounds[i].transform.GetComponent<SpriteRenderer>().enabled = false;
            if (bagBackgrounds[i].GetComponent<Collider2D>() != null)
                bagBackgrounds[i].GetComponent<Collider2D>().enabled = false;
        }
        // The add-on view is hidden whether or not the add-on is owned.
        backpackAddOn.hide();

        for (int i = 0; i < campBackgrounds.Length; i++)
        {
            campBackgrounds[i].transform.GetComponent<SpriteRenderer>().enabled = false;
            if (campBackgrounds[i].GetComponent<Collider2D>() != null)
                campBackgrounds[i].GetComponent<Collider2D>().enabled = false;
        }

        for (int b = 0; b < craftBackgrounds.Length; b++)
        {
            if (craftBackgrounds[b].transform.GetComponent<SpriteRenderer>() != null)
                craftBackgrounds[b].transform.GetComponent<SpriteRenderer>().enabled = false;
            if (craftBackgrounds[b].GetComponent<Collider2D>() != null)
                craftBackgrounds[b].GetComponent<Collider2D>().enabled = false;
        }

        // The highlight is hidden and moved onto slot 0.
        highlightObject.GetComponent<SpriteRenderer>().enabled = false;
        highlightObject.transform.position = inventorySlots[0].position;

        openCraftingMenuButton.GetComponent<SpriteRenderer>().enabled = false;
        openCraftingMenuButton.GetComponent<Collider2D>().enabled = false;

        // Views are destroyed only after the slot data is settled; the data arrays keep the
        // contents.
        destoryTempItems();

        leftEquipInvalidRenderer.enabled = false;
        rightEquipInvalidRenderer.enabled = false;
    }

    /// <summary>
    /// Registers the singleton, puts the equipped-amount label in the HUD sorting layer at order 3
    /// and hides the fire bow smoke until a fire bow action shows it.
    /// </summary>
    void Start()
    {
        instance = this;
        Debug.Log("Start!");
        amountEquipedTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
        amountEquipedTransform.GetComponent<Renderer>().sortingOrder = 3;
        smoke.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the item type in the equipped slot, which is Item.Nothing when that slot is empty.
    /// </summary>
    public InventoryItem.Item getEquipedItem()
    {
        return items[equipedIndex].item;
    }

    /// <summary>
    /// Runs every frame and refreshes the equipped icon and its count. While the inventory is open
    /// it also handles new presses (grab or craft), moves the slot highlight, closes the inventory
    /// on a release over empty space and opens crafting on its input. Equip keys are read last,
    /// whether the inventory is open or not.
    /// </summary>
    void Update()
    {
        // An empty equipped slot hides both the icon and its count.
        if (items[equipedIndex].item == InventoryItem.Item.Nothing)
        {
            showSprite(equipedIcon, false);
            amountEquipedTransform.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            // The icon sprite is picked by the item's enum value. Tool-like items are drawn tilted
            // 45 degrees and everything else upright.
            showSprite(equipedIcon, true, inventorySprites[(int)items[equipedIndex].item]);
            equipedIcon.transform.localEulerAngles = new Vector3(0, 0, 0);
            switch (items[equipedIndex].item)
            {
                case InventoryItem.Item.EnergyBar:
                case InventoryItem.Item.Bow:
                case InventoryItem.Item.Arrow:
                case InventoryItem.Item.Axe:
                case InventoryItem.Item.Stick:
                case InventoryItem.Item.Match:
                case InventoryItem.Item.FishingPole:
                    equipedIcon.transform.localEulerAngles = new Vector3(0, 0, 45);
                    break;
            }
            // The count label only appears for stacks of two or more; a total of 1 shows the icon
            // alone.
            if (items[equipedIndex].total < 2)
            {
                amountEquipedTransform.GetComponent<Renderer>().enabled = false;
            }
            else
            {
                amountEquipedTransform.GetComponent<Renderer>().enabled = true;
                amountEquipedTransform.GetComponent<TextMesh>().text = items[equipedIndex].total + "";
            }
        }

        if (open)
        {
            if (!dragging)
            {
                // A new press of either button starts at most one thing, because the loop breaks
                // after the first hit that starts a drag or a craft. The ray has zero length at
                // the pointer and is limited by layer mask 256.
                if (InputController.instance.displayInput.main.onDown || InputController.instance.displayInput.sec.onDown)
                {
                    RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero, 0f, 256);
                    foreach (RaycastHit2D hit in hits)
                    {
                        Debug.Log(hit.collider.transform.tag);
                        if (hit.collider.transform.tag != "CraftingItem")
                        {
                            // Views in the open pack can always be grabbed. Anything else hit,
                            // such as a world item, only when it is within grabDroppedItemDistance
                            // of this object and the pointer isn't over the backpack HUD.
                            if (isTemporaryItem(hit.collider.transform) || (Vector2.Distance(transform.position, hit.collider.transform.position) < grabDroppedItemDistance && !isClickingOnBackpackHUD(InputController.instance.displayInput.point)))
                            {

                                StartCoroutine(startDrag(hit.collider.transform));
                                break;
                            }
                        }
                        else
                        {
                            if (hit.collider.transform.tag == "CraftingItem")
                            {
                                Debug.Log("Craft!");
                                // Crafting goes ahead when the recipe doesn't require the map pack
                                // or that purchase is owned; otherwise the player is prompted to
                                // buy it and nothing is crafted. The output is spawned undropped
                                // at the crafting button and dragged at once, so the player places
                                // it.
                                if (!craftingController.getRecipe().mustHaveMapPack || IAPController.hasMapPack())
                                {
                                    Transform item = createDroppedItem(craftItem(), hit.collider.transform.position, false);
                                    StartCoroutine(startDrag(item));
                                } else {
                                    IAPController.instance.promptForMapPack();
                                }
                                break;
                            }
                        }
                    }
                }
            }

            // Highlight target: the nearest slot within snapRadius. While a drag is in progress,
            // slots the dragged item can't enter are skipped.
            int indexClose = findClosestSlot(v3To2(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point)), true, dragging && draggingItem != null ? draggingItem.GetComponent<InventoryItemIndex>().item : null);
            if (indexClose == -1)
            {
                highlightObject.GetComponent<SpriteRenderer>().enabled = false;
            }
            else
            {
                highlightObject.GetComponent<SpriteRenderer>().enabled = true;
                highlightObject.transform.position = inventorySlots[indexClose].position;
            }
            // Releasing the main button over no collider at all closes the inventory. This ray has
            // no layer mask, so any collider under the pointer keeps the inventory open.
            if (InputController.instance.displayInput.main.onUp)
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);
                if (hit.collider == null)
                {
                    closeInventory();
                }
            }

            // The CraftingMenu input opens crafting only while the inventory is open.
            if (InputController.instance.getButton("CraftingMenu").onUp)
            {
                craftingMenuOpen = true;
                openCraftingMenu();
            }
        }

        keyPressEquip();
    }

    /// <summary>
    /// Casts a zero-length ray at the current pointer position read from InputController against
    /// layer mask 1024, and returns true on any hit.
    /// </summary>
    public bool isClickingOnBackpackHUD(Vector2 displayPoint)
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero, 0f, 1024);

        return hits.Length > 0;
    }

    /// <summary>
    /// Consumes ingredients from the crafting slots and returns the recipe's output, or a new empty
    /// InventoryItem when there is no recipe. For each ingredient with a positive total and
    /// takeItem set, matching slots are drained in slot order. The amount still needed is
    /// subtracted from recipe.items itself, and the views are redrawn before the output is
    /// returned.
    /// </summary>
    public InventoryItem craftItem()
    {
        Recipe recipe = craftingController.getRecipe();
        if (recipe != null)
        {
            // Logs the crafted output's type name as a screen view before any ingredients are
            // taken.
            GoogleAnalytics.logScreen("Crafted: " + recipe.output.item.ToString());
            for (int i = 0; i < recipe.items.Length; i++)
            {
                Debug.Log(recipe.items[i]);
                Debug.Log(recipe.takeItem[i]);
                // Ingredients with takeItem false, or a total of 0, are left in the slots.
                // Example: 3 sticks needed with slots holding 2 and 5 empties the first slot (1
                // still needed) and leaves 4 in the second.
                if (recipe.items[i].total > 0 && recipe.takeItem[i])
                {
                    for (int slotIndex = 0; slotIndex < craftingSlots.Length; slotIndex++)
                    {
                        if (craftingSlots[slotIndex].item == recipe.items[i].item)
                        {
                            if (craftingSlots[slotIndex].total <= recipe.items[i].total)
                            {
                                recipe.items[i].total -= craftingSlots[slotIndex].total;
                                craftingSlots[slotIndex] = new InventoryItem();
                            }
                            else
                            {
                                craftingSlots[slotIndex].total -= recipe.items[i].total;
                                recipe.items[i].total = 0;
                            }
                        }
                    }
                }
            }

            // Rebuilding the views here removes icons for crafting slots that were just emptied.
            redrawInventory();
            return recipe.output;
        }

        return new InventoryItem();
    }

    /// <summary>
    /// Changes the equipped slot, but never while an action runs. Number keys 1–9 pick slots 0–8
    /// directly, and the equip button or the controller's next/previous inputs cycle through the
    /// slots.
    /// </summary>
    private void keyPressEquip()
    {

		if(!performingAction)
		{
			if(Input.GetKeyUp (KeyCode.Alpha1)){
				equipedIndex = 0;
				PlayerNudger.instance.equippedChange();
			}
			if(Input.GetKeyUp (KeyCode.Alpha2)){
				equipedIndex = 1;
				PlayerNudger.instance.equippedChange();
			}
			if(Input.GetKeyUp (KeyCode.Alpha3)){
				equipedIndex = 2;
				PlayerNudger.instance.equippedChange();
			}
			if(Input.GetKeyUp (KeyCode.Alpha4)){
				equipedIndex = 3;
				PlayerNudger.instance.equippedChange();
			}
			if(Input.GetKeyUp (KeyCode.Alpha5)){
				equipedIndex = 4;
				PlayerNudger.instance.equippedChange();
			}
			if(Input.GetKeyUp (KeyCode.Alpha6)){
				equipedIndex = 5;
				PlayerNudger.instance.equippedChange();
			}
			if(Input.GetKeyUp (KeyCode.Alpha7)){
				equipedIndex = 6;
				PlayerNudger.instance.equippedChange();
			}
			if(Input.GetKeyUp (KeyCode.Alpha8)){
				equipedIndex = 7;
				PlayerNudger.instance.equippedChange();
			}
			if(Input.GetKeyUp (KeyCode.Alpha9)){
				equipedIndex = 8;
				PlayerNudger.instance.equippedChange();
			}
		}

        if(!performingAction)
        {
            // Forward cycling. If the equipped slot holds something and a blank spot exists, the
            // walk stops at the next occupied slot or at that single blank spot, letting the
            // player pick an empty hand. Otherwise it stops at the next occupied slot. Example:
            // slot 2 equipped, slot 5 occupied, blank spot 8, gives 5. tries caps the walk at nine
            // steps, so with all nine slots empty it returns to where it started.
            if (InputController.instance.getButton("EquipButton").onUp || InputController.didSelectControllerNextEqiuped())
            {
                PlayerNudger.instance.equippedChange();
                int tries = 0;
                int blankSpot = findBlankSpot();
                bool hasItemInPack = items[equipedIndex].item != InventoryItem.Item.Nothing && blankSpot != -1;
                do
                {
                    equipedIndex++;
                    if (equipedIndex >= 9)
                    {
                        equipedIndex = 0;
                    }
                    tries++;
                } while ((hasItemInPack ? items[equipedIndex].item == InventoryItem.Item.Nothing && equipedIndex != blankSpot : items[equipedIndex].item == InventoryItem.Item.Nothing) && tries < 9);
            }
        }

        // The same walk in reverse, wrapping from 0 to 8.
        if (!performingAction && InputController.didSelectControllerLastEqiuped())
        {
            PlayerNudger.instance.equippedChange();
            int tries = 0;
            int blankSpot = findBlankSpot();
            bool hasItemInPack = items[equipedIndex].item != InventoryItem.Item.Nothing && blankSpot != -1;
            do
            {
                equipedIndex--;
                if (equipedIndex < 0)
                {
                    equipedIndex = 8;
                }
                tries++;
            } while ((hasItemInPack ? items[equipedIndex].item == InventoryItem.Item.Nothing && equipedIndex != blankSpot : items[equipedIndex].item == InventoryItem.Item.Nothing) && tries < 9);
        }
    }

    /// <summary>
    /// Returns the highest-numbered empty hotbar slot, scanning 8 down to 0. If none is empty and
    /// the add-on is owned, it returns the highest empty add-on slot from 13 down to 11, and
    /// otherwise -1. Slots 9 and 10 are never chosen.
    /// </summary>
    private int findBlankSpot()
    {
        for (int i = 8; i >= 0; i--)
        {
            if (items[i].item == InventoryItem.Item.Nothing)
                return i;
        }

        if (hasBackAddOn())
        {
            for (int i = 13; i >= 11; i--)
            {
                if (items[i].item == InventoryItem.Item.Nothing)
                    return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Set Has Back AddOn
    /// </summary>
    public bool setHasBackAddOn()
    {
        // Grants the add-on once. The first call sets the flag, closes the inventory and calls
        // openInventory so the extra slots appear, then returns true. Later calls change nothing
        // and return false.
        if (!hasBackPackAddOn)
        {
            hasBackPackAddOn = true;
            closeInventory();
            openInventory();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Has Back AddOn
    /// </summary>
    private bool hasBackAddOn()
    {
        return hasBackPackAddOn;
    }

    /// <summary>
    /// Gets the pack max.
    /// </summary>
    /// <returns>The pack max.</returns>
    private int getPackMax()
    {
        // Eleven slots (hotbar 0–8 and equip slots 9–10) without the add-on, the whole items array
        // with it.
        return hasBackAddOn() ? items.Length : 11;
    }

    /// <summary>
    /// Checks to see if anywhere items (camp and HUD) have a specific item
    /// </summary>
    /// <returns><c>true</c> if this instance has item in camp the specified item useExtras; otherwise, <c>false</c>.</returns>
    /// <param name="item">Item.</param>
    /// <param name="useExtras">If set to <c>true</c> use extras.</param>
    public bool hasItemInCamp(InventoryItem.Item item, bool useExtras = true)
    {
        // Pack slots up to getPackMax() are checked first. Then, if useExtras is set, every
        // ExtraInventoryController in the scene is searched, found afresh on each call and not
        // limited by distance as getClosestExtra is.
        for (int i = 0; i < getPackMax(); i++)
        {
            if (items[i].item == item)
            {
                return true;
            }
        }

        if (useExtras)
        {
            ExtraInventoryController[] inventories = FindObjectsOfType<ExtraInventoryController>();
            foreach (ExtraInventoryController inventory in inventories)
            {
                for (int i = 0; i < inventory.items.Length; i++)
                {
                    if (inventory.items[i].item == item)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Linear search by reference through the views spawned for the open inventory.
    /// </summary>
    private bool isTemporaryItem(Transform item)
    {
        foreach (Transform tempItem in temporaryItems)
        {
            if (tempItem == item)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Spawns views for the open inventory from slot data. A camp item at position i maps to slot
    /// index 14 + i and a crafting item to 26 + i, the same ranges that startDrag and
    /// snapToPosition decode. The equip hints are shown with wearableEquipSprite on empty slots 9
    /// and 10.
    /// </summary>
    public void createTempItems()
    {
        temporaryItems.Clear();
        for (int i = 0; i < getPackMax(); i++)
        {
            // createInventoryItem stores the spawned view as the slot entry's droppedItem, which
            // startDrag uses to raise a view's count when a unit is split onto it.
            if (items[i].item != InventoryItem.Item.Nothing)
                createInventoryItem(i, ref items[i]);
        }
        if (getClosestExtra() != null)
        {
            for (int i = 0; i < getClosestExtra().items.Length; i++)
            {
                if (getClosestExtra().items[i].item != InventoryItem.Item.Nothing)
                    createInventoryItem(14 + i, ref getClosestExtra().items[i]);
            }
        }
        if (craftingMenuOpen)
        {
            for (int i = 0; i < craftingSlots.Length; i++)
            {
                if (craftingSlots[i].item != InventoryItem.Item.Nothing)
                    createInventoryItem(26 + i, ref craftingSlots[i]);
            }
        }

        leftEquipInvalidRenderer.enabled = items[9].item == InventoryItem.Item.Nothing ? true : false;
        rightEquipInvalidRenderer.enabled = items[10].item == InventoryItem.Item.Nothing ? true : false;

        leftEquipInvalidRenderer.sprite = wearableEquipSprite;
        rightEquipInvalidRenderer.sprite = wearableEquipSprite;
    }

    /// <summary>
    /// Destroys every spawned view still alive and empties the list. Entries already destroyed are
    /// skipped by the null test, which for Unity objects also holds after Destroy.
    /// </summary>
    public void destoryTempItems()
    {
        for (int i = 0; i < temporaryItems.Count; i++)
        {
            if (temporaryItems[i] != null)
                Destroy(temporaryItems[i].gameObject);
        }
        temporaryItems.Clear();
    }

    /// <summary>
    /// Turns a sprite's renderer and collider on or off together, skipping whichever component is
    /// missing.
    /// </summary>
    public void showSprite(Transform sprite, bool active)
    {
        SpriteRenderer renderer = sprite.GetComponent<SpriteRenderer>();
        if (renderer != null)
            renderer.enabled = active;
        if (sprite.GetComponent<Collider2D>() != null)
            sprite.GetComponent<Collider2D>().enabled = active;

    }

    /// <summary>
    /// Same as the overload above, but also swaps in a new sprite; the sprite is only set when a
    /// SpriteRenderer exists.
    /// </summary>
    public void showSprite(Transform spriteTransform, bool active, Sprite sprite)
    {
        SpriteRenderer renderer = spriteTransform.GetComponent<SpriteRenderer>();
        if (renderer != null)
        {
            renderer.sprite = sprite;
            renderer.enabled = active;
        }
        if (spriteTransform.GetComponent<Collider2D>() != null)
            spriteTransform.GetComponent<Collider2D>().enabled = active;

    }

    public void toggleInventory()
    {
        if (open)
        {
            closeInventory();
        }
        else
        {
            openInventory();
        }
    }

    /// <summary>
    /// True if any action in ALL_ACTIONS reports an object to act on given the current items.
    /// Nothing is performed.
    /// </summary>
    public bool canDoAction()
    {
        for (int i = 0; i < ALL_ACTIONS.Length; i++)
        {
            Transform obj = ALL_ACTIONS[i].getObjectToPerform(items);
            if (obj != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gathers colliders in a circle of radius actionRadius, centred playerHeightOffset above this
    /// object. It then runs the first ALL_ACTIONS entry that finds an object among them, with the
    /// equipped item. Only one action starts per call, and when none applies the method just logs.
    /// </summary>
    public void tryActionAroundYou()
    {
        Debug.Log("Try To Perform Action Around You!");
        // check if anything in ALL_ACTIONS can be performed
        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position + new Vector3(0, playerHeightOffset, 0), actionRadius);
        Transform[] transforms = new Transform[hits.Length];
        for (int i = 0; i < hits.Length; i++)
        {
            transforms[i] = hits[i].transform;
        }

        for (int i = 0; i < ALL_ACTIONS.Length; i++)
        {
            Transform obj = ALL_ACTIONS[i].getObjectToPerform(items, transforms, true);
            if (obj != null)
            {
                Debug.Log(ALL_ACTIONS[i]);
                performAction(ALL_ACTIONS[i], obj, true);
                return;
            }
        }

        Debug.Log("Zero Actions To Do!");
    }

    /// <summary>
    /// Like tryActionAroundYou, but each action picks its object from the items alone with no
    /// search area; the first match runs with the equipped item.
    /// </summary>
    public void tryActionSelectedObject()
    {
        // check if anything in ALL_ACTIONS can be performed
        for (int i = 0; i < ALL_ACTIONS.Length; i++)
        {
            Transform obj = ALL_ACTIONS[i].getObjectToPerform(items);
            if (obj != null)
            {
                performAction(ALL_ACTIONS[i], obj, true);
                return;
            }
        }
        Debug.Log("Zero Actions To Do!");
    }


    /// <summary>
    /// Starts an action unless a menu or the map is open, the day controller rejects the action's
    /// fatigue cost (a message is shown), or another action is already running. The action, object
    /// and useItem flag are stored for the coroutine to read at its start, and the coroutine is
    /// started by string name so stopPerformingAction can stop it.
    /// </summary>
    public void performAction(ActionItem action, Transform objectTransform, bool useItem)
    {
        if (MainMenuController.instance.isMenuOpen() || MapMapController.getOpen())
        {
            return;
        }

        Debug.Log("Perform Action: " + action.action);
        if (!DayController.instance.canDo(getActionFatigue(action, objectTransform)))
        {
            Debug.Log("Not enough energy");
            ThoughtController.instance.showMessage("I Don't Have Enough Energy", ThoughtController.DisplayLength.Short, null);
            return;
        }
        // A second action requested while one runs is ignored without a message; it got this far
        // only because the fatigue check passed.
        if (!performingAction)
        {
            PlayerNudger.instance.performedAnAction();
            GoogleAnalytics.logScreen(action.action.ToString());
            this.currentlyPerformingAction = action;
            this.currentlyPerformingObject = objectTransform;
            this.currentlyPerformingUseItem = useItem;
            performingAction = true;
            switch (currentlyPerformingAction.action)
            {
                // Nothing finishes at once through endPerformAction, which still charges its
                // fatigue.
                case ActionItem.Action.Nothing:
                    endPerformAction();
                    break;
                case ActionItem.Action.ChopDownTree:
                    StartCoroutine("chopDownTree");
                    break;
                case ActionItem.Action.PickBerries:
                    StartCoroutine("pickBerries");
                    break;
                case ActionItem.Action.PickFireWeed:
                    StartCoroutine("pickFireweed");
                    break;
                case ActionItem.Action.EatRabbit:
                    // Each eating action passes its food's icon to eatObject, which shows it being
                    // eaten.
                    StartCoroutine("eatObject", inventorySprites[(int)InventoryItem.Item.CookedRabbit]);
                    break;
                case ActionItem.Action.EatFish:
                    StartCoroutine("eatObject", inventorySprites[(int)InventoryItem.Item.CookedFish]);
                    break;
                case ActionItem.Action.EatDeerMeat:
                    StartCoroutine("eatObject", inventorySprites[(int)InventoryItem.Item.CookedDeerMeet]);
                    break;
                case ActionItem.Action.EatBanesBerry:
                    StartCoroutine("eatObject", inventorySprites[(int)InventoryItem.Item.BanesBerry]);
                    break;
                case ActionItem.Action.EatFireWeed:
                    StartCoroutine("eatObject", inventorySprites[(int)InventoryItem.Item.Fireweed]);
                    break;
                case ActionItem.Action.EatBerry:
                    StartCoroutine("eatObject", inventorySprites[(int)InventoryItem.Item.Berry]);
                    break;
                case ActionItem.Action.EatFox:
                    StartCoroutine("eatObject", inventorySprites[(int)InventoryItem.Item.CookedFox]);
                    break;
                case ActionItem.Action.EatEnergyBar:
                    StartCoroutine("eatObject", inventorySprites[(int)InventoryItem.Item.EnergyBar]);
                    break;
                // These actions share one routine that walks to the target and then applies the
                // action there.
                case ActionItem.Action.PickUpItem:
                case ActionItem.Action.SetTrap:
                case ActionItem.Action.CheckTrap:
                case ActionItem.Action.CookRabbit:
                case ActionItem.Action.PlaceLog:
                case ActionItem.Action.PlaceStick:
                case ActionItem.Action.LightFire:
                case ActionItem.Action.SetTrapFox:
                case ActionItem.Action.CookFox:
                case ActionItem.Action.OpenCabin:
                case ActionItem.Action.CookRawfish:
                case ActionItem.Action.CookRawDeerMeat:
                case ActionItem.Action.WalkAndPlaceDeadfall:
                case ActionItem.Action.WalkAndPlaceSnare:
                case ActionItem.Action.SetTrapBanes:
                    StartCoroutine("walkAndPerformAction");
                    break;
                case ActionItem.Action.FireSlingshot:
                    StartCoroutine("fireSlingshot");
                    break;
                case ActionItem.Action.FireArrow:
                    StartCoroutine("fireBowArrow");
                    break;
                case ActionItem.Action.CastFishingRod:
                    StartCoroutine("castFishingRod");
                    break;
                case ActionItem.Action.UseFireBow:
                    StartCoroutine("useFireBow");
                    break;
                case ActionItem.Action.ChopHoleInIce:
                    StartCoroutine("chopHoleInIce");
                    break;
                case ActionItem.Action.IceFish:
                    StartCoroutine("iceFish");
                    break;
            }
        }
    }

    /// <summary>
    /// Fatigue cost of an action. A tree being chopped supplies its own cost through
    /// TreeController, every other action uses its own fatigue field, and a null action costs 0.
    /// performAction checks the cost before starting and endPerformAction charges it at the end.
    /// </summary>
    private float getActionFatigue(ActionItem action, Transform objTransform)
    {
        if (action == null)
            return 0f;
        switch (action.action)
        {
            case ActionItem.Action.ChopDownTree:
                return objTransform.GetComponent<TreeController>().fatigue;
            case ActionItem.Action.Nothing:
            case ActionItem.Action.PickBerries:
            case ActionItem.Action.PickUpItem:
            case ActionItem.Action.SetTrap:
            case ActionItem.Action.CheckTrap:
            case ActionItem.Action.CookRabbit:
            case ActionItem.Action.PlaceLog:
            case ActionItem.Action.PlaceStick:
            case ActionItem.Action.LightFire:
            case ActionItem.Action.SetTrapFox:
            case ActionItem.Action.CookFox:
            case ActionItem.Action.CookRawfish:
            case ActionItem.Action.CookRawDeerMeat:
            case ActionItem.Action.SetTrapBanes:
            default:
                return action.fatigue;
        }
    }

    /// <summary>
    /// Common finish of every action coroutine. It clears the routine name and busy flag, returns
    /// control, animation and override rights to the player, and passes the negated fatigue cost to
    /// modifyFatigue. It isn't reached when stopPerformingAction ends the routine.
    /// </summary>
    private void endPerformAction()
    {
        currentlyPerformingRoutine = string.Empty;
        performingAction = false;
        playerController.canAnimate = true;
        playerController.canControl = true;
        playerController.canOverrideAction = true;
        DayController.instance.modifyFatigue(-getActionFatigue(currentlyPerformingAction, currentlyPerformingObject));
    }

    /// <summary>
    /// Carried weight: a base of 1 plus each pack stack's total times its per-item weight. Three
    /// logs of weight 2 and one axe of weight 1.5 give 1 + 6 + 1.5 = 8.5. Camp and crafting slots
    /// don't count.
    /// </summary>
    public float getWeight()
    {
        float totalWeight = 1f;

        for (int i = 0; i < getPackMax(); i++)
        {
            if (items[i].item != InventoryItem.Item.Nothing)
            {
                totalWeight += items[i].total * itemWeight[(int)items[i].item];
            }
        }

        return totalWeight;
    }

    /// <summary>
    /// Spawns a view for one slot at its anchor and parents it there. startIndex records which slot
    /// it came from for startDrag, and add-on slots 11–13 get sorting order -1. The view is listed
    /// as temporary and stored as the slot entry's droppedItem.
    /// </summary>
    private void createInventoryItem(int index, ref InventoryItem item)
    {
        Transform newItem = Instantiate(itemPrefab, inventorySlots[index].position, Quaternion.identity) as Transform;
        newItem.GetComponent<InventoryItemIndex>().startIndex = index;
        newItem.GetComponent<InventoryItemIndex>().item = item;
        newItem.SetParent(inventorySlots[index]);

		if (index == 11 || index == 12 || index == 13)
        {
            newItem.GetComponent<InventoryItemIndex>().setSortingOrder(-1);
        }
        temporaryItems.Add(newItem);
        item.droppedItem = newItem;
    }

    /// <summary>
    /// Spawns a free-standing item view with startIndex -1, tied to no slot. With drop true it goes
    /// through onItemDrop at once, whose drop actions run only if shouldDoDropAction is true. With
    /// drop false the caller handles it, as Update does by dragging a freshly crafted item.
    /// </summary>
    public Transform createDroppedItem(InventoryItem item, Vector3 position, bool drop = true, bool shouldDoDropAction = true)
    {
        Transform newItem = Instantiate(itemPrefab, position, Quaternion.identity) as Transform;
        newItem.GetComponent<InventoryItemIndex>().startIndex = -1;
        newItem.GetComponent<InventoryItemIndex>().item = item;

        if (drop)
        {
            onItemDrop(newItem, shouldDoDropAction);
        }
        Debug.Log(newItem);
        return newItem;
    }

    /// <summary>
    /// Puts an item into storage and returns false when nowhere takes it. With combine, a first
    /// pass only merges into an existing stack of the same type: pack, then nearby camp if
    /// canGoInCamp, then crafting slots if that panel is open. The second pass then places it slot
    /// by slot in the same order. Every success runs checkJournalItems.
    /// </summary>
    public bool addItem(InventoryItem item, bool combine, bool canGoInCamp = false)
    {
        Debug.Log("Add Item: " + item.item);
        if (combine)
        {
            for (int i = 0; i < getPackMax(); i++)
            {
                if (items[i].item == item.item)
                {
                    items[i].total += item.total;
                    checkJournalItems(item);
                    return true;
                }
            }
            // Camp storage is used only when canGoInCamp asks for it and a camp is within range.
            if (getClosestExtra() != null && canGoInCamp)
            {
                for (int i = 0; i < getClosestExtra().items.Length; i++)
                {
                    if (getClosestExtra().items[i].item == item.item)
                    {
                        getClosestExtra().items[i].total += item.total;
                        checkJournalItems(item);
                        return true;
                    }
                }
            }
            // Crafting slots take items only while the crafting panel is open.
            if (craftingMenuOpen)
            {
                for (int i = 0; i < craftingSlots.Length; i++)
                {
                    if (craftingSlots[i].item == item.item)
                    {
                        craftingSlots[i].total += item.total;
                        checkJournalItems(item);
                        return true;
                    }
                }
            }
        }
        // Placement pass. Each index checks for a matching stack before checking for emptiness, so
        // an earlier empty slot that fits wins over a later matching stack. With combine false,
        // sticks go into empty slot 2 even when slot 5 already holds sticks.
        for (int i = 0; i < getPackMax(); i++)
        {
            if (items[i].item == item.item)
            {
                items[i].total += item.total;
                checkJournalItems(item);
                return true;
            }
            // An empty pack slot must accept the item type through canGoInSlot; the camp and
            // crafting slots below accept any type.
            if (items[i].item == InventoryItem.Item.Nothing && item.canGoInSlot(i))
            {
                items[i] = item;
                checkJournalItems(item);
                return true;
            }
        }
        if (getClosestExtra() != null && canGoInCamp)
        {
            for (int i = 0; i < getClosestExtra().items.Length; i++)
            {
                if (getClosestExtra().items[i].item == item.item)
                {
                    getClosestExtra().items[i].total += item.total;
                    checkJournalItems(item);
                    return true;
                }
                // Empty camp slots accept any item type.
                if (getClosestExtra().items[i].item == InventoryItem.Item.Nothing)
                {
                    getClosestExtra().items[i] = item;
                    checkJournalItems(item);
                    return true;
                }
            }
        }

        if (craftingMenuOpen)
        {
            for (int i = 0; i < craftingSlots.Length; i++)
            {
                if (craftingSlots[i].item == item.item)
                {
                    craftingSlots[i].total += item.total;
                    checkJournalItems(item);
                    return true;
                }
                if (craftingSlots[i].item == InventoryItem.Item.Nothing)
                {
                    craftingSlots[i] = item;
                    checkJournalItems(item);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Passes every journal entry whose found method is PickUp and whose pickUpItem matches this
    /// item's type to setHasFound, including entries that were already found.
    /// </summary>
    public void checkJournalItems(InventoryItem inventoryItem)
    {
        Debug.Log("Checking Item: " + inventoryItem.item);
        foreach (JournalItem foundItem in MainMenuController.instance.journalItems)
        {
            if (foundItem.foundMethod == JournalItem.FoundMethod.PickUp)
            {
                if (foundItem.pickUpItem == inventoryItem.item)
                {
                    foundItem.setHasFound();
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the item views from slot data. A BackpackAddOn item in the pack is removed the
    /// first time, granting the add-on. If the add-on is already owned, setHasBackAddOn returns
    /// false and the item stays where it is.
    /// </summary>
    public void redrawInventory()
    {
        for (int i = 0; i < getPackMax(); i++)
        {
            if (items[i].item == InventoryItem.Item.BackpackAddOn)
            {
                if (setHasBackAddOn())
                {
                    items[i] = new InventoryItem();
                }
            }
        }
        // All views are destroyed, then spawned again from the slot data.
        destoryTempItems();
        createTempItems();
    }

    /// <summary>
    /// Public entry point that lets other code start a drag on a view.
    /// </summary>
    public void startDragingObject(Transform obj)
    {
        StartCoroutine(startDrag(obj));
    }

    /// <summary>
    /// Drags an item view under the pointer for as long as either button is held, then settles the
    /// drop through snapToPosition. The view is unparented and moved into the HUD sorting layer so
    /// it draws over the panels.
    /// </summary>
    private IEnumerator startDrag(Transform item)
    {
        Debug.Log("Start Drag!");
        dragging = true;
        draggingItem = item;
        Vector3 startPos = item.transform.position;
        // startIndex is -1 for a world item or a crafted output, and otherwise the slot the view
        // was spawned for.
        int startIndex = item.GetComponent<InventoryItemIndex>().startIndex;
        item.SetParent(null);
        bool splitable = true;
        item.transform.GetComponent<InventoryItemIndex>().spriteTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
        item.transform.GetComponent<InventoryItemIndex>().spriteTransform.GetComponent<Renderer>().sortingOrder = itemSortingLayer;
        item.transform.GetComponent<InventoryItemIndex>().amountTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
        item.transform.GetComponent<InventoryItemIndex>().amountTransform.GetComponent<Renderer>().sortingOrder = itemSortingLayer + 1;
        // fromInventory is decided before any split resets startIndex, so a unit split from a slot
        // still counts as coming from the inventory.
        bool fromInventory = item.GetComponent<InventoryItemIndex>().startIndex != -1;

        // Starting with the secondary button on a stack of more than one peels off a single unit:
        // a new one-unit view is dragged instead and the source loses one. That split drag can't
        // split again, and its return point is half a unit right and up from this object, because
        // it has no slot to go back to.
        if (InputController.instance.displayInput.sec.onDown && item.transform.GetComponent<InventoryItemIndex>().item.total > 1)
        {
            splitable = false;
            startIndex = -1;
            Transform newItem = Instantiate(itemPrefab, item.transform.position, Quaternion.identity) as Transform;
            newItem.GetComponent<InventoryItemIndex>().startIndex = -1;
            newItem.GetComponent<InventoryItemIndex>().item = new InventoryItem(item.transform.GetComponent<InventoryItemIndex>().item.item, 1);
            newItem.transform.GetComponent<InventoryItemIndex>().spriteTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
            newItem.transform.GetComponent<InventoryItemIndex>().spriteTransform.GetComponent<Renderer>().sortingOrder = itemSortingLayer;
            newItem.transform.GetComponent<InventoryItemIndex>().amountTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
            newItem.transform.GetComponent<InventoryItemIndex>().amountTransform.GetComponent<Renderer>().sortingOrder = itemSortingLayer + 1;
            item.transform.GetComponent<InventoryItemIndex>().item.total--;
            startPos = transform.position;
            startPos.y += 0.5f;
            startPos.x += 0.5f;
            item = newItem;
        }
        else
        {
            // Dragging a whole stack out of a slot empties that slot's data at once. Indices below
            // 14 are pack slots, 14–25 the nearby camp (offset 14) and 26 upward the crafting
            // slots (offset 26). The view leaves temporaryItems, so a close during the drag won't
            // destroy it.
            if (item.GetComponent<InventoryItemIndex>().startIndex != -1)
            {
                if (item.GetComponent<InventoryItemIndex>().startIndex < 14)
                {
                    items[item.GetComponent<InventoryItemIndex>().startIndex] = new InventoryItem();
                }
                else
                    if (item.GetComponent<InventoryItemIndex>().startIndex < 26)
                    {
                        getClosestExtra().items[item.GetComponent<InventoryItemIndex>().startIndex - 14] = new InventoryItem();
                    }
                    else
                    {
                        craftingSlots[item.GetComponent<InventoryItemIndex>().startIndex - 26] = new InventoryItem();
                    }
                // Clearing the view's startIndex unties it from any slot, while the local
                // startIndex keeps the origin for a swap or return on drop.
                item.GetComponent<InventoryItemIndex>().startIndex = -1;
                temporaryItems.Remove(item);
            }
        }
        Debug.Log("From Inventory: " + fromInventory);

        // Runs once per frame until both buttons are up, and the view follows the pointer while
        // keeping its own z.
        while (InputController.instance.displayInput.main.held || InputController.instance.displayInput.sec.held)
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point);
            item.position = new Vector3(position.x, position.y, item.position.z);

            // Letting go of the secondary button while the main one stays held drops one unit from
            // a whole-stack drag. The unit joins the nearest fitting slot (merged into its view's
            // count, or placed with a new view in an empty slot, or refused when another type is
            // there) or lands in the world. The dragged stack loses the unit only when it was
            // placed.
            if (splitable && InputController.instance.displayInput.main.held && InputController.instance.displayInput.sec.onUp)
            {
                // Skipped when the main button was released in this same frame; that release is
                // handled after the loop.
                if (!InputController.instance.displayInput.main.onUp)
                {
                    if (item.transform.GetComponent<InventoryItemIndex>().item.total > 1)
                    {
                        bool splitOff = true;
                        // Nearest slot that accepts the type of the dragged stack.
                        int indexClose = findClosestSlot(item.position, item.transform.GetComponent<InventoryItemIndex>().item);
                        if (indexClose != -1)
                        {
                            Debug.Log("Add Item to: " + indexClose);
                            if (indexClose < 14)
                            {
                                if (items[indexClose].item == item.transform.GetComponent<InventoryItemIndex>().item.item)
                                {
                                    // Merging raises the count on the slot's view, reached through
                                    // droppedItem.
                                    items[indexClose].droppedItem.GetComponent<InventoryItemIndex>().item.total++;

                                }
                                else
                                    if (items[indexClose].item == InventoryItem.Item.Nothing)
                                    {
                                        // A new one-unit entry fills the empty slot and gets its
                                        // own view right away.
                                        items[indexClose] = new InventoryItem(item.transform.GetComponent<InventoryItemIndex>().item.item, 1);

                                        createInventoryItem(indexClose, ref items[indexClose]);
                                    }
                                    else
                                    {
                                        splitOff = false;
                                    }
                            }
                            else
                                if (indexClose < 26)
                                {
                                    if (getClosestExtra().items[indexClose - 14].item == item.transform.GetComponent<InventoryItemIndex>().item.item)
                                    {
                                        getClosestExtra().items[indexClose - 14].droppedItem.GetComponent<InventoryItemIndex>().item.total++;
                                    }
                                    else
                                        if (getClosestExtra().items[indexClose - 14].item == InventoryItem.Item.Nothing)
                                        {
                                            getClosestExtra().items[indexClose - 14] = new InventoryItem(item.transform.GetComponent<InventoryItemIndex>().item.item, 1);
                                            createInventoryItem(indexClose, ref getClosestExtra().items[indexClose - 14]);
                                        }
                                        else
                                        {
                                            splitOff = false;
                                        }
                                }
                                else
                                {
                                    if (craftingSlots[indexClose - 26].item == item.transform.GetComponent<InventoryItemIndex>().item.item)
                                    {
                                        craftingSlots[indexClose - 26].droppedItem.GetComponent<InventoryItemIndex>().item.total++;
                                    }
                                    else
                                        if (craftingSlots[indexClose - 26].item == InventoryItem.Item.Nothing)
                                        {
                                            craftingSlots[indexClose - 26] = new InventoryItem(item.transform.GetComponent<InventoryItemIndex>().item.item, 1);
                                            createInventoryItem(indexClose, ref craftingSlots[indexClose - 26]);
                                        }
                                        else
                                        {
                                            splitOff = false;
                                        }
                                }
                        }
                        else
                        {
                            Debug.Log("Drop Split Item!");
                            // The split unit becomes a new world item with drop actions on, so it
                            // may be eaten, placed or stored like any other drop.
                            Transform splitItem = Instantiate(itemPrefab, item.transform.position, Quaternion.identity) as Transform;
                            splitItem.GetComponent<SpriteRenderer>().sprite = inventorySprites[(int)item.transform.GetComponent<InventoryItemIndex>().item.item];
                            splitItem.GetComponent<InventoryItemIndex>().startIndex = -1;
                            splitItem.GetComponent<InventoryItemIndex>().item = new InventoryItem(item.transform.GetComponent<InventoryItemIndex>().item.item, 1);
                            onItemDrop(splitItem, true);
                        }
                        if (splitOff)
                        {
                            item.transform.GetComponent<InventoryItemIndex>().item.total--;
                        }
                    }
                }
            }

            // Each frame the equip hints reset to the wearable sprite on empty equip slots. If the
            // pointer's nearest slot, ignoring item rules, is 9 or 10, that slot's hint switches
            // to the invalid sprite and is shown only when the item can't go there.
            leftEquipInvalidRenderer.enabled = items[9].item == InventoryItem.Item.Nothing ? true : false;
            rightEquipInvalidRenderer.enabled = items[10].item == InventoryItem.Item.Nothing ? true : false;

            leftEquipInvalidRenderer.sprite = wearableEquipSprite;
            rightEquipInvalidRenderer.sprite = wearableEquipSprite;

            int indexLocationClose = findClosestSlot(item.position, null);
            if (indexLocationClose == 9 || indexLocationClose == 10)
            {
                (indexLocationClose == 9 ? leftEquipInvalidRenderer : rightEquipInvalidRenderer).enabled = !item.transform.GetComponent<InventoryItemIndex>().item.canGoInSlot(indexLocationClose);
                (indexLocationClose == 9 ? leftEquipInvalidRenderer : rightEquipInvalidRenderer).sprite = invalidEquipSprite;
            }

            // Checks what lies under the pointer. Passing over the crafting button opens the
            // crafting panel mid-drag, and leaving the bag background with an item taken from a
            // slot closes the inventory so the item can be dropped into the world.
            bool overBag = false;
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.tag == "BagBackground")
                {
                    overBag = true;
                }
                if (hits[i].collider.tag == "CraftingButton")
                {
                    if (!craftingMenuOpen)
                        openCraftingMenu();
                }
            }
            // This runs on every frame the pointer is off the bag, so closeInventory can run
            // repeatedly; the dragged view survives because it was taken out of temporaryItems.
            if (fromInventory && !overBag)
            {
                closeInventory();
            }

            // Yielding once per frame keeps the drag alive across frames.
            yield return null;
        }

        // After release the hints are hidden and the drop is settled. dragging stays true for one
        // more frame, so Update skips its press handling in the frame after the drop.
        leftEquipInvalidRenderer.enabled = false;
        rightEquipInvalidRenderer.enabled = false;

        snapToPosition(item, startPos, startIndex);
        yield return null;
        dragging = false;
    }

    /// <summary>
    /// Settles where a released item goes, trying in order: a world drop action when the pointer
    /// isn't over a slot, adding to the pack when released over the player, placing into the
    /// nearest fitting slot, and finally leaving it in the world. A click sound plays first in
    /// every case.
    /// </summary>
    public void snapToPosition(Transform item, Vector3 startPos, int startIndex)
    {
        Debug.Log("Snap to position");
        SoundController.instance.makeClickSound();

        // The decision rests on what lies under the pointer at release, not on the item's own
        // position.
        RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);

        bool inventoryHit = false;
        bool playerHit = false;
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.tag == "InventorySlot")
            {
                inventoryHit = true;
            }
            if (hits[i].collider.tag == "Player")
            {
                playerHit = true;
            }
        }

        // Because of short-circuit evaluation, onItemDrop only runs when no InventorySlot collider
        // is under the pointer. A true result means the item was consumed, placed or stored, and
        // an open inventory is then redrawn.
        if (!inventoryHit && onItemDrop(item))
        {
            Debug.Log("Here Dropping: " + open);
            if (open)
            {
                redrawInventory();
            }
        }
        else
            if (playerHit && addItem(item.transform.GetComponent<InventoryItemIndex>().item, true))
            {
                // Released over the player and accepted by addItem with combining, so the view is
                // no longer needed. When addItem fails, resolution falls through to slot placement
                // instead.
                Debug.Log("On Player!");
                Destroy(item.gameObject);
                {
                    if (open)
                    {
                        redrawInventory();
                    }
                }
            }
            else
            {
                // find the location of the item
                int indexLocationClose = findClosestSlot(item.position, item.transform.GetComponent<InventoryItemIndex>().item);
                // Slot placement applies only while the inventory is open. Slot indices decode as
                // in startDrag: below 14 pack, 14–25 camp, 26 and up crafting.
                InventoryItem itemAt = item.transform.GetComponent<InventoryItemIndex>().item;
                if (indexLocationClose != -1 && open)
                {
                    Debug.Log("Off Ground: " + indexLocationClose);
                    InventoryItem.Item atTargetIndexPosition;
                    if (indexLocationClose < 14)
                    {
                        atTargetIndexPosition = items[indexLocationClose].item;
                    }
                    else if (indexLocationClose < 26)
                    {
                        atTargetIndexPosition = getClosestExtra().items[indexLocationClose - 14].item;
                    }
                    else
                    {
                        atTargetIndexPosition = craftingSlots[indexLocationClose - 26].item;
                    }
                    Debug.Log(atTargetIndexPosition);
                    // Same type: the totals add up, so a stack of 3 dropped on a slot holding 4
                    // leaves 7, and the dragged view is destroyed.
                    if (atTargetIndexPosition == itemAt.item)
                    {
                        // we are the same
                        if (indexLocationClose < 14)
                        {
                            items[indexLocationClose].total += itemAt.total;
                        }
                        else
                        {
                            if (indexLocationClose < 26)
                            {
                                getClosestExtra().items[indexLocationClose - 14].total += itemAt.total;
                            }
                            else
                            {
                                craftingSlots[indexLocationClose - 26].total += itemAt.total;
                            }
                        }
                        checkJournalItems(itemAt);
                        Destroy(item.gameObject);
                    }
                    else
                        if (atTargetIndexPosition == InventoryItem.Item.Nothing)
                        {
                            // move to
                            if (indexLocationClose < 14)
                            {
                                // Empty target: the dragged entry moves there and its view is
                                // destroyed, and the redraw below gives it a fresh view.
                                // findClosestSlot has already skipped slots the item can't enter.
                                items[indexLocationClose] = itemAt;
                            }
                            else
                            {
                                if (indexLocationClose < 26)
                                {
                                    getClosestExtra().items[indexLocationClose - 14] = itemAt;
                                }
                                else
                                {
                                    craftingSlots[indexLocationClose - 26] = itemAt;
                                }
                            }
                            checkJournalItems(itemAt);
                            Destroy(item.gameObject);
                        }
                        else
                        {
                            Debug.Log("Slot Is Taken!");

                            // startIndex is -1 for items picked up from the world or split off.
                            // They jump back to where the drag started instead of swapping.
                            if (startIndex == -1)
                            {
                                if (item != null)
                                {
                                    // The view is still alive here, so it simply jumps back to its
                                    // start position.
                                    item.position = startPos;
                                }
                            }
                            else
                            {
                                // swap with the item in the target slot
                                InventoryItem targetItem;
                                if (indexLocationClose < 14)
                                {
                                    targetItem = items[indexLocationClose];
                                }
                                else if (indexLocationClose < 26)
                                {
                                    targetItem = getClosestExtra().items[indexLocationClose - 14];
                                }
                                else
                                {
                                    targetItem = craftingSlots[indexLocationClose - 26];
                                }

                                // A swap needs both items to fit where they are going, but
                                // canGoInSlot is only consulted for pack slots below 14; camp and
                                // crafting slots accept anything. If either check fails, a message
                                // is shown and the dragged entry returns to its start slot.
                                bool canSwap = true;
                                if (startIndex < 14 && !targetItem.canGoInSlot(startIndex))
                                {
                                    canSwap = false;
                                }
                                if (indexLocationClose < 14 && !itemAt.canGoInSlot(indexLocationClose))
                                {
                                    canSwap = false;
                                }
                                Debug.Log(canSwap);

                                if (canSwap)
                                {
                                    if (startIndex < 14)
                                    {
                                        // The target's entry goes to the origin slot and the
                                        // dragged entry to the target slot.
                                        items[startIndex] = targetItem;
                                    }
                                    else if (startIndex < 26)
                                    {
                                        getClosestExtra().items[startIndex - 14] = targetItem;
                                    }
                                    else
                                    {
                                        craftingSlots[startIndex - 26] = targetItem;
                                    }

                                    if (indexLocationClose < 14)
                                    {
                                        items[indexLocationClose] = itemAt;
                                    }
                                    else if (indexLocationClose < 26 && getClosestExtra() != null)
                                    {
                                        Debug.Log(indexLocationClose);
                                        getClosestExtra().items[indexLocationClose - 14] = itemAt;
                                    }
                                    else
                                    {
                                        craftingSlots[indexLocationClose - 26] = itemAt;
                                    }
                                }
                                else
                                {
                                    ThoughtController.instance.showMessage("I Can't Swap That Item Here", ThoughtController.DisplayLength.Short, null);
                                    if (startIndex < 14)
                                    {
                                        items[startIndex] = itemAt;
                                    }
                                    else if (startIndex < 26)
                                    {
                                        getClosestExtra().items[startIndex - 14] = itemAt;
                                    }
                                    else
                                    {
                                        craftingSlots[startIndex - 26] = itemAt;
                                    }
                                }
                                // The dragged view is destroyed in both outcomes; the redraw
                                // recreates views for both slots.
                                Destroy(item.gameObject);
                            }
                        }
                    // Slot data changed, so the views are rebuilt, which includes spawning a view
                    // for the item just placed.
                    redrawInventory();
                }
                else
                {
                    // Either no fitting slot lies within snapRadius or the inventory is closed, so
                    // the item goes into the world with its drop actions on.
                    Debug.Log("Dropped an item");
                    onItemDrop(item);
                }
            }
    }

    /// <summary>
    /// Nearest slot the item fits, with the crafting-output flag off.
    /// </summary>
    public int findClosestSlot(Vector2 pos, InventoryItem item)
    {
        return findClosestSlot(pos, false, item);
    }

    /// <summary>
    /// Returns the index of the nearest anchor within snapRadius, or -1. Slot 0 is the starting
    /// candidate and isn't item-checked. Pack slots up to getPackMax(), camp slots 14–25 when a
    /// camp is near, and crafting slots 26–28 when that panel is open are then compared, skipping
    /// any the item can't enter; a null item accepts all. With snapRadius 0.3, an anchor 0.25 away
    /// is returned and 0.4 away gives -1.
    /// </summary>
    public int findClosestSlot(Vector2 pos, bool craftingOutput, InventoryItem item)
    {
        int closestIndex = 0;
        float distance = Vector2.Distance(pos, inventorySlots[0].position);
        for (int i = 1; i < getPackMax(); i++)
        {
            if (Vector2.Distance(pos, inventorySlots[i].position) < distance)
            {
                if (item == null || item.canGoInSlot(i))
                {
                    distance = Vector2.Distance(pos, inventorySlots[i].position);
                    closestIndex = i;
                }
            }
        }
        if (getClosestExtra() != null)
        {
            for (int i = 14; i < 26; i++)
            {
                if (Vector2.Distance(pos, inventorySlots[i].position) < distance)
                {
                    if (item == null || item.canGoInSlot(i))
                    {
                        distance = Vector2.Distance(pos, inventorySlots[i].position);
                        closestIndex = i;
                    }
                }
            }
        }
        if (craftingMenuOpen)
        {
            for (int i = 26; i < 29; i++)
            {
                if (Vector2.Distance(pos, inventorySlots[i].position) < distance)
                {
                    if (item == null || item.canGoInSlot(i))
                    {
                        distance = Vector2.Distance(pos, inventorySlots[i].position);
                        closestIndex = i;
                    }
                }
            }
        }
        if (distance > snapRadius)
        {
            closestIndex = -1;
        }
        return closestIndex;
    }

    /// <summary>
    /// Walks the player beside the tree, faces it, plays the chop animation for the tree's cut time
    /// and then turns the tree into a stump. The stand point lies 1.5 player half-widths from the
    /// tree's x, on whichever side the player approaches from, at the tree's y.
    /// </summary>
    private IEnumerator chopDownTree()
    {
        currentlyPerformingRoutine = "chopDownTree";
        ActionItem action = currentlyPerformingAction;
        Transform tree = currentlyPerformingObject;

        playerController.canControl = false;

        if (open)
        {
            closeInventory();
        }

        Vector2 targetPosition = tree.position.x > transform.position.x ? new Vector2(tree.position.x - (player.GetComponent<Collider2D>().bounds.extents.x * 1.5f), tree.position.y) : new Vector2(tree.position.x + (player.GetComponent<Collider2D>().bounds.extents.x * 1.5f), tree.position.y);
        // The player moves by having its rigidbody velocity set toward the target at maxSpeed
        // every frame until it is within buffer.
        while (Vector2.Distance(transform.position, targetPosition) > buffer)
        {
            player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
            yield return null;
        }

        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        // Facing: the sprite is turned 180 degrees about y when the tree is to the left, and the
        // shadow rotation is set to match.
        if (transform.position.x > tree.transform.position.x)
        {
            playerController.playerRenderer.transform.eulerAngles = new Vector3(0, 180, 0);
            playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation, SunController.yRotation, 0), new Vector3(180, 0, 180));
        }
        else
        {
            playerController.playerRenderer.transform.eulerAngles = new Vector3(0, 0, 0);
            playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation, SunController.yRotation, 0), new Vector3(0, 0, 0));
        }

        playerController.canAnimate = false;
        // Chop frames advance every frameRate seconds and wrap around. Each time the loop reaches
        // woodChipsIndex, a wood chip effect spawns 0.1 units in front of the trunk and a chop
        // sound plays.
        float cutTreeTime = Time.time + tree.transform.GetComponent<TreeController>().getCutTime();
        int index = 0;
        while (Time.time < cutTreeTime)
        {
            playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.Chop, AnimationSequence.Direction.Sideways, index);
            if (index == playerController.woodChipsIndex)
            {
                Transform droppedItem = Instantiate(woodChopPrefab, new Vector3(tree.position.x > transform.position.x ? tree.position.x - 0.1f : tree.position.x + 0.1f, tree.transform.position.y + player.GetComponent<Collider2D>().bounds.extents.y / 2, 0), Quaternion.identity) as Transform;
                droppedItem.transform.eulerAngles = new Vector3(0, tree.position.x > transform.position.x ? 270 : 90, 0);
                SoundController.instance.makeChopSound(tree.transform.position);
            }
            index++;
            if (index >= playerController.getSequence(AnimationSequence.AnimationType.Chop).getSpriteSequence(AnimationSequence.Direction.Sideways).Length)
            {
                index = 0;
            }
            yield return new WaitForSeconds(playerController.frameRate);
        }

        // The stump change only happens once the full cut time has run; a stop before that leaves
        // the tree standing.
        tree.GetComponent<TreeController>().changeToStump();

        endPerformAction();
    }

    /// <summary>
    /// Walks to the bush, within buffer plus its half-width. For getPickCount rounds it walks to a
    /// random spot on the bush and plays the pick animation for getPickTime seconds. Afterwards the
    /// berries go to the pack or are dropped half a unit below the bush, and the bush is emptied.
    /// </summary>
    private IEnumerator pickBerries()
    {
        currentlyPerformingRoutine = "pickBerries";
        ActionItem action = currentlyPerformingAction;
        Transform berryBush = currentlyPerformingObject;

        playerController.canControl = false;

        if (open)
        {
            closeInventory();
        }

        Vector2 targetPosition = berryBush.position;
        while (Vector2.Distance(transform.position, targetPosition) > buffer + berryBush.GetComponent<Collider2D>().bounds.extents.x)
        {
            player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
            yield return null;
        }

        int pickedTimes = 0;
        // The value from getPickCount sets how many pick rounds run.
        float totalTimes = berryBush.transform.GetComponent<BerryController>().getPickCount();
        Debug.Log("Times: " + totalTimes);
        while (pickedTimes < totalTimes)
        {
            // Animation is handed back to the player while walking to each spot and taken away
            // again for the pick frames.
            playerController.canAnimate = true;
            // Random pick spot: an x offset from -extents.x up to +extents.x and a y offset from
            // -extents.y/2 up to +extents.y/2 around the bush centre. With extents (0.4, 0.2) that
            // gives x in [-0.4, 0.4) and y in [-0.1, 0.1).
            float randomOffsetX = Random.value * berryBush.GetComponent<Collider2D>().bounds.extents.x * 2;
            float randomOffsetY = Random.value * berryBush.GetComponent<Collider2D>().bounds.extents.y;
            targetPosition = berryBush.position + new Vector3(randomOffsetX - berryBush.GetComponent<Collider2D>().bounds.extents.x, randomOffsetY - berryBush.GetComponent<Collider2D>().bounds.extents.y / 2, 0);
            while (Vector2.Distance(transform.position, targetPosition) > buffer)
            {
                player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
                yield return null;
            }
            SoundController.instance.makeBerrySound(berryBush.transform.position);
            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            playerController.canAnimate = false;
            float pickBerryTime = Time.time + berryBush.transform.GetComponent<BerryController>().getPickTime();
            int index = 0;
            while (Time.time < pickBerryTime)
            {
                playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.PickBerries, AnimationSequence.Direction.Sideways, index);
                index++;
                if (index >= playerController.getSequence(AnimationSequence.AnimationType.PickBerries).getSpriteSequence(AnimationSequence.Direction.Sideways).Length)
                {
                    index = 0;
                }
                yield return new WaitForSeconds(playerController.berryPickFrameRate);
            }
            pickedTimes++;
        }

        InventoryItem berries = berryBush.transform.GetComponent<BerryController>().getBerry();
        if (!addItem(berries, true))
        {
            Transform droppedBerry = createDroppedItem(berries, berryBush.transform.position - new Vector3(0, 0.5f, 0));
            Debug.Log(droppedBerry);
        }

        // takeBerries runs even when the berries had to be dropped.
        berryBush.transform.GetComponent<BerryController>().takeBerries();

        endPerformAction();
    }

    /// <summary>
    /// Like pickBerries with a single pick. The player walks up and the pick animation plays once
    /// through at berryPickFrameRate. One Fireweed is then added (or dropped below the plant) and
    /// the plant is told it was picked.
    /// </summary>
    private IEnumerator pickFireweed()
    {
        currentlyPerformingRoutine = "pickFireweed";
        ActionItem action = currentlyPerformingAction;
        Transform fireweed = currentlyPerformingObject;

        playerController.canControl = false;

        if (open)
        {
            closeInventory();
        }

        Vector2 targetPosition = fireweed.position;
        while (Vector2.Distance(transform.position, targetPosition) > buffer + fireweed.GetComponent<Collider2D>().bounds.extents.x)
        {
            player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
            yield return null;
        }

        int pickedTimes = 0;
        float totalTimes = 1;

        while (pickedTimes < totalTimes)
        {
            playerController.canAnimate = true;
            SoundController.instance.makeBerrySound(fireweed.transform.position);
            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            playerController.canAnimate = false;
            int index = 0;
            while (index < playerController.getSequence(AnimationSequence.AnimationType.PickBerries).getSpriteSequence(AnimationSequence.Direction.Sideways).Length)
            {
                playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.PickBerries, AnimationSequence.Direction.Sideways, index);
                index++;
                yield return new WaitForSeconds(playerController.berryPickFrameRate);
            }
            pickedTimes++;
        }

        if (!addItem(new InventoryItem(InventoryItem.Item.Fireweed, 1), true))
        {
            createDroppedItem(new InventoryItem(InventoryItem.Item.Fireweed, 1), fireweed.transform.position - new Vector3(0, 0.5f, 0));
        }

        fireweed.transform.GetComponent<FireweedController>().pickFireWeed();

        endPerformAction();
    }

    /// <summary>
    /// Plays the eat sequence for eatTimeLength seconds, then applies the food's effect. When the
    /// action used the equipped item, one unit is taken from the equipped slot at the end.
    /// Drop-started eating already took its unit, and stopPerformingAction refunds that unit if
    /// eating is cut short.
    /// </summary>
    private IEnumerator eatObject(Sprite objectSprite)
    {
        PlayerNudger.instance.hasEatObject();
        currentlyPerformingRoutine = "eatObject";
        playerController.canControl = false;
        playerController.canOverrideAction = true;
        ActionItem action = currentlyPerformingAction;

        if (open)
        {
            closeInventory();
        }

        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        playerController.canAnimate = false;
        // One frame passes, after animation is taken from the player controller, before the eat
        // pose is set.
        yield return null;
        playerController.setPlayerSpriteStationary(AnimationSequence.AnimationType.Eat, AnimationSequence.Direction.Forward);
        eatObjectTransform.gameObject.SetActive(true);
        eatObjectTransform.GetComponent<SpriteRenderer>().sprite = objectSprite;

        // Particle colour per food: the meats, the fox and the energy bar use eatMeatColor,
        // berries use eatBerryColor and fireweed uses fireWeedColor.
        Color objectColor = new Color();
        switch (action.action)
        {
            case ActionItem.Action.EatRabbit:
                objectColor = eatMeatColor;
                break;
            case ActionItem.Action.EatFish:
                objectColor = eatMeatColor;
                break;
            case ActionItem.Action.EatDeerMeat:
                objectColor = eatMeatColor;
                break;
            case ActionItem.Action.EatBanesBerry:
            case ActionItem.Action.EatBerry:
                objectColor = eatBerryColor;
                break;
            case ActionItem.Action.EatFox:
            case ActionItem.Action.EatEnergyBar:
                objectColor = eatMeatColor;
                break;
            case ActionItem.Action.EatFireWeed:
                objectColor = fireWeedColor;
                break;
        }

        // Every child of the eat object must carry a ParticleSystem. Each is tinted with the food
        // colour and sorted one step above the eaten sprite.
        for (int i = 0; i < eatObjectTransform.childCount; i++)
        {
            eatObjectTransform.GetChild(i).GetComponent<ParticleSystem>().startColor = objectColor;
            eatObjectTransform.GetChild(i).GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerID = eatObjectTransform.GetComponent<Renderer>().sortingLayerID;
            eatObjectTransform.GetChild(i).GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = eatObjectTransform.GetComponent<Renderer>().sortingOrder + 1;
        }

        yield return new WaitForSeconds(eatTimeLength);

        if (currentlyPerformingUseItem)
        {
            items[equipedIndex].total--;
            if (items[equipedIndex].total == 0)
            {
                items[equipedIndex] = new InventoryItem();
            }
        }
        eatObjectTransform.gameObject.SetActive(false);

        Debug.Log(action.action);
        switch (action.action)
        {
            case ActionItem.Action.EatRabbit:
                DayController.instance.modifyHunger(rabbitHunger);
                break;
            case ActionItem.Action.EatFish:
                DayController.instance.modifyHunger(fishHunger);
                break;
            case ActionItem.Action.EatDeerMeat:
                DayController.instance.modifyHunger(deerHunger);
                break;
            case ActionItem.Action.EatBerry:
                DayController.instance.modifyHunger(berryHunger);
                break;
            case ActionItem.Action.EatBanesBerry:
                // Bane berries don't feed; they poison the player through posionPlayer.
                posionPlayer();
                break;
            case ActionItem.Action.EatFox:
                DayController.instance.modifyHunger(foxHunger);
                break;
            case ActionItem.Action.EatEnergyBar:
                DayController.instance.modifyHunger(energyHunger);
                // The energy bar changes both hunger and fatigue.
                DayController.instance.modifyFatigue(energyFatigue);
                break;
            case ActionItem.Action.EatFireWeed:
                DayController.instance.modifyHunger(fireWeedHunger);
                break;
        }

        endPerformAction();
    }

    /// <summary>
    /// Eating is in progress exactly while the eat object is active.
    /// </summary>
    public bool isEating()
    {
        return eatObjectTransform.gameObject.activeSelf;
    }

    /// <summary>
    /// Turns toward the target and plays the slingshot animation for the facing direction. On frame
    /// fireSlingShotAt it launches a pebble from the shot point for that direction and removes one
    /// pebble.
    /// </summary>
    private IEnumerator fireSlingshot()
    {
        Debug.Log("Firing Sling Shot!");
        currentlyPerformingRoutine = "fireSlingshot";
        ActionItem action = currentlyPerformingAction;
        Transform aimAt = currentlyPerformingObject;

        playerController.canControl = false;

        if (open)
        {
            closeInventory();
        }

        if (transform.position.x > aimAt.transform.position.x)
        {
            playerController.playerRenderer.transform.eulerAngles = new Vector3(0, 180, 0);
            playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation, SunController.yRotation, 0), new Vector3(180, 0, 180));
        }
        else
        {
            playerController.playerRenderer.transform.eulerAngles = new Vector3(0, 0, 0);
            playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation, SunController.yRotation, 0), new Vector3(0, 0, 0));
        }

        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        playerController.canAnimate = false;
        // lastDir picks both the animation row and the shot point; Left and Right share the side
        // shot point.
        playerController.lastDir = PlayerController.getDirection((v3To2(aimAt.transform.position) - v3To2(transform.position)).normalized);
        int fireSequenceIndex = 0;

        Transform firePoint = null;
        switch (playerController.lastDir)
        {
            case PlayerController.Direction.Forward:
                firePoint = playerController.forwardShotPoint;
                break;
            case PlayerController.Direction.Backwards:
                firePoint = playerController.backwardShotPoint;
                break;
            case PlayerController.Direction.Right:
            case PlayerController.Direction.Left:
                firePoint = playerController.sideShotPoint;
                break;
        }

        while (fireSequenceIndex < playerController.getSequence(AnimationSequence.AnimationType.SlingShot).getSpriteSequence(playerController.lastDir).Length)
        {
            playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.SlingShot, playerController.lastDir, fireSequenceIndex);
            if (fireSequenceIndex == playerController.fireSlingShotAt)
            {
                Transform pebble = Instantiate(pebblePrefab, firePoint.transform.position, Quaternion.identity) as Transform;
                pebble.GetComponent<ProjectileController>().aimAt = aimAt;
                // Ammo is searched across the whole items array, not only the pack range, and the
                // first stack found loses one unit.
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].item == InventoryItem.Item.Pebble)
                    {
                        items[i].total--;
                        if (items[i].total == 0)
                        {
                            items[i] = new InventoryItem();
                        }
                        break;
                    }
                }
            }
            fireSequenceIndex++;
            yield return new WaitForSeconds(playerController.frameRate);
        }

        endPerformAction();
    }

    /// <summary>
    /// Same shape as fireSlingshot but with the bow animation and an arrow, and onFireBow is raised
    /// on the release frame. The sprite only mirrors when the target is to the left and the
    /// direction is sideways.
    /// </summary>
    private IEnumerator fireBowArrow()
    {
        Debug.Log("Firing Bow Arrow!");
        currentlyPerformingRoutine = "fireBowArrow";
        ActionItem action = currentlyPerformingAction;
        Transform aimAt = currentlyPerformingObject;

        playerController.canControl = false;

        if (open)
        {
            closeInventory();
        }

        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        playerController.canAnimate = false;
        playerController.lastDir = PlayerController.getDirection((v3To2(aimAt.transform.position) - v3To2(transform.position)).normalized);
        if (transform.position.x <= aimAt.transform.position.x || playerController.lastDir == PlayerController.Direction.Forward || playerController.lastDir == PlayerController.Direction.Backwards)
        {
            playerController.playerRenderer.transform.eulerAngles = new Vector3(0, 0, 0);
            playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation, SunController.yRotation, 0), new Vector3(0, 0, 0));
        }
        else
        {
            playerController.playerRenderer.transform.eulerAngles = new Vector3(0, 180, 0);
            playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation, SunController.yRotation, 0), new Vector3(180, 0, 180));
        }

        int fireSequenceIndex = 0;
        Transform firePoint = null;
        switch (playerController.lastDir)
        {
            case PlayerController.Direction.Forward:
                firePoint = playerController.forwardShotPoint;
                break;
            case PlayerController.Direction.Backwards:
                firePoint = playerController.backwardShotPoint;
                break;
            case PlayerController.Direction.Right:
            case PlayerController.Direction.Left:
                firePoint = playerController.sideShotPoint;
                break;
        }
        while (fireSequenceIndex < playerController.getSequence(AnimationSequence.AnimationType.Bow).getSpriteSequence(playerController.lastDir).Length)
        {
            playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.Bow, playerController.lastDir, fireSequenceIndex);
            if (fireSequenceIndex == playerController.fireSlingShotAt)
            {
                Transform arrow = Instantiate(arrowPrefab, firePoint.transform.position, Quaternion.identity) as Transform;
                arrow.GetComponent<ProjectileController>().aimAt = aimAt;
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].item == InventoryItem.Item.Arrow)
                    {
                        items[i].total--;
                        if (items[i].total == 0)
                        {
                            items[i] = new InventoryItem();
                        }
                        break;
                    }
                }
                if (onFireBow != null)
                {
                    onFireBow();
                }
            }
            fireSequenceIndex++;
            yield return new WaitForSeconds(playerController.frameRate);
        }

        endPerformAction();
    }

    /// <summary>
    /// Casts the rod, then runs the fishing loop until the bobber is back at the rod tip.
    /// canOverrideAction is cleared and stopPerformingAction(false) leaves this routine running, so
    /// only an overriding stop ends it early. One EarthWorm is taken from the first stack in items
    /// after the cast animation.
    /// </summary>
    private IEnumerator castFishingRod()
    {
        Debug.Log("Cast Fishing Rod!");
        currentlyPerformingRoutine = "castFishingRod";
        ActionItem action = currentlyPerformingAction;
        Transform aimAt = currentlyPerformingObject;

        playerController.canControl = false;

        if (open)
        {
            closeInventory();
        }

        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        playerController.canAnimate = false;
        playerController.canOverrideAction = false;

        int castSequenceIndex = 0;
        playerController.lastDir = PlayerController.getDirection((v3To2(aimAt.transform.position) - v3To2(transform.position)).normalized);
        if (transform.position.x <= aimAt.transform.position.x || playerController.lastDir == PlayerController.Direction.Forward || playerController.lastDir == PlayerController.Direction.Backwards)
        {
            playerController.playerRenderer.transform.eulerAngles = new Vector3(0, 0, 0);
            playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation, SunController.yRotation, 0), new Vector3(0, 0, 0));
        }
        else
        {
            playerController.playerRenderer.transform.eulerAngles = new Vector3(0, 180, 0);
            playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation, SunController.yRotation, 0), new Vector3(180, 0, 180));
        }

        aiming = false;
        Debug.Log("Casting");
        // The cast animation plays through once for the facing direction before the bobber
        // appears.
        while (castSequenceIndex < playerController.getSequence(AnimationSequence.AnimationType.CastRod).getSpriteSequence(playerController.lastDir).Length)
        {
            playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.CastRod, playerController.lastDir, castSequenceIndex);
            castSequenceIndex++;
            yield return new WaitForSeconds(playerController.frameRate);
        }

        // The bobber starts at the rod's cast point for zero stress and is handed the player
        // controller.
        BobberController bobber = (Instantiate(bobberPrefab, playerController.getCastPoint(0), Quaternion.identity) as Transform).GetComponent<BobberController>();
        bobber.playerController = playerController;

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].item == InventoryItem.Item.EarthWorm)
            {
                items[i].total--;
                if (items[i].total == 0)
                {
                    items[i] = new InventoryItem();
                }
                break;
            }
        }

        ThoughtController.instance.showMessage("Touch Down To Reel In or Hook Fish", ThoughtController.DisplayLength.Long, null);

        float sag = 0f;
        // The cast arc is a three-point curve from the bobber to the target through their midpoint
        // raised by lobAmount, smoothed with lobSmoothness.
        Vector3 middle = (bobber.transform.position + aimAt.transform.position) / 2;
        middle.y += lobAmount;

        Vector3[] lobArray = new Vector3[3]{ bobber.transform.position, middle, aimAt.transform.position};
        Vector3[] smoothedLobArray = CreateDottedLine.MakeSmoothCurve(lobArray, lobSmoothness); 

        int onLobPoint = 0;
        while (onLobPoint < smoothedLobArray.Length)
        {
            // Each frame the bobber moves castSpeed × deltaTime toward the current arc point, and
            // moves on to the next point once within lobClose, while the line is redrawn with the
            // current sag.
            bobber.translateBobber((smoothedLobArray[onLobPoint] - bobber.transform.position).normalized, castSpeed * Time.deltaTime);
            drawFishLine(playerController.getCastPoint(0), bobber.lineConnectPoint.transform.position, sag);

            if (Vector3.Distance(smoothedLobArray[onLobPoint], bobber.transform.position) < lobClose)
            {
                onLobPoint++;
            }
            yield return null;
        }
        // Ripples appear where the cast lands.
        bobber.landRipples();

        bool onLand = false;
        // Runs until the bobber is within 0.05 of the rod's cast point. The cast point depends on
        // the current stress, so the end point moves as the tension changes.
        while (Vector3.Distance(bobber.transform.position, playerController.getCastPoint(bobber.stressOnBobber)) > 0.05f)
        {
            // With a fish on: before the hook is set, holding the button sets it. After that,
            // holding reels in (an inner loop keeps reeling while reelingIn reports true) and
            // letting go lets slack out. Stress at or above getMaxStressLevel loses the fish.
            if (bobber.hasFishOn())
            {
                if (bobber.hookSet)
                {
                    if (InputController.instance.displayInput.main.held || InputController.instance.enter.held)
                    {
                        if (bobber.reelingIn(playerController.getCastPoint(bobber.stressOnBobber)))
                        {
                            // wait a bit after the action
                            yield return null;
                            drawFishLine(playerController.getCastPoint(bobber.stressOnBobber), bobber.lineConnectPoint.transform.position, 0);
                            while (Vector3.Distance(bobber.transform.position, playerController.getCastPoint(bobber.stressOnBobber)) > 0.05f && bobber.reelingIn(playerController.getCastPoint(bobber.stressOnBobber)))
                            {
                                drawFishLine(playerController.getCastPoint(bobber.stressOnBobber), bobber.lineConnectPoint.transform.position, 0);
                                yield return null;
                            }
                        }
                    }
                    else
                    {
                        bobber.letSlackOut();
                    }

                    if (bobber.stressOnBobber >= playerController.getMaxStressLevel())
                    {
                        bobber.loseFish();
                        ThoughtController.instance.showMessage("Watch The Tension So You Don't Lose The Fish", ThoughtController.DisplayLength.Short, null);
                    }
                }
                else
                {
                    if (InputController.instance.displayInput.main.held || InputController.instance.enter.held)
                    {
                        bobber.setHook();
                    }
                }
                drawFishLine(playerController.getCastPoint(bobber.stressOnBobber), bobber.lineConnectPoint.transform.position, 0);
            }
            else
            {
                // No fish: holding reels the bobber home and shrinks sag by sagVelocity per second
                // down to 0. Not holding lets sag grow toward sagMax; with sagVelocity 2, sag goes
                // from 0 to a sagMax of 1 in half a second.
                if (InputController.instance.displayInput.main.held || InputController.instance.enter.held || onLand)
                {
                    sag -= sagVelocity * Time.deltaTime;
                    if (sag < 0)
                        sag = 0;
                    bobber.translateBobber((playerController.getCastPoint(0) - bobber.transform.position).normalized, reelSpeed * Time.deltaTime, onLand);
                    if (!onLand)
                    {
                        Collider2D[] stuffAroundBobber = Physics2D.OverlapCircleAll(bobber.transform.position, 0.1f);
                        bool foundLake = false;
                        for (int i = 0; i < stuffAroundBobber.Length; i++)
                        {
                            if (stuffAroundBobber[i].transform.tag == "Lake")
                            {
                                foundLake = true;
                            }
                        }
                        // onLand latches: once no Lake collider is found within 0.1 of the bobber
                        // it stays true, and the bobber keeps coming in whatever the input.
                        onLand = !foundLake;
                    }
                }
                else
                {
                    sag += sagVelocity * Time.deltaTime;
                    if (sag > sagMax)
                        sag = sagMax;
                }
                drawFishLine(playerController.getCastPoint(0), bobber.lineConnectPoint.transform.position, sag);
            }
            yield return null;
        }

        // A catch shows the trophy for 3 seconds, then adds one RawFish or drops it half a unit
        // below the player. Without a catch, bait still on the hook gives the worm back.
        if (bobber.didCatchFish())
        {
            Debug.Log("See Trophy");
            bobber.seeTrophy();
            yield return new WaitForSeconds(3f);
            bobber.catchFish();

            if (!addItem(new InventoryItem(InventoryItem.Item.RawFish, 1), true))
            {
                createDroppedItem(new InventoryItem(InventoryItem.Item.RawFish, 1), transform.position - new Vector3(0, 0.5f, 0));
            }
        }
        else
        {
            if (bobber.hasBait)
            {
                if (!addItem(new InventoryItem(InventoryItem.Item.EarthWorm, 1), true))
                {
                    createDroppedItem(new InventoryItem(InventoryItem.Item.EarthWorm, 1), transform.position, true, false);
                }
            }
        }

        // Line and objects are cleaned up whatever the outcome, including the aim marker that was
        // the action's object.
        playerController.fishingLineRenderer.enabled = false;

        Debug.Log("Done Fishing");

        Destroy(aimAt.gameObject);
        Destroy(bobber.gameObject);
        // Waits until the reel button is let go, then one more frame, before finishing.
        while (InputController.instance.displayInput.main.held || InputController.instance.enter.held)
        {
            yield return null;
        }
        yield return null;
        endPerformAction();
    }

    /// <summary>
    /// Walks to the fire pit and turns taps into heat until the pit lights or runs out of wood.
    /// Heat decays by fireBowHeatDecrease per second, never below 0. Each tap adds
    /// fireBowHeatIncrease, charges fireBowFatigue and flips the animation between frames 0 and 1.
    /// With an increase of 0.25 and slow decay, four quick taps give 1.0, which isn't enough, and
    /// the fifth passes 1 and calls startFire.
    /// </summary>
    private IEnumerator useFireBow()
    {
        Debug.Log("Use Fire Bow!");
        currentlyPerformingRoutine = "useFireBow";
        ActionItem action = currentlyPerformingAction;
        Transform firePit = currentlyPerformingObject;

        playerController.canControl = false;

        if (open)
        {
            closeInventory();
        }
        Vector2 targetPosition = firePit.position;
        float getClose = buffer + firePit.GetComponent<Collider2D>().bounds.extents.x;

        while (Vector2.Distance(transform.position, targetPosition) > getClose)
        {
            player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
            yield return null;
        }
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        playerController.canAnimate = false;
        playerController.canOverrideAction = true;

        ThoughtController.instance.showMessage("Tap To Use Fire Bow", ThoughtController.DisplayLength.Long, null);

        int fireBowFrame = 0;

        // Smoke is switched on with zero emission and rises with the heat.
        smoke.gameObject.SetActive(true);
        smoke.emissionRate = 0f;
        float heatValue = 0f;

        // hasWood and onFire are read again on every pass, so a fire lit by startFire ends the
        // loop on the next frame.
        while (firePit.GetComponent<FireController>().hasWood() && !firePit.GetComponent<FireController>().onFire)
        {
            heatValue -= fireBowHeatDecrease * Time.deltaTime;
            if (heatValue < 0)
                heatValue = 0;
            if (InputController.instance.displayInput.main.onUp || InputController.instance.enter.onUp)
            {
                fireBowFrame++;
                if (fireBowFrame >= 2)
                {
                    fireBowFrame = 0;
                }
                heatValue += fireBowHeatIncrease;
                DayController.instance.modifyFatigue(fireBowFatigue);
            }

            playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.UseFireBow, PlayerController.Direction.Right, fireBowFrame);
            // Mathf.Lerp clamps its factor to 0..1, so heat above 1 still gives the maximum rate.
            smoke.emissionRate = Mathf.Lerp(0, smokeEmissionRateMax, heatValue);
            if (heatValue > 1f)
            {
                firePit.GetComponent<FireController>().startFire();
            }

            yield return null;
        }
        smoke.gameObject.SetActive(false);

        endPerformAction();
    }

    /// <summary>
    /// Walks to the ice hole. On each tap it plays the full chop sequence at 1.5 times the normal
    /// frame rate, chipping the hole and charging chopHoleFatigue on frame iceHoleIndex, until the
    /// hole reports open.
    /// </summary>
    private IEnumerator chopHoleInIce()
    {
        Debug.Log("Chop Hole In Ice!");
        currentlyPerformingRoutine = "chopHoleInIce";
        ActionItem action = currentlyPerformingAction;
        Transform iceHole = currentlyPerformingObject;

        playerController.canControl = false;

        if (open)
        {
            closeInventory();
        }
        Vector2 targetPosition = iceHole.position;
        float getClose = buffer + iceHole.GetComponent<Collider2D>().bounds.extents.x;

        while (Vector2.Distance(transform.position, targetPosition) > getClose)
        {
            player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
            yield return null;
        }
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        playerController.canAnimate = false;
        playerController.canOverrideAction = true;

        ThoughtController.instance.showMessage("Tap To Chop Hole", ThoughtController.DisplayLength.Long, null);

        int chopIceFrame = 0;
        // The first chop frame is shown while waiting for the first tap.
        playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.IceChop, PlayerController.Direction.Right, chopIceFrame);
        while (!iceHole.GetComponent<IceHoleController>().isOpen())
        {
            if (InputController.instance.displayInput.main.onUp || InputController.instance.enter.onUp)
            {
                while (chopIceFrame < playerController.getSequence(AnimationSequence.AnimationType.IceChop).getSpriteSequence(AnimationSequence.Direction.Sideways).Length)
                {
                    playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.IceChop, AnimationSequence.Direction.Sideways, chopIceFrame);
                    if (chopIceFrame == playerController.iceHoleIndex)
                    {
                        iceHole.GetComponent<IceHoleController>().chipAt();
                        DayController.instance.modifyFatigue(chopHoleFatigue);
                    }
                    chopIceFrame++;
                    yield return new WaitForSeconds(playerController.frameRate / 1.5f);
                }
            }
            // The frame counter resets on every pass, so the next tap replays the whole sequence.
            chopIceFrame = 0;
            yield return null;
        }


        endPerformAction();
    }

    /// <summary>
    /// Ice fishing loop. Each round waits a random delay from the waitForBite range, then opens a
    /// random bite window from biteTimeLength in which the player must press; missing it starts a
    /// new round. A hooked fish is fought frame by frame until it is landed at distance 0, stress
    /// reaches maxStressOnPole, or it stays at the far limit too long. Only a landing ends the
    /// routine.
    /// </summary>
    private IEnumerator iceFish()
    {
        Debug.Log("Chop Hole In Ice!");
        currentlyPerformingRoutine = "iceFish";
        ActionItem action = currentlyPerformingAction;
        Transform iceHole = currentlyPerformingObject;

        playerController.canControl = false;

        if (open)
        {
            closeInventory();
        }
        Vector2 targetPosition = iceHole.position;
        // Stands further back than the other routines: buffer plus the hole's half-width plus 0.5.
        float getClose = buffer + iceHole.GetComponent<Collider2D>().bounds.extents.x + 0.5f;

        while (Vector2.Distance(transform.position, targetPosition) > getClose)
        {
            player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
            yield return null;
        }
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        playerController.canAnimate = false;
        playerController.canOverrideAction = true;

        playerController.lastDir = PlayerController.getDirection((v3To2(iceHole.transform.position) - v3To2(transform.position)).normalized);

        ThoughtController.instance.showMessage("Touch Down To Reel In or Hook Fish", ThoughtController.DisplayLength.Long, null);

        // fishing is cleared only by a landed fish.
        bool fishing = true;
        while (fishing)
        {
            // Each round resets stress to 0 for the resting line.
            float stressOnPole = 0;
            iceFishingDisplay.SetActive(false);
            drawStraightFishLine(playerController.getCastPoint(stressOnPole), iceHole.position);
            yield return new WaitForSeconds(Random.Range(waitForBite.x, waitForBite.y));
            float biteAt = Time.time;
            float biteLength = Random.Range(biteTimeLength.x, biteTimeLength.y);
            // During the bite window the line is drawn from the cast point for stress 500 instead
            // of the resting point.
            drawStraightFishLine(playerController.getCastPoint(500), iceHole.position);
            // The wait ends early once the main button is held; the enter input doesn't count
            // here.
            while (Time.time - biteAt < biteLength && !InputController.instance.displayInput.main.held)
            {
                yield return null;
            }

            // The window ran out without a press, so a frame passes and a new round begins.
            if (!(Time.time - biteAt < biteLength))
            {
                yield return null;
                continue;
            }

            // Fight setup: stress starts at its floor of 250, the pull is drawn from
            // iceFishWeight, and distance starts at a random value from iceFishDistanceStart with
            // a cap 5 beyond it. With a start of 3 the cap is 8. Letting out 1 per second and
            // reeling 3 per second, holding throughout lands the fish in 1.5 seconds.
            stressOnPole = 250;
            float fishTension = Random.Range(iceFishWeight.x, iceFishWeight.y);
            bool fishOn = true;
            float fishMaxDistance = Random.Range(iceFishDistanceStart.x, iceFishDistanceStart.y) + 5f;
            float fishDistance = fishMaxDistance - 5;
            float startMaxDistanceTime = Time.time;
            bool isMaxedDistance = false;
            while (fishOn)
            {
                // Far-limit timer: startMaxDistanceTime is refreshed on the first frame that
                // begins with the distance at the cap, and isMaxedDistance drops once the distance
                // falls below it. The timeout further down compares the current time with that
                // stamp.
                if (!isMaxedDistance)
                {
                    if (fishDistance == fishMaxDistance)
                    {
                        startMaxDistanceTime = Time.time;
                        isMaxedDistance = true;
                    }
                }
                else
                {
                    isMaxedDistance = fishDistance == fishMaxDistance;
                }
                // Stress eases by pull × iceFishSlack per second and the fish moves away by
                // iceFishDistanceOut per second. Holding adds pull × iceFishReelIn stress and
                // brings the fish in by iceFishDistanceIn.
                stressOnPole -= fishTension * iceFishSlack * Time.deltaTime;
                fishDistance += iceFishDistanceOut * Time.deltaTime;
                if (InputController.instance.displayInput.main.held || InputController.instance.enter.held)
                {
                    stressOnPole += fishTension * iceFishReelIn * Time.deltaTime;
                    fishDistance -= iceFishDistanceIn * Time.deltaTime;
                }
                // Reaching maxStressOnPole loses the fish; stress is then floored at 250.
                if (stressOnPole >= playerController.maxStressOnPole)
                {
                    fishOn = false;
                }
                if (stressOnPole < 250)
                {
                    stressOnPole = 250;
                }
                if (fishDistance >= fishMaxDistance)
                {
                    fishDistance = fishMaxDistance;
                    if (Time.time - startMaxDistanceTime > maxTimeFishOnLine)
                    {
                        fishOn = false;
                    }
                }
                Debug.Log("Stress: " + stressOnPole + ", Distance: " + fishDistance);
                iceFishingDisplay.SetActive(true);

                // The shown distance is rounded to whole metres and never drops below 0, so -0.6
                // rounds to -1 and shows 0.
                int distanceRound = Mathf.RoundToInt(fishDistance);
                if (distanceRound < 0)
                {
                    distanceRound = 0;
                }
                tvIceFishingDistance.text = distanceRound + "M";
                if (fishOn)
                {
                    // While the fish is on, the line follows the current stress.
                    drawStraightFishLine(playerController.getCastPoint(stressOnPole), iceHole.position);
                    if (fishDistance <= 0f)
                    {
                        Debug.Log("Caught Fish!");
                        fishOn = false;
                        fishing = false;
                        iceHole.GetComponent<IceHoleController>().givePlayerFish();
                    }
                }
                yield return null;
            }
            yield return null;
        }
        // Cleanup after a catch; an early stop turns off the same line and display in
        // stopPerformingAction.
        playerController.fishingLineRenderer.enabled = false;
        iceFishingDisplay.SetActive(false);
        endPerformAction();
    }

    /// <summary>
    /// Draws the fishing line as a smoothed three-point curve at z -2, with the middle lowered by
    /// sagAmount × sag. From (0,0) to (4,0) with sag 1 and sagAmount 0.5, the middle point is
    /// (2,-0.5).
    /// </summary>
    public void drawFishLine(Vector3 from, Vector3 to, float sag)
    {
        playerController.fishingLineRenderer.enabled = true;
        from.z = -2;
        to.z = -2;
        Vector3 middle = (from + to) / 2;
        middle.y -= sagAmount * sag;
        Vector3[] curveArray = new Vector3[3] { from, middle, to };
        Vector3[] smoothCurve = CreateDottedLine.MakeSmoothCurve(curveArray, sagSmoothness);
        playerController.fishingLineRenderer.SetVertexCount(smoothCurve.Length);
        for (int i = 0; i < smoothCurve.Length; i++)
        {
            playerController.fishingLineRenderer.SetPosition(i, smoothCurve[i]);
        }
    }

    /// <summary>
    /// Draws the line as one straight segment at z -2; ice fishing uses it.
    /// </summary>
    public void drawStraightFishLine(Vector3 from, Vector3 to)
    {
        playerController.fishingLineRenderer.enabled = true;
        from.z = -2;
        to.z = -2;
        Vector3[] curveArray = new Vector3[2] { from, to };
        playerController.fishingLineRenderer.SetVertexCount(curveArray.Length);
        for (int i = 0; i < curveArray.Length; i++)
        {
            playerController.fishingLineRenderer.SetPosition(i, curveArray[i]);
        }
    }

    public void stopEating()
    {
        eatObjectTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Drops z so that distances and directions in this class are measured in the 2D plane.
    /// </summary>
    public static Vector2 v3To2(Vector3 v3)
    {
        return new Vector2(v3.x, v3.y);
    }

    /// <summary>
    /// Turns a view into a world item and tries to use it, returning true when the item was
    /// consumed, destroyed or stored. The sprite and label move to the GroundObjects layer, ordered
    /// by this object's y (y 2.34 gives -23, label -24), and the shadow is shown. Without an
    /// InputController the method stops there and returns false. With doItemDropAction set, the
    /// item type decides what happens, with storage as the fallback.
    /// </summary>
    public bool onItemDrop(Transform item, bool doItemDropAction = true)
    {
        Debug.Log("Item Dropped!");
        item.transform.GetComponent<InventoryItemIndex>().spriteTransform.GetComponent<Renderer>().sortingLayerName = "GroundObjects";
        item.transform.GetComponent<InventoryItemIndex>().spriteTransform.GetComponent<Renderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * -10);
        item.transform.GetComponent<InventoryItemIndex>().amountTransform.GetComponent<Renderer>().sortingLayerName = "GroundObjects";
        item.transform.GetComponent<InventoryItemIndex>().amountTransform.GetComponent<Renderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * -10) - 1;
        item.transform.GetComponent<InventoryItemIndex>().shadow.gameObject.SetActive(true);

        if (InputController.instance == null)
        {
            return false;
        }

        // Lake drops only apply when a LakeController exists and it is summer; the item is
        // destroyed rather than stored anywhere.
        if (LakeController.instance != null)
        {
            if (LakeController.instance.coll.OverlapPoint(item.transform.position) && DayController.instance.season == SeasonObject.Season.Summer)
            {
                Debug.Log("You Droped it in the lake...");
                LakeController.instance.makeRipple(item.transform.position);
                Destroy(item.gameObject);
                return true;
            }
        }

        if (doItemDropAction)
        {
            // Targets are found with a zero-length ray at the pointer, not at the item's position.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);

            switch (item.transform.GetComponent<InventoryItemIndex>().item.item)
            {
                // Placeables: a trap, worm, snare or big rock spawns its world object under
                // ObjectSpawner at the item's position, and one unit leaves the dropped stack.
                case InventoryItem.Item.Trap:
                    Transform trap = Instantiate(trapPrefab, item.transform.position, Quaternion.identity) as Transform;
                    trap.parent = GameObject.Find("ObjectSpawner").transform;
                    removeItemsFromDropped(item, 1);
                    return true;
                case InventoryItem.Item.EarthWorm:
                    Transform worm = Instantiate(wormPrefab, item.transform.position, Quaternion.identity) as Transform;
                    worm.parent = GameObject.Find("ObjectSpawner").transform;
                    removeItemsFromDropped(item, 1);
                    return true;
                case InventoryItem.Item.Snare:
                    Transform snare = Instantiate(snarePrefab, item.transform.position, Quaternion.identity) as Transform;
                    snare.parent = GameObject.Find("ObjectSpawner").transform;
                    removeItemsFromDropped(item, 1);
                    return true;
                case InventoryItem.Item.BigRock:
                    Transform rock = Instantiate(bigRockPrefab, item.transform.position, Quaternion.identity) as Transform;
                    rock.GetComponent<Renderer>().sortingLayerName = "Objects";
                    rock.GetComponent<Renderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * -10);
                    rock.parent = GameObject.Find("ObjectSpawner").transform;
                    removeItemsFromDropped(item, 1);
                    return true;
                case InventoryItem.Item.Berry:
                    // A drop that starts an action calls performAction with useItem false and
                    // takes one unit from the dropped stack. A break inside these loops only
                    // leaves the loop, so the drop then reaches the storage check below.
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.tag == "UnsetTrap")
                        {
                            performAction(new ActionItem(ActionItem.Action.SetTrap), hits[i].transform, false);
                            removeItemsFromDropped(item, 1);
                            return true;
                        }
                        else
                            if (hits[i].collider.transform.tag == "Player")
                            {
                                // Eating needs canEat to accept the food's hunger value; a refusal
                                // ends the search for this drop.
                                if (DayController.instance.canEat(berryHunger))
                                {
                                    performAction(new ActionItem(ActionItem.Action.EatBerry), hits[i].transform, false);
                                    removeItemsFromDropped(item, 1);
                                    return true;
                                }
                                break;
                            }
                    }
                    break;
                case InventoryItem.Item.BanesBerry:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.tag == "UnsetTrap")
                        {
                            performAction(new ActionItem(ActionItem.Action.SetTrapBanes), hits[i].transform, false);
                            removeItemsFromDropped(item, 1);
                            return true;
                        }
                        else
                            if (hits[i].collider.transform.tag == "Player")
                            {
                                // Bane berries dropped on the player are eaten without a canEat
                                // check.
                                performAction(new ActionItem(ActionItem.Action.EatBanesBerry), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                    }
                    break;
                case InventoryItem.Item.RawRabbit:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.tag == "Fire")
                        {
                            // Raw meat only cooks on a burning fire; an unlit fire ends the search
                            // for this drop.
                            if (hits[i].transform.GetComponent<FireController>().onFire)
                            {
                                performAction(new ActionItem(ActionItem.Action.CookRabbit), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                        else
                            if (hits[i].transform.tag == "UnsetTrap")
                            {
                                performAction(new ActionItem(ActionItem.Action.SetTrapFox), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                    }
                    break;
                case InventoryItem.Item.RawFish:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.tag == "Fire")
                        {
                            if (hits[i].transform.GetComponent<FireController>().onFire)
                            {
                                performAction(new ActionItem(ActionItem.Action.CookRawfish), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                        else
                            if (hits[i].transform.tag == "UnsetTrap")
                            {
                                performAction(new ActionItem(ActionItem.Action.SetTrapFox), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                    }
                    break;
                // Raw deer meat can only be cooked; traps don't take it here.
                case InventoryItem.Item.RawDeerMeet:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.tag == "Fire")
                        {
                            if (hits[i].transform.GetComponent<FireController>().onFire)
                            {
                                performAction(new ActionItem(ActionItem.Action.CookRawDeerMeat), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                    }
                    break;
                case InventoryItem.Item.RawFox:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.tag == "Fire")
                        {
                            if (hits[i].transform.GetComponent<FireController>().onFire)
                            {
                                performAction(new ActionItem(ActionItem.Action.CookFox), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                        else
                            if (hits[i].transform.tag == "UnsetTrap")
                            {
                                performAction(new ActionItem(ActionItem.Action.SetTrapFox), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                    }
                    break;
                case InventoryItem.Item.CookedRabbit:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].collider.transform.tag == "Player")
                        {
                            if (DayController.instance.canEat(rabbitHunger))
                            {
                                performAction(new ActionItem(ActionItem.Action.EatRabbit), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                    }
                    break;
                case InventoryItem.Item.CookedFish:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].collider.transform.tag == "Player")
                        {
                            if (DayController.instance.canEat(fishHunger))
                            {
                                performAction(new ActionItem(ActionItem.Action.EatFish), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                    }
                    break;
                case InventoryItem.Item.CookedDeerMeet:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].collider.transform.tag == "Player")
                        {
                            if (DayController.instance.canEat(deerHunger))
                            {
                                performAction(new ActionItem(ActionItem.Action.EatDeerMeat), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                    }
                    break;
                case InventoryItem.Item.Fireweed:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].collider.transform.tag == "Player")
                        {
                            if (DayController.instance.canEat(fireWeedHunger))
                            {
                                performAction(new ActionItem(ActionItem.Action.EatFireWeed), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                    }
                    break;
                case InventoryItem.Item.CookedFox:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].collider.transform.tag == "Player")
                        {
                            if (DayController.instance.canEat(foxHunger))
                            {
                                performAction(new ActionItem(ActionItem.Action.EatFox), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                    }
                    break;
                case InventoryItem.Item.EnergyBar:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].collider.transform.tag == "Player")
                        {
                            if (DayController.instance.canEat(energyHunger))
                            {
                                performAction(new ActionItem(ActionItem.Action.EatEnergyBar), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                    }
                    break;
                case InventoryItem.Item.Log:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.tag == "Fire")
                        {
                            // A fire takes a log or a stick only if hasRoomForLogs accepts that
                            // fuel amount.
                            if (hits[i].transform.GetComponent<FireController>().hasRoomForLogs(logFireAmount))
                            {
                                performAction(new ActionItem(ActionItem.Action.PlaceLog), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                    }
                    break;
                case InventoryItem.Item.Stick:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.tag == "Fire")
                        {
                            if (hits[i].transform.GetComponent<FireController>().hasRoomForLogs(stickFireAmount))
                            {
                                performAction(new ActionItem(ActionItem.Action.PlaceStick), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                    }
                    break;
                case InventoryItem.Item.Match:
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.tag == "Fire")
                        {
                            // The test itself calls startFire, so the fire is already lit here
                            // when it succeeds, before the LightFire action runs.
                            if (hits[i].transform.GetComponent<FireController>().startFire())
                            {
                                performAction(new ActionItem(ActionItem.Action.LightFire), hits[i].transform, false);
                                removeItemsFromDropped(item, 1);
                                return true;
                            }
                            break;
                        }
                    }
                    break;
            }
            // Storage fallback: the whole stack goes into the first ExtraInventoryController under
            // the pointer whose addItem accepts it.
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.GetComponent<ExtraInventoryController>() != null)
                {
                    if (hits[i].transform.GetComponent<ExtraInventoryController>().addItem(item.transform.GetComponent<InventoryItemIndex>().item))
                    {
                        removeItemsFromDropped(item);
                        return true;
                    }
                }
            }
        }
        // False leaves the item lying in the world.
        return false;
    }

    /// <summary>
    /// Removes a dropped stack in full.
    /// </summary>
    public void removeItemsFromDropped(Transform item)
    {
        removeItemsFromDropped(item, item.GetComponent<InventoryItemIndex>().item.total);
    }
    /// <summary>
    /// Takes amount units from a dropped stack and destroys the view when that would leave zero or
    /// fewer: a stack of 1 is destroyed and a stack of 3 becomes 2.
    /// </summary>
    public void removeItemsFromDropped(Transform item, int amount)
    {
        if (item.GetComponent<InventoryItemIndex>().item.total <= amount)
        {
            Destroy(item.gameObject);
        }
        else
        {
            item.GetComponent<InventoryItemIndex>().item.total -= amount;
        }
    }

    /// <summary>
    /// Walks to the target, within buffer plus its collider half-width when it has a collider,
    /// waits a frame, stops and then applies the action. For actions using the equipped item, the
    /// equipped slot must still hold the expected type, and one unit is removed, clearing the slot
    /// at zero. Drop-started actions skip that check because their unit was already taken.
    /// </summary>
    private IEnumerator walkAndPerformAction()
    {
        currentlyPerformingRoutine = "walkAndPerformAction";
        bool useItem = currentlyPerformingUseItem;
        ActionItem action = currentlyPerformingAction;
        Transform objectTransform = currentlyPerformingObject;

        playerController.canControl = false;

        if (open)
        {
            closeInventory();
        }
        Vector2 targetPosition = objectTransform.position;
        // controls the amount you have to enter to interact
        float getClose = buffer;
        if (objectTransform.GetComponent<Collider2D>() != null)
        {
            getClose += objectTransform.GetComponent<Collider2D>().bounds.extents.x;
        }

        while (Vector2.Distance(transform.position, targetPosition) > getClose)
        {
            player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
            yield return null;
        }
        // One frame passes on arrival before the velocity is zeroed and the action applied.
        yield return null;
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        switch (action.action)
        {
            case ActionItem.Action.Nothing:
                break;
            case ActionItem.Action.PickUpItem:
                // Picking up destroys the world item only when addItem accepted it; otherwise it
                // stays where it lies.
                if (addItem(objectTransform.transform.GetComponent<InventoryItemIndex>().item, true))
                {
                    Destroy(objectTransform.gameObject);
                }

                break;
            case ActionItem.Action.SetTrap:
                // The equipped type is checked again on arrival. If it no longer matches, nothing
                // is applied, but endPerformAction still charges the fatigue.
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.Berry)
                {
                    if (useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                    // Bane berries set the same bunny trap as normal berries.
                    objectTransform.GetComponent<TrapController>().setTrap(TrapController.TrapSetFor.Bunny);
                }
                break;
            case ActionItem.Action.SetTrapBanes:
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.BanesBerry)
                {
                    if (useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                    objectTransform.GetComponent<TrapController>().setTrap(TrapController.TrapSetFor.Bunny);
                }
                break;
            case ActionItem.Action.SetTrapFox:
                // A fox trap takes raw rabbit or raw fish from the equipped slot.
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.RawRabbit || items[equipedIndex].item == InventoryItem.Item.RawFish)
                {
                    if (useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                    objectTransform.GetComponent<TrapController>().setTrap(TrapController.TrapSetFor.Fox);
                }
                break;
            case ActionItem.Action.CheckTrap:
                // Checking a trap uses no item.
                objectTransform.GetComponent<TrapController>().checkTrap();
                break;
            case ActionItem.Action.CookRabbit:
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.RawRabbit)
                {
                    if (useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                    // Cooked food appears beside the fire, offset right by the fire's collider
                    // half-width, as a dropped item with its drop action off.
                    createDroppedItem(new InventoryItem(InventoryItem.Item.CookedRabbit, 1), objectTransform.transform.position + new Vector3(objectTransform.GetComponent<Collider2D>().bounds.extents.x, 0, 0), true, false);
                }
                break;
            case ActionItem.Action.CookRawfish:
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.RawFish)
                {
                    if (useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                    createDroppedItem(new InventoryItem(InventoryItem.Item.CookedFish, 1), objectTransform.transform.position + new Vector3(objectTransform.GetComponent<Collider2D>().bounds.extents.x, 0, 0), true, false);
                }
                break;
            case ActionItem.Action.CookRawDeerMeat:
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.RawDeerMeet)
                {
                    if (useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                    createDroppedItem(new InventoryItem(InventoryItem.Item.CookedDeerMeet, 1), objectTransform.transform.position + new Vector3(objectTransform.GetComponent<Collider2D>().bounds.extents.x, 0, 0), true, false);
                }
                break;
            case ActionItem.Action.CookFox:
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.RawFox)

                {
                    if (useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                    createDroppedItem(new InventoryItem(InventoryItem.Item.CookedFox, 1), objectTransform.transform.position + new Vector3(objectTransform.GetComponent<Collider2D>().bounds.extents.x, 0, 0), true, false);
                }
                break;
            case ActionItem.Action.PlaceLog:
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.Log)
                {
                    // Fuel and matches are only used up when the fire accepts them, that is, when
                    // addLog or startFire returns true.
                    if (objectTransform.GetComponent<FireController>().addLog(logFireAmount) && useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                }
                break;
            case ActionItem.Action.PlaceStick:
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.Stick)
                {
                    if (objectTransform.GetComponent<FireController>().addLog(stickFireAmount) && useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                }
                break;
            case ActionItem.Action.LightFire:
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.Match)
                {
                    if (objectTransform.GetComponent<FireController>().startFire() && useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                }
                break;
            case ActionItem.Action.OpenCabin:
                // OpenCabin hands over to the main menu's cabin screen.
                MainMenuController.instance.openCabinMenu();
                break;
            case ActionItem.Action.WalkAndPlaceDeadfall:
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.Trap)
                {
                    if (useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                    // The deadfall or snare is recreated as a dropped item at the target, which
                    // runs onItemDrop's placement and spawns the world object, and the target
                    // object itself is destroyed.
                    createDroppedItem(new InventoryItem(InventoryItem.Item.Trap, 1), objectTransform.transform.position);
                    Destroy(objectTransform.gameObject);
                }
                break;
            case ActionItem.Action.WalkAndPlaceSnare:
                if (!useItem || items[equipedIndex].item == InventoryItem.Item.Snare)
                {
                    if (useItem)
                    {
                        items[equipedIndex].total -= 1;
                        if (items[equipedIndex].total == 0)
                        {
                            items[equipedIndex] = new InventoryItem();
                        }
                    }
                    createDroppedItem(new InventoryItem(InventoryItem.Item.Snare, 1), objectTransform.transform.position);
                    Destroy(objectTransform.gameObject);
                }
                break;
        }

        endPerformAction();
    }

    /// <summary>
    /// Eats one unit of the first food found anywhere in items, scanning from slot 0, and returns
    /// its value. An energy bar returns energyHunger + energyFatigue, which is 10 + 10 = 20 with
    /// the defaults. Raw food and bane berries are skipped, and with no food the result is 0.
    /// </summary>
    public float consumeFoodItem()
    {
        Debug.Log("Consume Food!");
        for (int i = 0; i < items.Length; i++)
        {
            switch (items[i].item)
            {
                case InventoryItem.Item.EnergyBar:
                    items[i].total--;
                    if (items[i].total == 0)
                    {
                        items[i] = new InventoryItem();
                    }
                    return energyHunger + energyFatigue;
                case InventoryItem.Item.CookedFox:
                    items[i].total--;
                    if (items[i].total == 0)
                    {
                        items[i] = new InventoryItem();
                    }
                    return foxHunger;
                case InventoryItem.Item.CookedRabbit:
                    items[i].total--;
                    if (items[i].total == 0)
                    {
                        items[i] = new InventoryItem();
                    }
                    return rabbitHunger;
                case InventoryItem.Item.Fireweed:
                    items[i].total--;
                    if (items[i].total == 0)
                    {
                        items[i] = new InventoryItem();
                    }
                    return fireWeedHunger;
                case InventoryItem.Item.Berry:
                    items[i].total--;
                    if (items[i].total == 0)
                    {
                        items[i] = new InventoryItem();
                    }
                    return berryHunger;
                case InventoryItem.Item.CookedDeerMeet:
                    items[i].total--;
                    if (items[i].total == 0)
                    {
                        items[i] = new InventoryItem();
                    }
                    return deerHunger;
                case InventoryItem.Item.CookedFish:
                    items[i].total--;
                    if (items[i].total == 0)
                    {
                        items[i] = new InventoryItem();
                    }
                    return fishHunger;
            }
        }
        return 0;
    }

    /// <summary>
    /// Starts the bear attack sequence: the screen fades to black and ProcessMaulPlayer runs as the
    /// callback.
    /// </summary>
    public void maulPlayer()
    {
        DayController.instance.sleepContent.showBackgroundBlack(false, ProcessMaulPlayer);
    }

    /// <summary>
    /// With the screen dark, closes the inventory and takes all control from the player. Every slot
    /// passes through BearController.processAttackItem. Add-on slots 11 and up are scattered around
    /// the player when the add-on is owned, and the add-on is removed. Finally 3 damage is dealt
    /// and the recovery coroutine starts.
    /// </summary>
    private void ProcessMaulPlayer(bool b)
    {
        Debug.Log("Process Maul");
        closeInventory();
        playerController.canAnimate = false;
        playerController.canOverrideAction = false;
        playerController.canControl = false;
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        for (int i = 0; i < items.Length; i++)
        {
            // Each slot entry is replaced by whatever processAttackItem returns for it.
            items[i] = BearController.processAttackItem(items[i], player.transform.position);
        }

        if (hasBackPackAddOn)
        {
            for (int i = 11; i < items.Length; i++)
            {
                // Each axis takes its own random unit-circle sample, so an item can land up to one
                // unit away on each axis.
                Vector3 position = transform.position;
                position.x += Random.insideUnitCircle.x;
                position.y += Random.insideUnitCircle.y;
                createDroppedItem(items[i], position, true, false);
                items[i] = new InventoryItem();
            }
        }

        // The add-on is lost after its slots are scattered, which drops getPackMax back to 11.
        hasBackPackAddOn = false;

		DayController.instance.damagePlayer(3);

        StartCoroutine(fadeInMaulTime());
    }

    /// <summary>
    /// Removes the bear and waits for the attack sound, then the growls, to end. It then shows the
    /// player's resting sprite chosen by gender index and fades the screen back in with
    /// ProcessMaulOverPlayer as the callback.
    /// </summary>
    private IEnumerator fadeInMaulTime()
    {
        Debug.Log("Fade Out Maul");

        BearSpawnerController.DestoryBear();
        Debug.Log("Here1");
        while(SoundController.instance.isPlayBearAttack()) {
            yield return null;
        }
        Debug.Log("Here2");
        SoundController.instance.stopBearGrowls();
        Debug.Log("Here3");
        while(SoundController.instance.getIsGrowlingSound()) {
            yield return null;
        }

        playerController.canAnimate = false;
        playerController.canOverrideAction = false;
		playerController.setBaseSprite(couchSprite[playerController.gender]);
		DayController.instance.sleepContent.hideBackgroundBlack(true, ProcessMaulOverPlayer);
    }

    /// <summary>
    /// Hides the sleep canvas and gives control back two seconds later through giveBackMaulControl.
    /// </summary>
    private void ProcessMaulOverPlayer(bool b)
    {
        DayController.instance.sleepContent.GetComponent<Canvas>().enabled = false;
        StartCoroutine(giveBackMaulControl());
    }

    private IEnumerator giveBackMaulControl()
    {
        yield return new WaitForSeconds(2f);
        Debug.Log("Process Maul Over");
        playerController.canControl = true;
        playerController.canAnimate = true;
        playerController.canOverrideAction = true;
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    private void checkPreparedAcheivment()
    {
    }

    /// <summary>
    /// Passes 3 to DayController.posionPlayer.
    /// </summary>
    private void posionPlayer()
    {
        DayController.instance.posionPlayer(3);
    }

}
