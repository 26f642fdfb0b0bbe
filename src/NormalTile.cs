/*
 * Represents a plain tile whose type is fixed at construction. Its name is that type's enum name,
 * and it keeps the base tile's non-pausing generation.
 */
using System;
using UnityEngine;

[System.Serializable]
public class NormalTile : Tile
{
    [SerializeField]
    public TileType tileType;

    public NormalTile(int sequenceNumber, long value, TileType tileType) : base(sequenceNumber)
    {
        this.value = value;
        this.tileType = tileType;
    }

    public override string GetTileName()
    {
        return tileType.ToString();
    }

    public override TileType GetTileType()
    {
        return tileType;
    }
}
