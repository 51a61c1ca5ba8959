/*
 * Reads and writes byte and UTF-8 string files under Unity's persistent data path, and hands each
 * result to a callback that runs on the caller's thread before the call returns. One
 * OMOStorageManager component is kept alive across scene loads. PrefsContainer reads and writes a
 * flat text format in which every key and every value ends with ']' and '[' ends the data, and
 * PrefsObject holds one key and value pair. ProgressListener declares a callback for a day's
 * progress and one for its end.
 */
using UnityEngine;
using Storage;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityPluginLog;
public class OMOStorageManager : MonoBehaviour
{
    private bool setUp;
    private static OMOStorageManager instance;
    private string mainUserUId;
    private TitleStorage mTitleStorage;
    /// <summary>
    /// Keeps a single instance: any later copy destroys its own GameObject at once, and the first
    /// copy is stored in the static field and kept through scene loads.
    /// </summary>
    void Awake()
    {
        //Check if instance already exists
        if (instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {
        
    }
    /// <summary>
    /// setUp becomes true on the first LateUpdate and stays true.
    /// </summary>
    void LateUpdate()
    {
        if (!setUp)
        {
            setUp = true;
        }
    }
    /// <summary>
    /// Passes only Error and Fatal channel messages to Unity's error log and drops all other
    /// channels.
    /// </summary>
    void OnLog(LogChannels channels, string message)
    {
        if (channels == LogChannels.Error || channels == LogChannels.Fatal)
            Debug.LogError(message);
    }
    public static bool MakeMainUser(int gamePadIndex, Action<bool> OnSetUpDone)
    {
        return true;
    }
    public static void AskForSignIn(int gamePadIndex)
    {
 
    }

    /// <summary>
    /// The path is persistentDataPath + "/" + fileName + extension, so "save" with ".dat" gives
    /// ".../save.dat". The callback gets true only after WriteAllBytes returns, and it is not
    /// reached if the write throws.
    /// </summary>
    public static void SaveBytes(byte[] bytes, string fileName, Action<bool> OnSaveComplete, string extenstion = "")
    {
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + fileName + extenstion, bytes);

        OnSaveComplete(true);

    }
    /// <summary>
    /// If the file is missing, the callback gets null. Otherwise it gets the whole file.
    /// </summary>
    public static void LoadBytes(string fileName, Action<byte[]> OnLoadComplete, string extenstion = "", int byteBufferSize = 1024 * 1024)
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/" + fileName + extenstion) == false)
        {
           OnLoadComplete(null);
            return;
        }

        byte[] saveFile = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + fileName + extenstion);

        OnLoadComplete(saveFile);

    }
    /// <summary>
    /// Returns the count of encoded bytes, not characters, so "é" counts as 2.
    /// </summary>
    public static int SaveString(string data, string fileName, Action<bool> OnSaveComplete, string extenstion = "")
    {
        byte[] bytes = Encoding.UTF8.GetBytes(data);
        SaveBytes(bytes, fileName, OnSaveComplete, extenstion);
        return bytes.Length;
    }

    /// <summary>
    /// A missing file gives null while an empty file gives an empty string, so callers can tell the
    /// two cases apart.
    /// </summary>
    public static void LoadString(string fileName, Action<string> OnLoadComplete, string extenstion = "", int byteBufferSize = 1024*1024)
    {
        LoadBytes(fileName, (bytes) =>
        {
            if(bytes != null)
            {
                string returnVal = Encoding.UTF8.GetString(bytes);
                OnLoadComplete(returnVal);
            } else
            {
                OnLoadComplete(null);
            }
        }, extenstion, byteBufferSize);
    }

    public static void DeleteFile(string fileName, Action<bool> OnDelete, string extenstion = "")
    {
        File.Delete(Application.persistentDataPath + "/" + fileName + extenstion);

    }
}

public class PrefsContainer {
		public List<PrefsObject> prefs = new List<PrefsObject>();

		/// <summary>
		/// Example: "hp]10][" sets prevKey to "hp" at the first ']' (state 0 to 1), then adds (hp,
		/// 10) at the second ']' and returns to state 0. A '[' moves count to the end, so the loop
		/// stops and any text after it is ignored. A key left without a value is dropped, and
		/// duplicate keys become separate entries.
		/// </summary>
		public static PrefsContainer LoadFromString(string text){
			PrefsContainer container = new PrefsContainer ();
			string key = string.Empty;
			int count = 0;
			int state = 0;
			string prevKey = string.Empty;


			for (; count < text.Length; count++) {
				if (text [count] == ']') {
					if (state == 0) {
						prevKey = key;
						state++;
					} else {
						container.prefs.Add (new PrefsObject (prevKey, key));
						state = 0;
					}
					key = string.Empty;
				} else if (text [count] == '[') {
					count = text.Length;
				} else {
					key += text [count];
				}
			}

			Debug.Log ("Finished With: " + container.prefs.Count);

			return container;
		}
		
		/// <summary>
		/// Writes the inverse of LoadFromString, so keys and values must not contain ']' or '[' if
		/// they are to be read back the same.
		/// </summary>
		public string getDataString(){
			string result = string.Empty;
			foreach (PrefsObject obj in prefs) {
				result += obj.key + "]" + obj.value + "]";
			}
			result += "[";

			Debug.Log ("Output Text: " + result);
			return result;
		}
		/// <summary>
		/// Gets how many K V's are loaded.
		/// </summary>
		/// <returns>The total.</returns>
		public int getTotal(){
			return prefs.Count;
		}

		/// <summary>
		/// Checks for a key.
		/// </summary>
		/// <returns><c>true</c>, if key exists, <c>false</c> otherwise.</returns>
		/// <param name="key">Key.</param>
		public bool ContainsKey(string key){
			// string.Equals does an ordinal, case-sensitive match.
			foreach (PrefsObject obj in prefs) {
				if (obj.key.Equals (key))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Removes a by key.
		/// </summary>
		/// <param name="key">Key.</param>
		public void Remove(string key){
			// Removes only the first entry whose key matches.
			for (int count = 0; count < prefs.Count; count++) {
				if (prefs[count].key.Equals(key)) {
					prefs.RemoveAt(count);
					return;
				}
			}
		}

		/// <summary>
		/// Adds the specified key and value.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void Add(string key, int value){
			// Adds an entry even when the key already exists, and Get finds the first match, so
			// the older value stays in effect. The number is turned into text with the current
			// culture.
			prefs.Add (new PrefsObject (key, value + ""));
		}
		/// <summary>
		/// Adds the specified key and value.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void Add(string key, float value){
			prefs.Add (new PrefsObject (key, value + ""));
		}

		/// <summary>
		/// Gets the value in the key.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="key">Key.</param>
		public string Get(string key){
			// Returns the value of the first matching key, or null if no key matches.
			foreach (PrefsObject obj in prefs) {
				if (obj.key.Equals (key))
					return obj.value;
			}
			
			return null;
		}

}

public class PrefsObject {
		public string key;
		public string value;

		/// <summary>
		/// Leaves both key and value null.
		/// </summary>
		public PrefsObject(){

		}
		public PrefsObject(string key, string value){
			this.key = key;
			this.value = value;
		}
}


public interface ProgressListener {
	void onDayProgress(float progress);
	void onDayOver();
}
