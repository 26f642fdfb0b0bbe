// Stand-in for Unity Visual Scripting's string helpers (Unity.VisualScripting). Plain: the two string functions the game uses.
using System;

namespace Unity.VisualScripting
{
    public static class StringUtility
    {
        public static string FirstCharacterToUpper(this string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            return char.ToUpperInvariant(s[0]) + s.Substring(1);
        }

        public static bool ContainsInsensitive(this string haystack, string needle) =>
            haystack.IndexOf(needle, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
