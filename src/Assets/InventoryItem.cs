/*
 * Holds one inventory entry: an item kind, a count and a Transform reference. The enum's explicit
 * integer values matter because InventoryItemIndex uses them as indices into the HUD sprite array,
 * so renumbering an entry would change which sprite that kind shows. canGoInSlot limits slots 9
 * and 10 to a short list of kinds and allows any kind in every other slot. getName turns each kind
 * into its display text.
 */
using UnityEngine;
using System;

/// <summary>
/// Serializable lets Unity save the public fields and show them in the inspector as part of
/// whatever component or list holds this entry.
/// </summary>
[Serializable]
public class InventoryItem
{
    public Item item;
    /// <summary>
    /// There is no range check; InventoryItemIndex hides its count label while this is below 2.
    /// </summary>
    public int total;
    public Transform droppedItem;

    public enum Item
    {
        /// <summary>
        /// Nothing is also the default value of the enum. The parameterless constructor uses it for
        /// an empty entry, and InventoryItemIndex destroys its object in LateUpdate once its item
        /// becomes Nothing.
        /// </summary>
        Nothing = 0,
        Axe = 1,
        Log = 2,
        Berry = 3,
        Stick = 4,
        Trap = 5,
        RawRabbit = 6,
        CookedRabbit = 7,
        BigRock = 8,
        Match = 9,
        RawFox = 10,
        CookedFox = 11,
        Fur = 12,
        Thread = 13,
        Blanket = 14,
        EnergyBar = 15,
        SlingShot = 16,
        Pebble = 17,
        Bow = 18,
        Arrow = 19,
        FoxPelt = 20,
        FoxHat = 21,
        Snare = 22,
        Fireweed = 23,
        Rope = 24,
        Feather = 25,
        ArrowHead = 26,
        FlintRock = 27,
        FishingLure = 28,
        EarthWorm = 29,
        FishingPole = 30,
        RawFish = 31,
        CookedFish = 32,
        RawDeerMeet = 33,
        CookedDeerMeet = 34,
        DeerHide = 35,
        DeerJacket = 36,
        FireBow = 37,
        SheepSkin = 38,
        BackpackAddOn = 39,
        BanesBerry = 40,
        DamagedJacket = 41,
        DamagedHat = 42
    }

    /// <summary>
    /// Both values are stored exactly as given, so a zero or negative total is accepted.
    /// </summary>
    public InventoryItem(Item item, int total)
    {
        this.item = item;
        this.total = total;
    }

    public InventoryItem()
    {
        item = Item.Nothing;
        total = 0;
    }

    /// <summary>
    /// Only slot numbers 9 and 10 are restricted, and any other number is accepted, including
    /// negative or out-of-range ones. For example, a Log in slot 9 returns false, a Log in slot 3
    /// returns true, and an Arrow in slot 10 returns true.
    /// </summary>
    public bool canGoInSlot(int slot)
    {
        // On a shelf 
        if (slot == 9 || slot == 10)
        {
            switch (item)
            {
                case Item.Pebble:
                case Item.Arrow:
                case Item.FoxHat:
                case Item.DamagedJacket:
                case Item.DamagedHat:
                case Item.EarthWorm:
				case Item.DeerJacket:
                    return true;
                default:
                    return false;
            }
        }
        // In a box
        return true;
    }

    /// <summary>
    /// Several display names differ from the enum names, such as Berry giving "Raspberry" and
    /// BackpackAddOn giving "Satchel". The default "Item" is returned only for an integer cast to
    /// Item that matches no declared value, such as 43.
    /// </summary>
    public string getName()
    {
        switch (item)
        {
            case Item.Nothing:
                return "Nothing";
            case Item.Axe:
                return "Axe";
            case Item.Log:
                return "Log";
            case Item.Berry:
                return "Raspberry";
            case Item.Stick:
                return "Stick";
            case Item.Trap:
                return "Deadfall Trap";
            case Item.RawRabbit:
                return "Raw Small Game";
            case Item.CookedRabbit:
                return "Cooked Small Game";
            case Item.BigRock:
                return "Big Rock";
            case Item.Match:
                return "Match";
            case Item.RawFox:
                return "Raw Fox Meat";
            case Item.CookedFox:
                return "Cooked Fox Meat";
            case Item.Fur:
                return "Small Game Fur";
            case Item.Thread:
                return "Thread";
            case Item.Blanket:
                return "Blanket";
            case Item.EnergyBar:
                return "Energy Bar";
            case Item.SlingShot:
                return "Sling Shot";
            case Item.Pebble:
                return "Pebble";
            case Item.Bow:
                return "Bow";
            case Item.Arrow:
                return "Arrow";
            case Item.FoxPelt:
                return "Fox Pelt";
            case Item.FoxHat:
                return "Fox Hat";
            case Item.Snare:
                return "Snare";
            case Item.Fireweed:
                return "Fireweed";
            case Item.Rope:
                return "Rope";
            case Item.Feather:
                return "Feather";
            case Item.ArrowHead:
                return "Arrowhead";
            case Item.FlintRock:
                return "Flint Stone";
            case Item.FishingLure:
                return "Fishing Lure";
            case Item.EarthWorm:
                return "Earth Worm";
            case Item.FishingPole:
                return "Fishing Pole";
            case Item.RawFish:
                return "Raw Rainbow Trout";
            case Item.CookedFish:
                return "Cooked Rainbow Trout";
            case Item.RawDeerMeet:
                return "Raw Big Game Meat";
            case Item.CookedDeerMeet:
                return "Cooked Big Game Meat";
            case Item.DeerHide:
                return "Deer Hide";
            case Item.DeerJacket:
                return "Jacket";
            case Item.FireBow:
                return "Fire Bow Drill";
            case Item.SheepSkin:
                return "Dall Sheep Skin";
            case Item.BackpackAddOn:
                return "Satchel";
            case Item.BanesBerry:
                return "Red Baneberry";
            case Item.DamagedJacket:
                return "Damaged Jacket";
            case Item.DamagedHat:
                return "Damaged Hat";
            default:
                return "Item";
        }
    }
}
