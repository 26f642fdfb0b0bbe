using UnityEngine;

public class Rank : ScriptableObject
{
    public string rankName;

    public Sprite emblemIcon;

    // Account level at which this rank is reached (the first rank: level 1).
    public int levelRequired;
}
