// Stand-in for Facepunch.Steamworks (Steamworks, Steamworks.Data). Plain: Steam is never running; stats live in memory; the UI language comes from LANG.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamClient
    {
        public static void Init(uint appid, bool asyncCallbacks = true)
        {
            throw new Exception("Steam is not running");
        }

        public static void Shutdown() { }
    }

    public static class SteamUtils
    {
        /// "japanese" when the LANG environment variable starts with "ja", else "english".
        public static string SteamUILanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("ja", StringComparison.OrdinalIgnoreCase) ? "japanese" : "english";
            }
        }
    }

    public static class SteamUserStats
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        static SteamUserStats() { Host.OnReset += () => ints.Clear(); }

        public static bool StoreStats() => true;
    }
}

namespace Steamworks.Data
{
    public struct Stat
    {
        public string Name { get; }
        public Stat(string name) { Name = name; }

        public int GetInt() => SteamUserStats.ints.TryGetValue(Name, out int v) ? v : 0;
        public bool Set(int val) { SteamUserStats.ints[Name] = val; return true; }
    }
}
