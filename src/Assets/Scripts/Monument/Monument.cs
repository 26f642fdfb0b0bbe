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
        foreach (List<Block> path in paths)
        {
            foreach (Block block in path)
            {
                if (block != null && block.GetTile() != null)
                {
                    tiles.Add(block.GetTile());
                }
            }
        }
        return tiles;
    }

    public Vector3 GetAveragePathsPosition()
    {
        Vector3 sum = Vector3.zero;
        int count = 0;
        foreach (List<Block> path in paths)
        {
            if (path.Count > 0 && path[0] != null)
            {
                sum += path[0].transform.position;
                count++;
            }
        }
        if (count == 0)
        {
            return transform.position;
        }
        return sum / count;
    }
}
