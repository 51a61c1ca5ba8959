// Stand-in for part of the Unity engine: PlayerPrefs, kept in "playerprefs.txt" under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // One line per key: type (i/f/s) TAB key TAB value, with \\, \t, \n, \r escaped.
        static Dictionary<string, object> data;
        static string loadedFrom;

        static string FilePath(string dir) => Path.Combine(dir, "playerprefs.txt");

        static Dictionary<string, object> Data
        {
            get
            {
                string dir = Application.RawPersistentDataPath;
                if (data != null && dir == loadedFrom) return data;
                data = new Dictionary<string, object>();
                loadedFrom = dir;
                string file = FilePath(dir);
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        string key = Unescape(parts[1]), v = Unescape(parts[2]);
                        var ci = CultureInfo.InvariantCulture;
                        if (parts[0] == "i" && int.TryParse(v, NumberStyles.Integer, ci, out int i)) data[key] = i;
                        else if (parts[0] == "f" && float.TryParse(v, NumberStyles.Float, ci, out float f)) data[key] = f;
                        else if (parts[0] == "s") data[key] = v;
                    }
                return data;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Data)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath(Application.persistentDataPath), sb.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Every set writes the file at once, unlike Unity, which writes only on Save or on quit.
        /// </summary>
        static void Set(string key, object value) { Data[key] = value; Save(); }

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
    }
}
