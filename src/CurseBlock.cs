/*
 * On spawn, plays the blessing and smash sounds for a BLESSING tile and the curse sound otherwise,
 * then grows the icon from scale 0 to 0.2 over 0.8 s after a 0.1 s delay with an overshooting
 * ease. Activation also unlocks the curse shop entry for this block's upgrade.
 */
using UnityEngine;

public class CurseBlock : PurpleBlock
{
    public override void PlaySpawnAnimation()
    {
        base.PlaySpawnAnimation();
        if (GetTile().GetTileType() == TileType.BLESSING)
        {
            SoundManager.instance.PlaySound(Sound.BLESSING_TILE);
            SoundManager.instance.PlaySound(Sound.SMASH);
        }
        else
        {
            SoundManager.instance.PlaySound(Sound.CURSE_TILE);
        }

        LeanTween.value(iconPlane, 0f, 1f, 0.8f)
            .setOnUpdate((float value) =>
            {
                iconPlane.transform.localScale = 0.2f * value * Vector3.one;
            }).setEaseOutBack().setDelay(0.1f);
    }

    public override void ActivateBlock()
    {
        base.ActivateBlock();
        GameManager.instance.shop.curseShopEntry.UnlockCurseEntry(GetUpgrade(), this);
    }
}
