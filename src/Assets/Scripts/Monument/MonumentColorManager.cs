using System.Collections.Generic;
using UnityEngine;

public class MonumentColorManager : MonoBehaviour
{
    public List<TileTypeTextColorBehavior> tileTypeTextColorBehaviors = new List<TileTypeTextColorBehavior>();
    public float cameraOffset;

    private UpgradeMonument coloredMonument;

    public TileTypeTextColorBehavior GetTileTypeTextColorBehavior(TileType tileType)
    {
        foreach (TileTypeTextColorBehavior behavior in tileTypeTextColorBehaviors)
        {
            if (behavior.tileType == tileType)
            {
                return behavior;
            }
        }
        return new TileTypeTextColorBehavior(tileType);
    }

    // When the road reaches another UpgradeMonument's stretch, the next tiles take its colours.
    public void Update()
    {
        UpgradeMonument monument = GameManager.instance.monumentManager.GetCurrentMonument() as UpgradeMonument;
        if (monument == null || monument == coloredMonument)
        {
            return;
        }
        coloredMonument = monument;

        BlockManager blockManager = GameManager.instance.blockManager;
        if (blockManager.lightMaterial != null && monument.lightColor != null)
        {
            blockManager.lightMaterial = new Material(blockManager.lightMaterial);
            ToonColor.Set(monument.lightColor, blockManager.lightMaterial);
        }
        if (blockManager.darkMaterial != null && monument.darkColor != null)
        {
            blockManager.darkMaterial = new Material(blockManager.darkMaterial);
            ToonColor.Set(monument.darkColor, blockManager.darkMaterial);
        }
    }
}
