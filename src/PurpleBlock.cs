/*
 * Block for purple tiles. It stores the PurpleTile, shows the upgrade's value description as its
 * text and starts its spawn animation from Start, which subclasses extend by overriding
 * PlaySpawnAnimation.
 */
using TMPro;
using UnityEngine;

public class PurpleBlock : UpgradeBlock
{
    public PurpleTile purpleTile;
    public TextMeshPro valueText;

    public override void Start()
    {
        base.Start();

        valueText.text = GetUpgrade().GetValueDescription();

        PlaySpawnAnimation();
    }

    public override Tile GetTile()
    {
        return purpleTile;
    }

    public override void SetTile(Tile tile)
    {
        // Throws if the tile is not a PurpleTile.
        purpleTile = (PurpleTile)tile;
    }
}
