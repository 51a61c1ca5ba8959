/*
 * Represents one row of item slots. setUp hides every slot. setItem then shows and fills the slot
 * at the given index, which must be within the array.
 */
using UnityEngine;

public class MenuItemRowController : MonoBehaviour {

    public JournalItemController[] items;

    public void setUp()
    {
        foreach(JournalItemController item in items)
        {
            item.SetActive(false);
        }
        // SetParent keeps world scale by default, so the local scale is reset after parenting.
        transform.localScale = new Vector3(1, 1, 1);
    }

    public void setItem(JournalItem item, int id)
    {
        items[id].SetActive(true);
        items[id].setItem(item);
    }

    public GameObject getFirstItem()
    {
        return items[0].gameObject;
    }
}
