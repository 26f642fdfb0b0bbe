// Fills the placeholders of the upgrade and relic texts (Upgrade.description / valueDescription):
//   {val}   the upgrade's value              {val%}   the value as a percent (0.25 -> "25%")
//   {prob}  the upgrade's probability        {prob%}  the probability as a percent (0.25 -> "25%")
//   {cond}  a relic's conditionValue         {cond%}  the condition value as a percent
//   {tileType}  the tile type ("Light", "Dark", ...; ALL -> "Light and Dark")
//   {rarity}    the rarity ("Common", "Rare", ...)
// Numbers are written with up to two decimals ("2", "1.5", "0.25").
public static class StringUtils
{
    public static string FormatDescription(string text, float value, string key)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        return text
            .Replace("{" + key + "%}", (value * 100f).ToNumString() + "%")
            .Replace("{" + key + "}", value.ToNumString());
    }

    public static string FormatTileType(string text, TileType tileType)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        string tileTypeString = tileType == TileType.ALL ? "Light and Dark" : ToName(tileType.ToString());
        return text.Replace("{tileType}", tileTypeString);
    }

    public static string FormatRarity(string text, Rarity rarity)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        return text.Replace("{rarity}", ToName(rarity.ToString()));
    }

    // "POWER_UP" -> "Power up"
    private static string ToName(string enumName)
    {
        string name = enumName.Replace('_', ' ').ToLower();
        return char.ToUpper(name[0]) + name.Substring(1);
    }
}
