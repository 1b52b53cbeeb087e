// Stand-in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.json in the data folder (see Application:
// UNITY_DATA_PATH, default the working folder). Loaded on first use, written on Save().
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        /// <summary>
        /// The lock lets any thread read and write prefs here, whereas Unity's PlayerPrefs calls
        /// may only be made from the main thread and throw otherwise.
        /// </summary>
        private static readonly object gate = new object();
        private static Dictionary<string, object> prefs;

        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = Load();
                return prefs;
            }
        }

        private static string FilePath()
        {
            return Path.Combine(Application.DataFolder(), FileName);
        }

        /// <summary>Reads the file: JSON integers are ints, other numbers floats, strings strings.</summary>
        private static Dictionary<string, object> Load()
        {
            var map = new Dictionary<string, object>();
            string path = FilePath();
            if (!File.Exists(path))
                return map;
            JObject root = JObject.Parse(File.ReadAllText(path));
            foreach (var p in root.Properties())
            {
                switch (p.Value.Type)
                {
                    case JTokenType.Integer: map[p.Name] = p.Value.Value<int>(); break;
                    case JTokenType.Float: map[p.Name] = p.Value.Value<float>(); break;
                    case JTokenType.String: map[p.Name] = p.Value.Value<string>(); break;
                }
            }
            return map;
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                object v;
                if (Prefs.TryGetValue(key, out v) && v is T)
                    return (T)v;
                return defaultValue;
            }
        }

        private static void Set(string key, object value)
        {
            lock (gate)
            {
                Prefs[key] = value;
            }
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }

        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                return Prefs.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                Prefs.Remove(key);
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                Prefs.Clear();
            }
        }

        /// <summary>Writes every key to PlayerPrefs.json.</summary>
        public static void Save()
        {
            // Unity also writes the prefs out by itself when the application quits; here they
            // reach PlayerPrefs.json only when Save is called.
            lock (gate)
            {
                var root = new JObject();
                foreach (var kv in Prefs)
                    root[kv.Key] = JToken.FromObject(kv.Value);
                File.WriteAllText(FilePath(), root.ToString(Formatting.Indented));
            }
        }
    }
}
