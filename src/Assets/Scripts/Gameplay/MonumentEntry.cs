// A monument of the JOURNEY mode and where it stands (GameModeManager.journeyMonumentEntries).
[System.Serializable]
public class MonumentEntry
{
    public Monument monument;
    /// <summary>
    /// Serialized with its monument; both are set in the inspector.
    /// </summary>
    public int position;
}
