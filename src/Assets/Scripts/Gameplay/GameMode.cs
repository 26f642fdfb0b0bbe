// In unlock order: gameMode + 1 is the next mode. Names are also the per-mode win count keys.
public enum GameMode
{
    /// <summary>
    /// Order is relied on: any mode above STANDARD counts as 2500 tiles.
    /// </summary>
    STANDARD,
    JOURNEY,
    MAYHEM,
    MAYHEM_TIMED
}
