/*
 * Lets the player drag a world object into the inventory HUD. Update watches for a press on the
 * object within grab distance, optionally requiring it to be held for pressLength seconds, then
 * opens the inventory if needed and starts the pickUpItem coroutine. The coroutine sets the shared
 * HUDController.instance.dragging flag, lifts the sprite onto the HUD sorting layer and follows
 * the pointer while the press is held and the HUD stays open. On release it asks the HUD for the
 * closest slot and either stacks onto a matching slot or fills an empty one, otherwise returning
 * the object to its start. Subclasses hook in through onPickup and onDrop.
 */
using UnityEngine;
using System.Collections;

public class PlaceablePickup : SeasonObject
{
    public HUDController hudController;
    public InventoryItem item;
    public bool canPickUp = true;
    public bool mustBeLongPress;
    /// <summary>
    /// Seconds a press must last before a long-press pickup fires.
    /// </summary>
    public float pressLength = 0.3f;
    /// <summary>
    /// Reset to Time.time every frame while not pressing, so Time.time - lastPressOn is how long
    /// the current press has lasted.
    /// </summary>
    private float lastPressOn;
    private bool pressing; 
    
 
    /// <summary>
    /// Virtual, so a subclass that overrides it must call base to get hudController looked up from
    /// the object named "HUD".
    /// </summary>
    public virtual void Start()
    {
        hudController = GameObject.Find("HUD").transform.GetComponent<HUDController>();
    }

    void Update()
    {
        // Pins the press start to now until a press on this object begins.
        if (!pressing)
        {
            lastPressOn = Time.time;
        }
        // While any item is being dragged, no pickup reacts to new presses.
        if (!HUDController.instance.dragging)
        {
            // Continues a long press on later frames through the held branch once pressing has
            // been set.
            if (InputController.instance.displayInput.main.onDown || (InputController.instance.displayInput.main.held && mustBeLongPress && pressing))
            {
                // With a controller, pickup only works while the on-screen cursor is active.
                if (InputController.getInput() != InputController.InputType.Controller || InputController.instance.isCursorActive())
                {
                    if (Vector2.Distance(transform.position, hudController.transform.position) < hudController.grabDroppedItemDistance)
                    {
                        // A zero direction makes this a point query: every 2D collider under the
                        // pointer's world position.
                        RaycastHit2D[] result = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);
                        foreach (RaycastHit2D hit in result)
                        {
                            if (hit.transform == transform)
                            {
                                if (canPickUp)
                                {
                                    // With mustBeLongPress, the first qualifying frame only sets
                                    // pressing; pickup happens once the press outlasts
                                    // pressLength, e.g. 0.3 s.
                                    if (!mustBeLongPress || Time.time - lastPressOn > pressLength)
                                    {
                                        if (!hudController.dragging && !HUDController.instance.isClickingOnBackpackHUD(InputController.instance.displayInput.point))
                                        {
                                            if (hudController.open)
                                            {
                                                StartCoroutine(pickUpItem());
                                            }
                                            else
                                            {
                                                hudController.openInventory();
                                                StartCoroutine(pickUpItem());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        pressing = true;
                                    }
                                }
                                // Stops after this object's own hit whether or not it was picked
                                // up.
                                break;
                            }
                        }
                    }
                }
            }
        }
        if (InputController.instance.displayInput.main.onUp)
        {
            // Releasing ends any long press in progress so the timer restarts next time.
            pressing = false;
        }
    }

    /// <summary>
    /// Empty hooks for subclasses, called when dragging starts and after the drop is resolved.
    /// </summary>
    public virtual void onPickup()
    {
    }

    public virtual void onDrop()
    {
    }

	IEnumerator pickUpItem()
	{
        Debug.Log("Pick Up Item");
        // Unset traps and snares are swapped for a new dropped item that the HUD drags instead;
        // the yield gives the deferred Destroy a frame to remove this object.
        if (transform.GetComponent<TrapController>() != null && transform.GetComponent<TrapController>().state == TrapController.TrapState.Unset)
        {
            Transform newObject = hudController.createDroppedItem(new InventoryItem(InventoryItem.Item.Trap, 1), transform.position, false, true);
            hudController.startDragingObject(newObject);
            Destroy(gameObject);
            yield return null;
        }
        if (transform.GetComponent<SnareController>() != null)
        {
            Transform newObject = hudController.createDroppedItem(new InventoryItem(InventoryItem.Item.Snare, 1), transform.position, false, true);
            hudController.startDragingObject(newObject);
            Destroy(gameObject);
            yield return null;
        }
		// Blocks other pickups' Update from starting a second drag.
		HUDController.instance.dragging = true;
		onPickup ();
        Vector3 orginalPosition = transform.position;
        // Moves the sprite onto the HUD layer so it draws over the inventory while dragged, and
        // hides its ground shadow.
        GetComponent<Renderer>().sortingLayerName = "HUD";
        GetComponent<Renderer>().sortingOrder = hudController.itemSortingLayer;
		transform.GetComponent<ShadowCreator>().setActive(false);
		// Ends when the press is released or the inventory is closed.
		while (InputController.instance.displayInput.main.held && hudController.open)
		{
            Vector3 point = Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point);
            // Follows the pointer in x and y but keeps the original depth.
            transform.position = new Vector3(point.x, point.y, transform.position.z);
            yield return null;
		}
        // Returns -1 when no slot qualifies; a closed HUD also discards the drop.
        int index = hudController.findClosestSlot(transform.position, item);
        if (index != -1 && hudController.open)
        {
            Debug.Log(index);
            // Indices 0–13 are backpack slots; 14–25 map to the closest extra container (index 17
            // is its slot 3); 26–28 are crafting slots (index 27 is crafting slot 1). Anything
            // else leaves the item unplaced.
            if (index < 14)
            {
                // Stacking onto a matching slot adds exactly one to its total, whatever this
                // item's own total is.
                if (hudController.items[index].item == item.item)
                {
                    hudController.items[index].total++;
                    hudController.checkJournalItems(item);
                    yield return null;
                    hudController.redrawInventory();
                    Destroy(gameObject);
                }
                else if (hudController.items[index].item == InventoryItem.Item.Nothing)
                {
                    // An empty slot takes this item object itself.
                    hudController.items[index] = item;
                    hudController.checkJournalItems(item);
                    yield return null;
                    hudController.redrawInventory();
                    Destroy(gameObject);
                }
            }
            else if (index < 26)
            {
                if (hudController.getClosestExtra().items[index - 14].item == item.item)
                {
                    hudController.getClosestExtra().items[index - 14].total++;
                    hudController.checkJournalItems(item);
                    yield return null;
                    hudController.redrawInventory();
                    Destroy(gameObject);
                }
                else if (hudController.getClosestExtra().items[index - 14].item == InventoryItem.Item.Nothing)
                {
                    hudController.getClosestExtra().items[index - 14] = item;
                    hudController.checkJournalItems(item);
                    yield return null;
                    hudController.redrawInventory();
                    Destroy(gameObject);
                }
                
            }
            else if (index < 29)
            {
                if (hudController.craftingSlots[index - 26].item == item.item)
                {
                    hudController.craftingSlots[index - 26].total++;
                    hudController.checkJournalItems(item);
                    yield return null;
                    hudController.redrawInventory();
                    Destroy(gameObject);
                }
                else if (hudController.craftingSlots[index - 26].item == InventoryItem.Item.Nothing)
                {
                    hudController.craftingSlots[index - 26] = item;
                    hudController.checkJournalItems(item);
                    yield return null;
                    hudController.redrawInventory();
                    Destroy(gameObject);
                }
            }
        }
		// Runs even after a successful placement, since Destroy only takes effect at the end of
		// the frame; onDrop is therefore always called.
		transform.position = orginalPosition;
		
		transform.GetComponent<ShadowCreator>().setActive(true);
		GetComponent<Renderer>().sortingLayerName = "GroundObjects";
		// Depth sort by height: y = 2.3 gives order -23, so objects lower on screen draw in front.
		GetComponent<Renderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * -10);
		HUDController.instance.dragging = false;
		onDrop ();
	}

    /// <summary>
    /// In summer, an item lying inside the lake collider makes a ripple and is removed at once.
    /// </summary>
    public override void setSeasonSprite(SeasonObject.Season season)
    {
        if (season == SeasonObject.Season.Summer)
        {
            if (LakeController.instance != null && LakeController.instance.coll.OverlapPoint(transform.position))
            {
                LakeController.instance.makeRipple(transform.position);
                DestroyImmediate(gameObject);
            }
        }
    }
}
