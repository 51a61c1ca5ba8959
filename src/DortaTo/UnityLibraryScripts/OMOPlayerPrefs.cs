/*
 * Loads a serialized preferences container through OMOStorageManager under the name playerprefs,
 * seeds volume defaults on first run, and saves that container back on request. The typed getters
 * and setters read and write Unity's PlayerPrefs directly.
 */
using System;
using UnityEngine;


public class OMOPlayerPrefs
{
	
	/// <summary>
	/// Filled by InitPlayerPrefs; SavePlayerPrefs dereferences it, so saving must come after
	/// loading has completed.
	/// </summary>
	private static PrefsContainer prefs;
	
	
	public static void InitPlayerPrefs (Action<bool> finishLoading)
	{
		OMOStorageManager.LoadString ("playerprefs", delegate(string data) {
			
			if (data == null) {	
				Debug.Log ("Loaded No Player Prefs");
				prefs = new PrefsContainer ();
			} else {
				Debug.Log ("Loaded Player Prefs: " + data.Length);
				prefs = PrefsContainer.LoadFromString (data);
				Debug.Log ("Player Prefs Total: " + prefs.getTotal ());
				
				
			}
			// GetInt returns 0 when the key is absent, so this block runs only until firstLoad is
			// set, giving both volumes 1.
			if (GetInt("firstLoad")==0){
				
				SetInt("firstLoad",1);
				SetFloat ("FXVolume", 1.0f);
				SetFloat ("MusicVolume", 1.0f);
			}
			finishLoading (true);
			
		}, ".xml",1048576);
	}
	
	public static void SavePlayerPrefs ()
	{	
		Debug.Log ("Saving Player Prefs");
		OMOStorageManager.SaveString (prefs.getDataString (), "playerprefs", SavedPlayerPrefs, String.Empty);
	}
	
	static void SavedPlayerPrefs (bool b)
	{
		Debug.Log ("Player Prefs Saved");
	}
	
	public static void SetInt (string name, int value)
	{
		PlayerPrefs.SetInt (name, value);
	}
	
	public static int GetInt (string name, int defaultValue = 0)
	{
		// Falls back to defaultValue only when the key is missing.
		if (PlayerPrefs.HasKey (name)) {
			return PlayerPrefs.GetInt (name);
		}
		return defaultValue;
	}
	
	public static void SetFloat (string name, float value)
	{
		PlayerPrefs.SetFloat (name, value);
	}
	
	public static float GetFloat (string name, float defaultValue = 0)
	{
		if (PlayerPrefs.HasKey (name)) {
			return PlayerPrefs.GetFloat (name);
		}
		return defaultValue;
	}
}
