// Rarity of upgrades and monuments. RELIC is the portal monument, UNACCESSIBLE the last one.
public enum Rarity
{
    COMMON,
    RARE,
    EPIC,
    LEGENDARY,
    RELIC,
    UNACCESSIBLE
}
