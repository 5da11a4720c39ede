// Stand-in for UnityEngine.PlayerPrefs: ints, floats and strings kept apart, in one JSON file (filePath; null = memory only).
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

        static Store store = new Store();
        static string path;

        // Setting it loads that file, or starts empty when there is none.
        public static string filePath
        {
            get => path;
            set
            {
                path = value;
                store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => store.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; Write(); }
        public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; Write(); }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; Write(); }

        public static bool HasKey(string key) => store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);

        public static void DeleteKey(string key) { Remove(key); Write(); }

        public static void DeleteAll() { store = new Store(); Write(); }

        static void Remove(string key)
        {
            store.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
        }

        /// <summary>
        /// Every set or delete rewrites the whole file at once, unlike Unity, which keeps changes
        /// in memory until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Write()
        {
            if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(store));
        }
    }
}
