// Stand-in for UnityEngine.PlayerPrefs: real key/value storage kept in one JSON file, the path
// from the environment variable PLAYERPREFS_FILE (else playerprefs.json in the working folder),
// written on Save and on quit.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JValue> values;

        internal static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p.Length > 0 ? p : "playerprefs.json";

        static Dictionary<string, JValue> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }

        /// <summary>Reads the file again, dropping what was not saved (as a restart of the app does).</summary>
        internal static void Reload()
        {
            values = new Dictionary<string, JValue>();
            if (!File.Exists(FilePath)) return;
            var obj = JObject.Parse(File.ReadAllText(FilePath));
            foreach (var p in obj.Properties()) values[p.Name] = (JValue)p.Value;
        }

        internal static string Json()
        {
            var obj = new JObject();
            foreach (var kv in Values) obj[kv.Key] = kv.Value;
            return obj.ToString(Formatting.Indented);
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, Json());
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? v.Value<int>() : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.Type == JTokenType.Float ? v.Value<float>() : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.Type == JTokenType.String ? v.Value<string>() : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = new JValue(value);

        public static void SetFloat(string key, float value) => Values[key] = new JValue((double)value);

        public static void SetString(string key, string value) => Values[key] = new JValue(value ?? "");

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void DeleteAll() => Values.Clear();
    }
}
