/*
 * Stores one journal entry: display data, categories, how it is found, and the related inventory
 * item. The found flag is kept in OMOPlayerPrefs under a key made from the name with its spaces
 * removed. hasFound, setHasFound and setNotFound read and write that flag, and autoFound entries
 * always count as found. getRecipes gathers copies of the crafting recipes whose output is this
 * entry's item.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class JournalItem
{
    public string name;
    public string latinName;
    public string description;
    public Sprite menuIcon;
    public Sprite largeImage;

    public Catergories[] cats;
    public enum Catergories
    {
        Woodland,
        WoodlandLake,
        Item,
        AlpineTundra,
        Mountain,
        All
    }

    public bool autoFound = false;
    public FoundMethod foundMethod;
    public InventoryItem.Item pickUpItem;

    public enum FoundMethod
    {
        PickUp,
        See
    }
    public enum CanSeeObject
    {
        Fish,
        Fox,
        Cattail,
        WhiteTailDeer,
        Lemming,
        DallSheep,
        LindgonBerry,
        LemmingHole,
        LeanTo,
        FoodCache,
        IceHole,
        Ptarmigan,
        Bear
    }
    public CanSeeObject seeObject;


    public InventoryItem.Item item;

    public bool isIn(Catergories cat)
    {
        // All matches every entry without reading cats. Any other category is searched for in
        // cats.
        if (cat == Catergories.All)
        {
            return true;
        }
        foreach (Catergories current in cats)
        {
            if (current == cat)
            {
                return true;
            }
        }
        return false;
    }

    public bool hasFound()
    {
        if (autoFound)
        {
            return true;
        }
        // A stored 1 means found, and a missing key reads as 0, meaning not found.
        return OMOPlayerPrefs.GetInt(getKey(), 0) == 1 ? true : false;
    }

    public void setHasFound(Transform obj = null)
    {
        // Only the first discovery shows a message and stores the flag. With obj given, the
        // discovery controller shows it at that object; otherwise a short thought appears with the
        // menu icon.
        if (!hasFound())
        {
            if (obj == null)
            {
                ThoughtController.instance.showMessage(name + " Added To Your Journal!", ThoughtController.DisplayLength.Short, menuIcon);
            }
            else
            {
                JournalDiscoverController.instance.showMessage(name + " Added To Your Journal!", obj);
            }
            OMOPlayerPrefs.SetInt(getKey(), 1);
        }
    }

    public void setNotFound()
    {
        // autoFound entries are left untouched, since hasFound returns true for them anyway.
        if (!autoFound)
        {
            OMOPlayerPrefs.SetInt(getKey(), 0);
        }
    }

    public List<Recipe> getRecipes()
    {
        List<Recipe> recipes = new List<Recipe>();
        foreach (Recipe recipe in CraftingOutputController.instance.recipes)
        {
            if (recipe.output.item == this.item)
            {
                // Each match is copied through the Recipe copy constructor and added to the new
                // list.
                recipes.Add(new Recipe(recipe));
            }
        }
        return recipes;
    }

    public bool isCraftingItem()
    {
        return getRecipes().Count > 0;
    }

    public string getKey()
    {
        // For example, "Red Fox" becomes "RedFox". Names that differ only in their spaces share
        // one saved flag.
        return name.Replace(" ", "");
    }
}
