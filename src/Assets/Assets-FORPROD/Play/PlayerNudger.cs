/*
 * Shows one-time tutorial hints during the day. A coroutine checks game state once a second, and
 * each hint whose condition holds is shown through ThoughtController while its flag in
 * OMOPlayerPrefs is set to 1, so it is not shown again while the flag stays 1. The public helper
 * methods write the same flags, so other code can reach them through the static instance to mark a
 * feature as already used and suppress its hint. The crafting hint waits for the inventory flag.
 */
using UnityEngine;
using System.Collections;

public class PlayerNudger : MonoBehaviour
{
    #region Variables

    //! Public
    public PlayerController playerController;
    public static PlayerNudger instance;

    #endregion
    #region Integral

    #region Standard

    // Initialization
    private void Start()
    {
        // The instance is assigned in Start, so anything reading PlayerNudger.instance before this
        // object starts finds it unset.
        instance = this;
        StartCoroutine(nudgePlayer());
    }

    // Nudging Coroutine
    private IEnumerator nudgePlayer()
    {
        // The loop runs for the life of the coroutine and stops only when Unity stops the
        // coroutine with this object.
        while (true)
        {
            // Only Nudge During The Day
            if (DayController.instance != null && !DayController.instance.night)
            {
                // Has Performed An Action
                if (playerController.totalDailyDistance > 50 && OMOPlayerPrefs.GetInt("NUDGE_Performed_Action", 0) == 0)
                {
                    // The flag is written before the message, so the next one-second check skips
                    // this hint.
                    performedAnAction();
                    ThoughtController.instance.showMessage("Click Objects To Attempt To Interact With Your Equipped Object", ThoughtController.DisplayLength.Long);
                }

                // Has Opened Inventory
                if (DayController.instance.fatigue.getValue() < 40 && OMOPlayerPrefs.GetInt("NUDGE_Open_Inventory", 0) == 0)
                {
                    openedInventory();
                    ThoughtController.instance.showMessage("Click The Player To Open Your Inventory", ThoughtController.DisplayLength.Long);
                }

                // Has Eatten Food
                if (DayController.instance.hunger.getValue() < 40 && OMOPlayerPrefs.GetInt("NUDGE_Eat_Food", 0) == 0)
                {
                    hasEatObject();
                    ThoughtController.instance.showMessage("You Can Drag Edible Items On To Your Player To Consume", ThoughtController.DisplayLength.Long);
                }

                // Has Changed Equipped Slot
                if (DayController.instance.dayNumber > 0 && DayController.instance.fatigue.getValue() < 30 && OMOPlayerPrefs.GetInt("NUDGE_Change_Equip", 0) == 0)
                {
                    // This needs a day number above 0 and fatigue below 30; day 1 with fatigue 25
                    // qualifies, while day 0 never does.
                    equippedChange();
                    ThoughtController.instance.showMessage("Selet The Equipped Image To Change Equipped Slot", ThoughtController.DisplayLength.Long);
                }

                // Has Crafted This Object
                if (DayController.instance.dayNumber > 1 || (DayController.instance.dayNumber > 0 && playerController.totalDailyDistance > 100))
                {
                    // The outer test passes from day 2 onward, or on day 1 once daily distance
                    // exceeds 100. This inner test also requires the inventory flag to be 1, so
                    // the crafting hint never comes before the inventory hint.
                    if (OMOPlayerPrefs.GetInt("NUDGE_Craft_Open", 0) == 0 && OMOPlayerPrefs.GetInt("NUDGE_Open_Inventory", 0) == 1)
                    {
                        craftedOpen();
                        ThoughtController.instance.showMessage("Expand The Crafting Menu In The Inventory To Craft", ThoughtController.DisplayLength.Long);
                    }
                }
            }

            // Wait
            yield return new WaitForSeconds(1f);
        }
    }

    #endregion
    #region Nudge Helpers

    /// <summary>
    /// Each helper sets one flag to 1, which the check loop reads as already done.
    /// </summary>
    public void performedAnAction()
    {
        OMOPlayerPrefs.SetInt("NUDGE_Performed_Action", 1);
    }

    public void hasEatObject()
    {
        OMOPlayerPrefs.SetInt("NUDGE_Eat_Food", 1);
    }

    public void openedInventory()
    {
        OMOPlayerPrefs.SetInt("NUDGE_Open_Inventory", 1);
    }

    public void equippedChange()
    {
        OMOPlayerPrefs.SetInt("NUDGE_Change_Equip", 1);
    }

    public void craftedOpen()
    {
        OMOPlayerPrefs.SetInt("NUDGE_Craft_Open", 1);
    }

    #endregion
    #endregion
}
