/*
 * A tile holding an upgrade. Unlike the base tile, it pauses generation, which subclasses may
 * override.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UpgradeTile : Tile
{
    [SerializeField]
    public Upgrade upgrade;
    

    public UpgradeTile(int sequenceNumber, Upgrade upgrade) : base(sequenceNumber)
    {
        this.upgrade = upgrade;
    }


    public override bool PauseGeneration()
    {
        return true;
    }
}
