// Stand-in for the Unity engine (UnityEngine), not the product: PlayerPrefs, kept in a JSON file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store s_store;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        private static Store Prefs
        {
            get
            {
                if (s_store == null)
                {
                    var path = FilePath;
                    s_store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                }
                return s_store;
            }
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Prefs.ints[key] = value;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Prefs.ints.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Prefs.strings[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Prefs.strings.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void DeleteKey(string key)
        {
            var prefs = Prefs;
            prefs.ints.Remove(key);
            prefs.floats.Remove(key);
            prefs.strings.Remove(key);
        }

        public static void Save()
        {
            // Values reach the file only through this call; Unity also writes its preferences by
            // itself when the application quits, which this stub does not do.
            if (s_store == null)
                return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_store, Formatting.Indented));
        }

        /// <summary>Forgets the values read or set since the last load (Host.Reset).</summary>
        internal static void ClearCache()
        {
            s_store = null;
        }
    }
}
