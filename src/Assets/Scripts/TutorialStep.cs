/*
 * An inspector-serializable tutorial step. process checks the live game state for the condition
 * its stepType names: backpack contents on HUDController.instance, the fire on
 * FireController.instance, or the static TrapController.traps list. When met it stores step + 1
 * under mainKey in OMOPlayerPrefs and returns true; otherwise it returns false and writes nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class TutorialStep {

    public enum StepType { FindWood, PlaceWood, StartFire, FindStick, FindBigRock, CraftTrap, CollectBerry, PlaceTrap, BaitTrap, CatchRabbit, CheckTrap }
    public Sprite mainIcon;
    public string mainText;
    public StepType stepType;

    public bool process(string mainKey, int step)
    {
        switch (stepType)
        {
            case StepType.FindWood:
                // Any slot holding a Log or Stick completes the step, whatever its count.
                for (int i = 0; i < HUDController.instance.items.Length; i++)
                {
                    if (HUDController.instance.items[i].item == InventoryItem.Item.Log || HUDController.instance.items[i].item == InventoryItem.Item.Stick)
                    {
                        setCompletedStep(mainKey, step);
                        return true;
                    }
                }
                return false;
            case StepType.PlaceWood:
                // No fire in the scene means the step stays incomplete.
                if (FireController.instance != null && FireController.instance.hasWood())
                {
                    setCompletedStep(mainKey, step);
                    return true;
                }
                return false;
            case StepType.StartFire:
                if (FireController.instance != null && FireController.instance.onFire)
                {
                    setCompletedStep(mainKey, step);
                    return true;
                }
                return false;
            case StepType.FindStick:
                // Totals are summed across slots: stacks of 2 and 1 sticks make 3 and complete it.
                int sticks = 0;
                for (int i = 0; i < HUDController.instance.items.Length; i++)
                {
                    if (HUDController.instance.items[i].item == InventoryItem.Item.Stick)
                    {
                        sticks += HUDController.instance.items[i].total;
                    }
                }
                if (sticks >= 3)
                {
                    setCompletedStep(mainKey, step);
                    return true;
                }
                return false;
            case StepType.FindBigRock:
                for (int i = 0; i < HUDController.instance.items.Length; i++)
                {
                    if (HUDController.instance.items[i].item == InventoryItem.Item.BigRock)
                    {
                        setCompletedStep(mainKey, step);
                        return true;
                    }
                }
                return false;
            case StepType.CraftTrap:
                // A trap in the backpack or any placed trap both count.
                for (int i = 0; i < HUDController.instance.items.Length; i++)
                {
                    if (HUDController.instance.items[i].item == InventoryItem.Item.Trap)
                    {
                        setCompletedStep(mainKey, step);
                        return true;
                    }
                }
                if (TrapController.traps.Count > 0)
                {
                    setCompletedStep(mainKey, step);
                    return true;
                }
                return false;
            
            case StepType.CollectBerry:
                for (int i = 0; i < HUDController.instance.items.Length; i++)
                {
                    if (HUDController.instance.items[i].item == InventoryItem.Item.Berry)
                    {
                        setCompletedStep(mainKey, step);
                        return true;
                    }
                }
                return false;
            case StepType.PlaceTrap:
                if (TrapController.traps.Count > 0)
                {
                    setCompletedStep(mainKey, step);
                    return true;
                }
                return false;
            case StepType.BaitTrap:
                // Null entries in the trap list are skipped.
                for (int i = 0; i < TrapController.traps.Count; i++)
                {
                    if (TrapController.traps[i] != null && TrapController.traps[i].isSetFor(TrapController.TrapSetFor.Bunny))
                    {
                        setCompletedStep(mainKey, step);
                        return true;
                    }
                }
                return false;
            case StepType.CatchRabbit:
                // CatchRabbit tests hasRabbit, while CheckTrap below tests hadRabbit.
                for (int i = 0; i < TrapController.traps.Count; i++)
                {
                    if (TrapController.traps[i] != null && TrapController.traps[i].hasRabbit())
                    {
                        setCompletedStep(mainKey, step);
                        return true;
                    }
                }
                return false;
            
            case StepType.CheckTrap:
            for (int i = 0; i < TrapController.traps.Count; i++)
            {
                if (TrapController.traps[i] != null && TrapController.traps[i].hadRabbit())
                {
                    setCompletedStep(mainKey, step);
                    return true;
                }
            }
            return false;
            // Unknown step types never complete.
            default:
                return false;
        }
    }

    /// <summary>
    /// Stores the index after the finished one: completing step 2 writes 3.
    /// </summary>
    public void setCompletedStep(string mainKey, int step)
    {
        OMOPlayerPrefs.SetInt(mainKey, step + 1);
    }
}
