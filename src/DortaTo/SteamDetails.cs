/*
 * Defines serializable Steam achievement entries that map each achievement kind to its API name
 * string. It also defines a scene-persistent singleton that holds version and debug display
 * settings. When told the Steam check failed, the singleton stores the message and switches to the
 * SteamError scene, where SteamErrorMenu finds it and reads validMessage.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SteamAchievement {

	public enum AcheiveStyle {
		OneShot, StatBased
	}

	public enum AchieveType {
		FireStarted,
		CraftItem,
		Trapper,
		MountainMan,
		LumberJack,
		Timber,
		Forger,
		BowHunter,
		SeasonGreetings,
		FoxSlayer,
		Angler,
		Adventurer,
		BearAttack,
		Explorer3,
		Pioneer4,
		AlwaysPrepared,
		FireMaster}


	;
	public SteamAchievement.AchieveType acheiveType;
	public bool acheived;
	public SteamAchievement.AcheiveStyle acheiveStyle;
	public SteamStat.StatType stat;
	public int[] indicateProgress;
	public int maxValue;


	/// <summary>
	/// Returns the fixed Steam API identifier for acheiveType; the empty-string fallback is reached
	/// only for a value outside the declared enum.
	/// </summary>
	public string getApiName ()
	{
		switch (acheiveType) {
		case AchieveType.FireStarted:
			return "fire_starter_ach";
		case AchieveType.CraftItem:
			return "craft_item_ach";
		case AchieveType.Trapper:
			return "trapper_ach";
		case AchieveType.MountainMan:
			return "mountain_man_ach";
		case AchieveType.LumberJack:
			return "lumber_jack_ach";
		case AchieveType.Timber:
			return "timber_ach";
		case AchieveType.Forger:
			return "forge_ach";
		case AchieveType.BowHunter:
			return "bow_hunter_ach";
		case AchieveType.SeasonGreetings:
			return "season_greetings_ach";
		case AchieveType.FoxSlayer:
			return "fox_slayer_ach";
		case AchieveType.Angler:
			return "angler_ach";
		case AchieveType.Adventurer:
			return "adventurer_ach";
		case AchieveType.BearAttack:
			return "bear_attack_ach";
		case AchieveType.Explorer3:
			return "explorer_ach";
		case AchieveType.Pioneer4:
			return "pioneer_ach";
		case AchieveType.AlwaysPrepared:
			return "be_prepared_ach";
		case AchieveType.FireMaster:
			return "fire_master_ach";
		}
		return string.Empty;
	}
}

public class SteamDetails : MonoBehaviour
{

	public GameObject canvas;
	public UnityEngine.UI.Text tvVersion;
	public UnityEngine.UI.Text tvSteamUser;

	public enum DebugLevel
	{
		Full,
		Version,
		None}


	;

	public DebugLevel debugLevel;

	public static SteamDetails instance;

	public string versionName = "0.1.BETA";

	public bool overrideSteamUserValidation;
	public string validMessage = string.Empty;

	// Use this for initialization
	void Start ()
	{


		// Keeps the first instance alive across scene loads and destroys later copies, so instance
		// keeps pointing at the first one.
		if (instance != null) {
			Destroy (this.gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
			
			canvas.SetActive (false);
		}
	}

	public void setInvalidVersion (string message)
	{
		// The message is stored before the load starts, so it is already on this persistent object
		// when the error scene's menu reads it in its Start.
		validMessage = message;
		StartCoroutine (loadLevel ("SteamError"));
	}

	IEnumerator loadLevel (string levelName)
	{

		AsyncOperation async = Application.LoadLevelAsync (levelName);
		// Yielding the async operation resumes the coroutine only after the scene has finished
		// loading.
		yield return async;
		Debug.Log ("Loading complete");
	}
}
