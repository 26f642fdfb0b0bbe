/*
 * Shop slot whose upgrade is unlocked as soon as it is set, with no purchase: each new upgrade
 * removes the previous one, and cost and text boxes stay hidden.
 */
using UnityEngine;

public class TemporaryShopEntry : ShopEntry
{
    public override void SetUpgrade(Upgrade upgrade)
    {
        // Runs before base.SetUpgrade clears the list, after which the old instance can't be
        // reached.
        foreach (Upgrade old in upgrades)
        {
            GameManager.instance.upgradeManager.RemoveUpgrade(old);
        }

        base.SetUpgrade(upgrade);

        costText.gameObject.SetActive(false);
        costBackground.SetActive(false);

        UnlockUpgrade(UpgradeSource.SHOP_TEMP);
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        costText.gameObject.SetActive(false);
        costBackground.SetActive(false);

        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            if (child.name.Contains("TextBox"))
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
