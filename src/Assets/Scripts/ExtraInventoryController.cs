/*
 * Keeps a fixed array of inventory slots. Items merge into a matching slot or fill an empty one.
 * The slots round-trip through a text form of "id*total!" per slot, written by getAttributes and
 * parsed back by setState.
 */
using UnityEngine;

public class ExtraInventoryController : MonoBehaviour
{
    public InventoryItem[] items;

    public bool addItem(InventoryItem item)
    {
        // Checking up front stops an earlier empty slot from taking a second stack. Example: with
        // [Nothing, Axe×1], adding Axe×2 skips slot 0 and makes slot 1 Axe×3.
        bool alreadyHeld = System.Array.Exists(items, x => x.item == item.item);
        for (int i = 0; i < items.Length; ++i)
        {
            if (items[i].item == InventoryItem.Item.Nothing && !alreadyHeld)
            {
                items[i] = new InventoryItem(item.item, item.total);
                return true;
            }
            if (items[i].item == item.item)
            {
                items[i].total += item.total;
                return true;
            }
        }
        // The method returns false when no slot matches and no slot is empty; the array is not
        // changed.
        return false;
    }

    public void setItem(int index, SaveInventoryItem item)
    {
        items[index] = new InventoryItem((InventoryItem.Item)item.itemId,item.total);
    }

    public string getAttributes()
    {
        string ret = string.Empty;
        foreach (InventoryItem item in items)
        {
            ret += ((int)item.item + "*" + item.total + "!");
        }
        return ret;
    }

    /// <summary>
    /// Digits before '*' build the id, and digits after it build the total. Each '!' commits one
    /// pair to the next slot in order. Text after the last '!' is dropped, and the input must hold
    /// no more entries than items.Length.
    /// </summary>
    public void setState(string attributes)
    {
        string item = string.Empty;
        string total = string.Empty;
        bool totalMode = false;
        int count = 0;
        for (int i = 0; i < attributes.Length; ++i)
        {
            if (attributes[i] == '!')
            {
                this.items[count] = new InventoryItem((InventoryItem.Item)int.Parse(item), int.Parse(total));
                ++count;
                item = string.Empty;
                total = string.Empty;
                totalMode = false;
            }
            else if (attributes[i] == '*')
            {
                totalMode = true;
            }
            else if (totalMode)
                total += attributes[i];
            else
                item += attributes[i];
        }
    }
}
