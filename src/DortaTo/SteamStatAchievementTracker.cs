/*
 * Defines a serializable stat record that maps each stat kind to its API name, and a tracker
 * component whose static entry points forward calls to a shared instance only when one exists.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SteamStat
{

	public enum StatType
	{
		ItemsCrafted,
		AnimalsTrapped,
		ChoppedTrees,
		PlantsForged,
		BowKills,
		FoxKills,
		FeetWalked,
		FishCaught}


	;

	public StatType statType;

	public int value;


	/// <summary>
	/// Maps each StatType to its snake_case name; a value outside the enum falls through to an
	/// empty string.
	/// </summary>
	public string getApiName ()
	{
		switch (statType) {
		case StatType.ItemsCrafted:
			return "items_crafted";
		case StatType.AnimalsTrapped:
			return "animals_trapped";
		case StatType.ChoppedTrees:
			return "chopped_trees";
		case StatType.PlantsForged:
			return "plants_forged";
		case StatType.BowKills:
			return "bow_kills";
		case StatType.FoxKills:
			return "fox_kills";
		case StatType.FeetWalked:
			return "feet_walked";
		case StatType.FishCaught:
			return "fish_caught";
		}
		return string.Empty;
	}
}

public class SteamStatAchievementTracker : MonoBehaviour
{
	public static SteamStatAchievementTracker instance;


	public SteamStat[] stats;

	public SteamAchievement[] achievements;

	// Use this for initialization
	void Start ()
	{
		// Removes this component from its GameObject on its first frame.
		Destroy (this);
	}

	/// <summary>
	/// Logs the requested achievement, then forwards it only if an instance is set; otherwise the
	/// call does nothing.
	/// </summary>
	public static void triggerAcheivement (SteamAchievement.AchieveType acheiveType)
	{
		Debug.Log (acheiveType);

		if (instance != null) {
			instance.triggerAcheivementSafe (acheiveType);
		}
	}

	private void triggerAcheivementSafe (SteamAchievement.AchieveType acheiveType)
	{
	}

	/// <summary>
	/// Like the other static wrappers, does nothing when instance is null.
	/// </summary>
	public static void addStat (SteamStat.StatType statType, int increment)
	{
		if (instance != null) {
			instance.addStatSafe (statType, increment);
		}
	}

	public void addStatSafe (SteamStat.StatType statType, int increment)
	{
	}

	public static void storeStats ()
	{
		if (instance != null) {
			instance.storeStatsSafe ();
		}
	}

	public void storeStatsSafe ()
	{
	}

	public void loadStats ()
	{
	}

	IEnumerator getStats ()
	{
		yield return null;
	}

	public void resetStats ()
	{
	}
}
