// Keys of the per-mode win counts that GameManager.WinGame stores.
public enum Unlocks
{
    /// <summary>
    /// Names must match GameMode names, since WinGame writes those keys.
    /// </summary>
    STANDARD,
    JOURNEY,
    MAYHEM
}
