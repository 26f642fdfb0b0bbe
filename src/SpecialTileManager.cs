/*
 * Finds the nearest upcoming special tile after a sequence number. The only candidates at present
 * are the current monument's tiles: the nearest one is added to a list, and that list is then
 * narrowed to its closest entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialTileManager : MonoBehaviour
{
    public Tile GetNextSpecialTile(int currentTile)
    {
        List<Tile> tileList = new List<Tile>();

        Tile monumentTile = GetNextMonumentTile(currentTile);
        
        // A null result here means the monument has no tile after currentTile, and the list stays
        // empty.
        if(monumentTile != null)
            tileList.Add(monumentTile);

        return GetClosestTileFromList(currentTile, tileList);
    }

    public Tile GetNextMonumentTile(int currentTile)
    {
        return GetClosestTileFromList(currentTile, GameManager.instance.monumentManager.GetCurrentMonument().GetTiles());
        
    }

    /// <summary>
    /// Returns the tile with the smallest sequenceNumber strictly greater than currentTile, or null
    /// if none exists. For example, with current 5 and tiles 3, 9, 7, it returns 7; on equal
    /// numbers the first one wins.
    /// </summary>
    public Tile GetClosestTileFromList(int currentTile, List<Tile> tiles)
    {
        Tile nextTile = null;

        foreach(Tile tile in tiles)
        {
            if(nextTile == null)
            {
                if(tile.sequenceNumber > currentTile)
                    nextTile = tile;
            }
            else
            {
                if(tile.sequenceNumber > currentTile && tile.sequenceNumber < nextTile.sequenceNumber)
                {
                    nextTile = tile;
                }
            }
        }

        return nextTile;
    }
}
