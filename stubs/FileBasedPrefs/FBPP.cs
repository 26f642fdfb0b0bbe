// Stand-in for the File Based Player Prefs package (FBPP, FileBasedPrefs), and the typed key/value file that it and PlayerPrefs keep: JSON under Application.persistentDataPath, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using FileBasedPrefs;
using UnityEngine;

/// <summary>
/// FBPP keeps one PrefsFile: Start or the first call creates it under the configured name, later
/// Start calls keep it, and Host.OnReset drops it so the next call reads the file again. A value
/// read back under a type other than the one it was stored with gives the default.
/// </summary>
public class FBPPConfig
{
    public string SaveFileName = "save.txt";
}

namespace FileBasedPrefs
{
    // Typed values by key (key -> [type, value]) in the file of that name.
    internal class PrefsFile
    {
        readonly string name;
        Dictionary<string, string[]> values;

        internal PrefsFile(string name) { this.name = name; }

        string FilePath => Path.Combine(Application.persistentDataPath, name);

        Dictionary<string, string[]> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string[]>();
                try { if (File.Exists(FilePath)) values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? values; }
                catch (Exception e) { Console.Error.WriteLine(name + ": " + e.Message); }
                return values;
            }
        }

        void Put(string key, string type, string value) { Values[key] = new[] { type, value }; Save(); }
        string Read(string key, string type) => Values.TryGetValue(key, out string[] v) && v.Length == 2 && v[0] == type ? v[1] : null;

        internal void SetInt(string key, int value) => Put(key, "int", value.ToString(CultureInfo.InvariantCulture));
        internal void SetFloat(string key, float value) => Put(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        internal void SetString(string key, string value) => Put(key, "string", value ?? "");

        internal int GetInt(string key, int defaultValue)
        {
            string v = Read(key, "int");
            return v != null && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        internal float GetFloat(string key, float defaultValue)
        {
            string v = Read(key, "float");
            return v != null && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }

        internal string GetString(string key, string defaultValue) => Read(key, "string") ?? defaultValue;

        internal void DeleteAll() { Values.Clear(); Save(); }

        internal void Save()
        {
            try { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
            catch (Exception e) { Console.Error.WriteLine(name + ": " + e.Message); }
        }

        /// Forgets the values read, so that the next use reads the file again.
        internal void Forget() => values = null;
    }
}

public static class FBPP
{
    static PrefsFile file;
    static PrefsFile Prefs => file ??= new PrefsFile(new FBPPConfig().SaveFileName);

    static FBPP() { Host.OnReset += () => file = null; }

    /// Starts FBPP with its config; does nothing when already started.
    public static void Start(FBPPConfig config) => file ??= new PrefsFile(config.SaveFileName);

    public static void SetInt(string key, int value) => Prefs.SetInt(key, value);
    public static void SetFloat(string key, float value) => Prefs.SetFloat(key, value);
    public static void SetString(string key, string value) => Prefs.SetString(key, value);
    public static int GetInt(string key, int defaultValue = 0) => Prefs.GetInt(key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0f) => Prefs.GetFloat(key, defaultValue);
    public static string GetString(string key, string defaultValue = "") => Prefs.GetString(key, defaultValue);
    public static void DeleteAll() => Prefs.DeleteAll();
    public static void Save() => Prefs.Save();
}
