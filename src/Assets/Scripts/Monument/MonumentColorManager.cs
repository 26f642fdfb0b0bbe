/*
 * Holds the per-tile-type text colour settings and recolours blocks when a monument appears. When
 * an UpgradeMonument spawns, the block manager's light and dark materials are replaced with copies
 * tinted in that monument's two colours. Any other kind of monument leaves the materials as they
 * are.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonumentColorManager : MonoBehaviour
{
    public List<TileTypeTextColorBehavior> tileTypeTextColorBehaviors = new List<TileTypeTextColorBehavior>();
    public float cameraOffset;

    /// <summary>
    /// Returns the first configured behaviour for the type; when none is listed, a new default one
    /// is made on every call and it is not added to the list.
    /// </summary>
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

    // Awake: MonumentManager places the first monument in its Start.
    public void Awake()
    {
        GameEvents.instance.OnMonumentSpawned += OnMonumentSpawned;
    }

    public void OnMonumentSpawned(Monument monument)
    {
        UpgradeMonument upgradeMonument = monument as UpgradeMonument;
        if (upgradeMonument == null)
        {
            return;
        }

        BlockManager blockManager = GameManager.instance.blockManager;
        // Copying before SetColor leaves the material the block manager held untouched; only the
        // new copy, now referenced by the block manager, is tinted.
        blockManager.lightMaterial = new Material(blockManager.lightMaterial);
        ToonColor.Set(upgradeMonument.lightColor, blockManager.lightMaterial);
        blockManager.darkMaterial = new Material(blockManager.darkMaterial);
        ToonColor.Set(upgradeMonument.darkColor, blockManager.darkMaterial);
    }
}
