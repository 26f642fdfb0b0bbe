// Stand-in for Unity's PlayerPrefs and Resources (UnityEngine). Plain: prefs in playerprefs.json, the same typed key/value file as FBPP's (FBPP.cs), resources are what Host.RegisterResource registered.
using System.Collections.Generic;
using FileBasedPrefs;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly PrefsFile file = new PrefsFile("playerprefs.json");

        public static void SetInt(string key, int value) => file.SetInt(key, value);
        public static void SetFloat(string key, float value) => file.SetFloat(key, value);
        public static void SetString(string key, string value) => file.SetString(key, value);
        public static int GetInt(string key, int defaultValue) => file.GetInt(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => file.GetFloat(key, defaultValue);
        public static string GetString(string key, string defaultValue) => file.GetString(key, defaultValue);
        internal static void ResetCache() => file.Forget();
    }

    public static class Resources
    {
        static string Norm(string p) => (p ?? "").Trim('/');

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var l = new List<T>();
            foreach (var (p, asset) in Host.resources)
            {
                if (Norm(p) != Norm(path) || !Object.Alive(asset)) continue;
                if (asset is T t) l.Add(t);
                else if (asset is GameObject go && go.GetComponent(typeof(T)) is T c) l.Add(c);
            }
            return l.ToArray();
        }
    }
}
