// Stand-in for UnityEngine.PlayerPrefs (Unity engine): int, float and string keys kept in Application.persistentDataPath/PlayerPrefs.json, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        // Read from disk on first use, and again when the save folder changed.
        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values == null || s_LoadedFrom != path)
                {
                    s_Values = new Dictionary<string, object>();
                    s_LoadedFrom = path;
                    if (File.Exists(path))
                    {
                        JObject json = JObject.Parse(File.ReadAllText(path));
                        foreach (JProperty p in json.Properties())
                        {
                            if (p.Value.Type == JTokenType.Integer)
                            {
                                s_Values[p.Name] = p.Value.Value<int>();
                            }
                            else if (p.Value.Type == JTokenType.Float)
                            {
                                s_Values[p.Name] = p.Value.Value<float>();
                            }
                            else if (p.Value.Type == JTokenType.String)
                            {
                                s_Values[p.Name] = p.Value.Value<string>();
                            }
                        }
                    }
                }
                return s_Values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Unity keeps changes in memory until Save or quit; here every change is written to
            // disk at once.
            Save();
        }

        private static object Get(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v = Get(key);
            return v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void Save()
        {
            Dictionary<string, object> values = Values;
            File.WriteAllText(s_LoadedFrom, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        internal static void ResetCache()
        {
            s_Values = null;
            s_LoadedFrom = null;
        }
    }
}
