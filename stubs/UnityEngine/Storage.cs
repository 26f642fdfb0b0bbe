// Stand-in for Unity's PlayerPrefs and Resources (UnityEngine). Plain: prefs in a JSON file under persistentDataPath, resources are what Host.RegisterResource registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> ["int"|"float"|"string", value]
        static Dictionary<string, string[]> values;
        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string[]>();
                try { if (System.IO.File.Exists(File)) values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(System.IO.File.ReadAllText(File)) ?? values; }
                catch (Exception e) { Console.Error.WriteLine("PlayerPrefs: " + e.Message); }
                return values;
            }
        }

        static void Put(string key, string type, string value) { Values[key] = new[] { type, value }; Save(); }
        static string Read(string key, string type) => Values.TryGetValue(key, out var v) && v.Length == 2 && v[0] == type ? v[1] : null;

        public static void SetInt(string key, int value) => Put(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Put(key, "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Put(key, "string", value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { var v = Read(key, "int"); return v != null && int.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var i) ? i : defaultValue; }
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) { var v = Read(key, "float"); return v != null && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue; }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Read(key, "string") ?? defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            try { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values)); }
            catch (Exception e) { Console.Error.WriteLine("PlayerPrefs: " + e.Message); }
        }
        internal static void ResetCache() => values = null;
    }

    public static class Resources
    {
        static string Norm(string p) => (p ?? "").Trim('/');

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var l = new List<T>();
            foreach (var o in LoadAll(path, typeof(T))) l.Add((T)o);
            return l.ToArray();
        }
        public static Object[] LoadAll(string path, Type type)
        {
            var l = new List<Object>();
            foreach (var (p, asset) in Host.resources)
            {
                if (Norm(p) != Norm(path) || !Object.Alive(asset)) continue;
                var o = Match(asset, type);
                if (o != null) l.Add(o);
            }
            return l.ToArray();
        }
        static Object Match(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
    }
}
