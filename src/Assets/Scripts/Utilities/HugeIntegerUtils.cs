/// <summary>
/// Static wrappers that save a long through HugeInteger and read it back from its two FBPP halves.
/// Reading returns notFoundValue only when the lower half was never stored, because a stored -1
/// makes lowerBits -1 rather than 0. For example, a lower half of 1 and an upper half of 5 read
/// back as 5 * 2^32 + 1.
/// </summary>
public static class HugeIntegerUtils
{
    public static void SetHugeInteger(string key, HugeInteger huge)
    {
        huge.SetHugeInteger(key);
    }

    public static void SetHugeInteger(string key, long value)
    {
        HugeInteger huge = new HugeInteger(value);
        SetHugeInteger(key, huge);
    }

    public static HugeInteger GetHugeInteger(string key, long notFoundValue = 0)
    {
        int lowerBits = FBPP.GetInt(key + "_LOWER", 0);
        int upperBits = FBPP.GetInt(key + "_UPPER", 0);
        if (FBPP.GetInt(key + "_LOWER", -1) == -1 && lowerBits == 0)
        {
            return new HugeInteger(notFoundValue);
        }
        return new HugeInteger(HugeInteger.GetLongByBits(lowerBits, upperBits));
    }

    public static long GetLong(string key, long notFoundValue)
    {
        return GetHugeInteger(key, notFoundValue).value;
    }
}
