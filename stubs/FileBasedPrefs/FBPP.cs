// Stand-in for the File Based Player Prefs package (FBPP, FileBasedPrefs). Plain: typed values in a JSON file under Application.persistentDataPath, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using FileBasedPrefs;
using UnityEngine;

public class FBPPConfig
{
    public string SaveFileName = "save.txt";
}

namespace FileBasedPrefs
{
    // The save file: typed values by key, as JSON.
    internal static class FBPPFile
    {
        internal static Dictionary<string, string[]> Load(string path)
        {
            try
            {
                if (File.Exists(path)) return JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) ?? new Dictionary<string, string[]>();
            }
            catch (Exception e) { Console.Error.WriteLine("FBPP: " + e.Message); }
            return new Dictionary<string, string[]>();
        }

        internal static void Save(string path, Dictionary<string, string[]> values)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonSerializer.Serialize(values));
            }
            catch (Exception e) { Console.Error.WriteLine("FBPP: " + e.Message); }
        }
    }
}

public static class FBPP
{
    static FBPPConfig config;
    static Dictionary<string, string[]> values;   // key -> [type, value]

    static FBPP() { Host.OnReset += () => { config = null; values = null; }; }

    /// Starts FBPP with its config; does nothing when already started.
    public static void Start(FBPPConfig fbppConfig)
    {
        if (config != null) return;
        config = fbppConfig ?? new FBPPConfig();
        values = null;
    }

    static string FilePath => Path.Combine(Application.persistentDataPath, (config ?? new FBPPConfig()).SaveFileName);

    static Dictionary<string, string[]> Values
    {
        get
        {
            if (values != null) return values;
            if (config == null) config = new FBPPConfig();
            return values = FBPPFile.Load(FilePath);
        }
    }

    static void Put(string key, string type, string value) { Values[key] = new[] { type, value }; Save(); }
    static string Read(string key, string type) => Values.TryGetValue(key, out string[] v) && v.Length == 2 && v[0] == type ? v[1] : null;

    public static void SetInt(string key, int value) => Put(key, "int", value.ToString(CultureInfo.InvariantCulture));
    public static void SetFloat(string key, float value) => Put(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
    public static void SetString(string key, string value) => Put(key, "string", value ?? "");

    public static int GetInt(string key, int defaultValue = 0)
    {
        string v = Read(key, "int");
        return v != null && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        string v = Read(key, "float");
        return v != null && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
    }

    public static string GetString(string key, string defaultValue = "") => Read(key, "string") ?? defaultValue;

    public static bool HasKey(string key) => Values.ContainsKey(key);

    public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

    public static void DeleteAll() { Values.Clear(); Save(); }

    public static void Save() => FBPPFile.Save(FilePath, Values);
}
