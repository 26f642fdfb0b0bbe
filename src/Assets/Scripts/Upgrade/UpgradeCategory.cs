// Upgrade.upgradeCategories holds these; no script names a category.
public enum UpgradeCategory
{
}
