/*
 * Holds a monument's display data and its paths. GetTiles collects the tile of every block on
 * every path, and GetAveragePathsPosition averages the positions of each path's first block.
 */
using System.Collections.Generic;
using UnityEngine;

public class Monument : MonoBehaviour
{
    public string monumentName;
    public Sprite icon;
    public Rarity rarity;
    public List<MonumentPath> paths = new List<MonumentPath>();

    public List<Tile> GetTiles()
    {
        List<Tile> tiles = new List<Tile>();
        // Each MonumentPath converts implicitly to its blocks list, so it can be read here as a
        // List<Block>.
        foreach (List<Block> path in paths)
        {
            foreach (Block block in path)
            {
                tiles.Add(block.GetTile());
            }
        }
        return tiles;
    }

    public Vector3 GetAveragePathsPosition()
    {
        Vector3 sum = Vector3.zero;
        foreach (List<Block> path in paths)
        {
            sum += path[0].transform.position;
        }
        return sum / paths.Count;
    }
}
