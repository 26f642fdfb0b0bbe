/// <summary>
/// A Monument subtype that MonumentManager treats as a fork between two options.
/// </summary>
public class SplitMonument : Monument
{
}
