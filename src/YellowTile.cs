/*
 * An upgrade tile of the YELLOW type, named after its upgrade, that keeps the inherited generation
 * pause.
 */
using System;
using UnityEngine;

[System.Serializable]
public class YellowTile : UpgradeTile
{
    public YellowTile(int sequenceNumber, Upgrade upgrade) : base(sequenceNumber, upgrade)
    {
        this.upgrade = upgrade;
    }

    public override string GetTileName()
    {
        return "YELLOW | " + upgrade.name;
    }

    public override TileType GetTileType()
    {
        return TileType.YELLOW;
    }
}
