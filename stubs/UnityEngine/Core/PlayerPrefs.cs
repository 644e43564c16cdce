// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not available here): kept in playerprefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Store Data
        {
            get
            {
                var file = FilePath;
                if (store == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    store = null;
                    if (File.Exists(file))
                    {
                        try
                        {
                            store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file));
                        }
                        catch (JsonException)
                        {
                        }
                    }
                    store = store ?? new Store();
                }
                return store;
            }
        }

        static void Write()
        {
            var s = Data;
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s));
        }

        static void Remove(string key)
        {
            var d = Data;
            d.ints.Remove(key);
            d.floats.Remove(key);
            d.strings.Remove(key);
        }

        /// <summary>
        /// Every Set, DeleteKey and DeleteAll call writes the file at once here, whereas Unity
        /// writes to disk only on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Write(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Write(); }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; Write(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Data.floats.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out var v) ? v : defaultValue; }

        public static bool HasKey(string key)
        {
            var d = Data;
            return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key) { Remove(key); Write(); }

        public static void DeleteAll()
        {
            var d = Data;
            d.ints.Clear();
            d.floats.Clear();
            d.strings.Clear();
            Write();
        }

        public static void Save() { Write(); }

        internal static void Reset()
        {
            store = null;
            loadedFrom = null;
        }
    }
}
