using UnityEngine;

// The shop slot of the curse and blessing tiles: it shows the tile's upgrade and forces it, free.
public class CurseShopEntry : ShopEntry
{
    public void UnlockCurseEntry(Upgrade upgrade, CurseBlock curseBlock)
    {
        uiBlock2D.gameObject.SetActive(true);
        gameObject.SetActive(true);
        unlocked = true;

        SetUpgrade(upgrade);
        UpdateUIBlockPosition();

        UnlockUpgrade(UpgradeSource.CURSE);
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        costText.gameObject.SetActive(false);
        costBackground.SetActive(false);
    }
}
