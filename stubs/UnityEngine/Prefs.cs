// Stand-in for UnityEngine.PlayerPrefs (Unity is not available here): kept in memory, read from
// <persistentDataPath>/playerprefs.json on first use and written there by Save (and at quit).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds preferences in a dictionary loaded from JSON on first access: integers as int, floats
    /// as float, other tokens as string. A getter gives its default when the key is missing or
    /// holds another type, and Save writes only after a load.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var kv in JObject.Parse(File.ReadAllText(FilePath)))
                        {
                            values[kv.Key] = kv.Value.Type == JTokenType.Integer ? kv.Value.Value<int>()
                                : kv.Value.Type == JTokenType.Float ? kv.Value.Value<float>()
                                : (object)kv.Value.Value<string>();
                        }
                    }
                }
                return values;
            }
        }

        internal static void Unload()
        {
            values = null;
        }

        static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void Save()
        {
            if (values != null)
            {
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }
    }
}
