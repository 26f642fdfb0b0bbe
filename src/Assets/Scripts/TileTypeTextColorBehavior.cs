/*
 * Serializable per-tile-type settings pairing a TileType with a black-text choice and a tweening
 * flag.
 */
using UnityEngine;

[System.Serializable]
public class TileTypeTextColorBehavior
{
    [SerializeField]
    public bool useBlackText;
    [SerializeField]
    public TileType tileType;
    [SerializeField]
    public bool isTweening;
    
    public TileTypeTextColorBehavior(TileType tileType) {
        this.tileType = tileType;
    }
}
