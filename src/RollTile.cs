/*
 * A purple tile of the ROLL type. Unlike its upgrade-tile bases, it does not pause generation, and
 * it names itself by its upgrade's value cut to an integer.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RollTile : PurpleTile
{
    public RollTile(int sequenceNumber, Upgrade upgrade) : base(sequenceNumber, upgrade)
    {

    }

    public override bool PauseGeneration()
    {
        return false;
    }
    public override string GetTileName()
    {
        return "ROLL TILE | " + (int)upgrade.value;
    }

    public override TileType GetTileType()
    {
        return TileType.ROLL;
    }
}
