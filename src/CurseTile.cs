/*
 * Represents a purple tile that is either a curse or a blessing, chosen by one flag. The flag sets
 * its type and its name prefix, and the name ends with the upgrade's value truncated to an
 * integer.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CurseTile : PurpleTile
{
    public bool isCurse;

    public CurseTile(int sequenceNumber, Upgrade upgrade, bool isCurse) : base(sequenceNumber, upgrade)
    {
        this.isCurse = isCurse;
    }

    public override bool PauseGeneration()
    {
        return false;
    }
    public override string GetTileName()
    {
        if(isCurse)
            return "CURSE TILE | " + (int)upgrade.value;

        return "BLESSING TILE | " + (int)upgrade.value;
    }

    public override TileType GetTileType()
    {
        if(isCurse)
            return TileType.CURSE;

        return TileType.BLESSING;
    }
}
