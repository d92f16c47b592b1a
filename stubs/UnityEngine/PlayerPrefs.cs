// Stand-in for UnityEngine.PlayerPrefs (Unity engine is not available here): a JSON file (PlayerPrefs.FilePath)
// written on every change and read at start (lazily, and again on Engine.Reset), so progress survives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string s_FilePath = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") is string e && e.Length > 0 ? e : "PlayerPrefs.json";
        static Dictionary<string, object> s_Data;

        /// <summary>Stand-in setting: the file (default: env UNITY_PLAYERPREFS, else PlayerPrefs.json in the working folder). Setting it re-reads.</summary>
        public static string FilePath
        {
            get => s_FilePath;
            set { s_FilePath = value; s_Data = null; }
        }

        internal static void Reload() => s_Data = null;

        static Dictionary<string, object> Data
        {
            get
            {
                if (s_Data != null) return s_Data;
                s_Data = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(s_FilePath))
                    {
                        var obj = JObject.Parse(File.ReadAllText(s_FilePath));
                        foreach (var p in obj.Properties())
                        {
                            switch (p.Value.Type)
                            {
                                case JTokenType.Integer: s_Data[p.Name] = (int)(long)p.Value; break;
                                case JTokenType.Float: s_Data[p.Name] = (float)(double)p.Value; break;
                                case JTokenType.String: s_Data[p.Name] = (string)p.Value; break;
                            }
                        }
                    }
                }
                catch (Exception ex) { Debug.LogError("PlayerPrefs: cannot read " + s_FilePath + ": " + ex.Message); }
                return s_Data;
            }
        }

        static void Write()
        {
            var obj = new JObject();
            foreach (var kv in Data)
            {
                switch (kv.Value)
                {
                    case int i: obj[kv.Key] = i; break;
                    case float f: obj[kv.Key] = new JValue((double)f); break;
                    case string s: obj[kv.Key] = s; break;
                }
            }
            try
            {
                var dir = Path.GetDirectoryName(Path.GetFullPath(s_FilePath));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllText(s_FilePath, obj.ToString(Formatting.Indented));
            }
            catch (Exception ex) { Debug.LogError("PlayerPrefs: cannot write " + s_FilePath + ": " + ex.Message); }
        }

        /// <summary>
        /// Each setter rewrites the whole file at once, whereas Unity keeps changes in memory and
        /// writes them to disk on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Data[key] = value; Write(); }
        public static void SetFloat(string key, float value) { Data[key] = value; Write(); }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; Write(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void Save() => Write();
    }
}
