/// <summary>
/// Splits a long into two int halves stored in FBPP as key_LOWER and key_UPPER. GetLongByBits
/// rejoins them, reading the lower half as uint so it is not sign-extended.
/// </summary>
public class HugeInteger
{
    public int lowerBits;

    public int upperBits;

    public long value;

    public HugeInteger(long value)
    {
        this.value = value;
        lowerBits = (int)(value & 0xFFFFFFFFu);
        upperBits = (int)((value >> 32) & 0xFFFFFFFFu);
    }

    public void SetHugeInteger(string key)
    {
        FBPP.SetInt(key + "_LOWER", lowerBits);
        FBPP.SetInt(key + "_UPPER", upperBits);
    }

    public static long GetLongByBits(int lowerBits, int upperBits)
    {
        return ((long)upperBits << 32) | (uint)lowerBits;
    }
}
