/*
 * Defines the tile kinds and a serializable base tile that stores a sequence position and a value.
 * The base tile exposes virtual name, type and generation-pause hooks for subclasses.
 */
using System;
using UnityEngine;

public enum TileType
{
    /// <summary>
    /// NONE is -1 so that PAPER begins the numbered kinds at 0.
    /// </summary>
    NONE = -1,
    PAPER, STONE, SCISSORS, ROCK,
    LIGHT, FIRE, WIND, WATER, PLANT,
    METAL, TIME, PLAIN, GOLD, SILVER, HIGHLIGHT, SIGN, POWER_UP, FAN, SCULPTURE,
    MULTIPLY, BONUS, MULTICOLORED, FILL, YELLOW, PURPLE, WHITE, ROLL, CURSE, BLESSING, DARK, ALL, ENERGY, REFRESH, SPLIT

}

[System.Serializable]
public class Tile
{
    [SerializeField]
    public int sequenceNumber;

    [SerializeField]
    public long value;

    public Tile(int sequenceNumber)
    {
        this.sequenceNumber = sequenceNumber;
    }
    public override string ToString()
    {
        // For example, a NormalTile at position 4 of type LIGHT with value 12 gives "4-LIGHT: 12".
        return sequenceNumber + "-" + GetTileName() + ": " + value;
    }
    public virtual string GetTileName()
    {
        return "";
    }

    public virtual bool PauseGeneration()
    {
        return false;
    }


    public virtual TileType GetTileType()
    {
        return TileType.NONE;
    }
}
