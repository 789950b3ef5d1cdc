// Stand-in for UnityEngine's PlayerPrefs, kept as JSON in a file under Application.persistentDataPath (the Unity engine is not here).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Invalidate()
        {
            store = null;
        }

        static Store Data
        {
            get
            {
                string path = FilePath;
                // Reloads from disk whenever persistentDataPath changes, so values that were set
                // but not saved under the old folder are dropped.
                if (store == null || loadedFrom != path)
                {
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                    loadedFrom = path;
                }
                return store;
            }
        }

        static void Remove(string key)
        {
            Data.strings.Remove(key);
            Data.ints.Remove(key);
            Data.floats.Remove(key);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.strings[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.ints[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.floats[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Data.strings.ContainsKey(key) || Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
        }

        public static void DeleteAll()
        {
            Data.strings.Clear();
            Data.ints.Clear();
            Data.floats.Clear();
        }

        public static void Save()
        {
            string path = FilePath;
            Store data = Data;
            File.WriteAllText(path, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
