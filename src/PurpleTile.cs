/*
 * An upgrade tile named after its upgrade. It inherits UpgradeTile's generation pause and the base
 * NONE tile type.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PurpleTile : UpgradeTile
{

    public PurpleTile(int sequenceNumber, Upgrade upgrade) : base(sequenceNumber, upgrade)
    {

    }
    public override string GetTileName()
    {
        return "PURPLE TILE | " + upgrade.name;
    }
}
