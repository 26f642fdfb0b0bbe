/*
 * Extension helpers for HUD text and colours: number formatting, alpha changes on UI graphics, and
 * approximate colour comparison.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class UIExtensions
{
    public static string ToNumString(this int value)
    {
        // "0.##" with the invariant culture keeps at most two decimals, drops trailing zeros and
        // always uses a dot: 2.50f gives "2.5", 3 gives "3".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    public static string ToNumString(this float value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    public static string ToIntString(this float value)
    {
        // Rounds up, so 2.1 gives "3".
        return Mathf.CeilToInt(value).ToString();
    }

    /// <summary>
    /// Returns the same graphic so calls can be chained.
    /// </summary>
    public static T SetAlpha<T>(this T g, float newAlpha) where T : Graphic
    {
        var color = g.color;
        color.a = newAlpha;
        g.color = color;
        return g;
    }

    // floating point stuff
    public static bool IsEqualTo(this Color me, Color other)
    {
        // Each channel is compared with Mathf.Approximately rather than ==.
        return Mathf.Approximately(me.r, other.r) &&
               Mathf.Approximately(me.g, other.g) &&
               Mathf.Approximately(me.b, other.b) &&
               Mathf.Approximately(me.a, other.a);
    }
}
