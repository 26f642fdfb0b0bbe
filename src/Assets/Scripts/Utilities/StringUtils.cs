// Fills the placeholders {key}, {key%}, {tileType} and {rarity} of the upgrade texts.
public static class StringUtils
{
    /// <summary>
    /// Each method swaps one placeholder for display text: with value 0.25, FormatDescription
    /// writes ToNumString of 25 plus "%" for {key%} and ToNumString of 0.25 for {key}.
    /// FormatTileType and FormatRarity use ToName, which lowercases an enum name, turns underscores
    /// into spaces and capitalises the first letter (MAYHEM_TIMED would read "Mayhem timed");
    /// TileType.ALL is shown as "Light and Dark" instead.
    /// </summary>
    public static string FormatDescription(string text, float value, string key)
    {
        return text
            .Replace("{" + key + "%}", (value * 100f).ToNumString() + "%")
            .Replace("{" + key + "}", value.ToNumString());
    }

    public static string FormatTileType(string text, TileType tileType)
    {
        string tileTypeString = tileType == TileType.ALL ? "Light and Dark" : ToName(tileType.ToString());
        return text.Replace("{tileType}", tileTypeString);
    }

    public static string FormatRarity(string text, Rarity rarity)
    {
        return text.Replace("{rarity}", ToName(rarity.ToString()));
    }

    private static string ToName(string enumName)
    {
        string name = enumName.Replace('_', ' ').ToLower();
        return char.ToUpper(name[0]) + name.Substring(1);
    }
}
