/*
 * Models a crafting recipe: input items with required totals, per-input flags, an output and a
 * map-pack flag, with a copying constructor and a slot check.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

[Serializable]
public class Recipe {
    public InventoryItem[] items;
    public bool[] takeItem;
    public InventoryItem output;
	public bool mustHaveMapPack;

	/// <summary>
	/// Builds new arrays and new InventoryItem entries rather than sharing the source's arrays.
	/// </summary>
	public Recipe(Recipe copy) {
		items = new InventoryItem[copy.items.Length];
		for (int i = 0; i < items.Length; i++) {
			items[i] = new InventoryItem(copy.items[i].item, copy.items[i].total);
		}

		takeItem = new bool[copy.takeItem.Length];
		for (int i = 0; i < takeItem.Length; i++) {
			takeItem[i] = copy.takeItem[i];
		}

		output = new InventoryItem(copy.output.item, copy.output.total);

		mustHaveMapPack = copy.mustHaveMapPack;

	}

    public bool canMake(InventoryItem[] slots) {
        // Any occupied slot holding an item not listed among the inputs rejects the recipe.
        for (int i = 0; i< slots.Length; i++) {
            if (slots[i].item != InventoryItem.Item.Nothing) {
                bool found = false;
                for (int j = 0; j < items.Length; j++) {
                    if (items[j].item == slots[i].item) {
                        found = true;
                    }
                }
                if (!found) {
                    return false;
                }

            }          
        }
        // Totals from every matching slot add up per input; wood 3 against slots wood 2 and wood 1
        // leaves take 0, which passes.
        for (int i = 0; i < items.Length; i++) {
            int take = items[i].total;
            for (int k = 0; k < slots.Length; k++) {
                if(slots[k].item == items[i].item) {
                    take -= slots[k].total;
                }
            }
            if (take > 0) {
                return false;
            }
        }
        return true;
    }
}
