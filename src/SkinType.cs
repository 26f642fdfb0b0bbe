// The names are also the prefs keys of the chosen skin of each type.
public enum SkinType
{
    /// <summary>
    /// ERROR is value 0, so default(SkinType) is ERROR.
    /// </summary>
    ERROR,
    SMASH,
    SOUND,
    SPAWN,
    MATERIAL
}
