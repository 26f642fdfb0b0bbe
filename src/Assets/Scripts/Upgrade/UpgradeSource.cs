// Where an unlocked upgrade came from (UpgradeManager.UnlockUpgrade(upgrade, source)).
public enum UpgradeSource
{
    SHOP_BOUGHT, // bought from a shop entry or the shop tier button
    SHOP_TEMP,   // bought from the temporary shop slot
    MONUMENT,    // chosen on a monument's yellow block (upgrade or relic)
    CURSE,       // forced by a curse or blessing tile through the curse shop slot
    LINKED       // unlocked together with another upgrade (its linkedUpgrades)
}
