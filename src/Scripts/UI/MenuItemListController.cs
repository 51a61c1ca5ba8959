/*
 * Fills a content transform with rows of up to five journal entries each, clearing the old rows
 * first. Each row's controller gets its slot index. The GameObject of the first slot in the first
 * row is remembered and returned, and getFirstObject returns it again later.
 */
using UnityEngine;

public class MenuItemListController : MonoBehaviour {

    public Transform contentList;

    public Transform rowPrefab;

    private GameObject firstObj;

    public void clearRows()
    {
        Debug.Log("Destory Rows");
        // This always removes index 0. DestroyImmediate detaches the child at once, so childCount
        // shrinks on each pass; a deferred Destroy would leave the count unchanged and loop
        // forever.
        while (contentList.transform.childCount > 0)
        {
            Transform c = contentList.transform.GetChild(0);
            DestroyImmediate(c.gameObject);
        }
    }

	public GameObject setList (JournalItem[] items) {
        // Reset here so that an empty array returns null.
        firstObj = null;
        Debug.Log("Total Items: " + items.Length);
        clearRows();
        Transform t = null;
        for(int i = 0; i < items.Length; i ++)
        {
            // Every fifth item starts a new row. For example, 12 items create rows at i = 0, 5 and
            // 10, filling slots 0–4, 0–4 and 0–1.
            if (i % 5 == 0)
            {
                t = Instantiate(rowPrefab);
                t.SetParent(contentList);
                t.GetComponent<MenuItemRowController>().setUp();
            }
            t.GetComponent<MenuItemRowController>().setItem(items[i], i % 5);
            if(firstObj == null)
            {
                firstObj = t.GetComponent<MenuItemRowController>().getFirstItem();
            }
        }
        return firstObj;	
	}

    public GameObject getFirstObject()
    {
        return firstObj;
    }
}
