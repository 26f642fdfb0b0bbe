/*
 * Keeps the run's upgrades. In Awake, it copies the shop pool and the starting upgrades into fresh
 * instances, so changes made during the run do not touch the source assets. unlockedUpgrades is
 * the active list that tile generation reads for tile chances and values. Shop offers are drawn
 * from the copied pool, weighted by rarity. Unlocking sends relics to the relic manager and adds
 * everything else to the list, gives instant rewards for sure-fire reward upgrades, and then
 * unlocks linked upgrades recursively.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    public List<Upgrade> startingUpgrades = new List<Upgrade>();
    public List<Upgrade> shopUpgradePool = new List<Upgrade>();
    public List<ShopUpgrade> allShopUpgrades = new List<ShopUpgrade>();
    public List<Upgrade> curseUpgrades = new List<Upgrade>();
    public List<Upgrade> curseEffects = new List<Upgrade>();
    public List<Upgrade> blessingEffects = new List<Upgrade>();

    public List<Upgrade> unlockedUpgrades = new List<Upgrade>();

    /// <summary>
    /// Run-local copies of shopUpgradePool; the random, mirror and shop-level lookups read these,
    /// not the assets.
    /// </summary>
    private List<Upgrade> pool = new List<Upgrade>();

    public void Awake()
    {
        foreach (Upgrade upgrade in shopUpgradePool)
        {
            pool.Add(Instantiate(upgrade));
        }

        foreach (Upgrade upgrade in startingUpgrades)
        {
            unlockedUpgrades.Add(Instantiate(upgrade));
        }
    }

    public void Start()
    {
        GameEvents.instance.OnUpgradeBlockActivated += OnUpgradeBlockActivated;
    }

    public List<Upgrade> GetUpgradesOfType(UpgradeType upgradeType)
    {
        List<Upgrade> upgrades = new List<Upgrade>();
        foreach (Upgrade upgrade in unlockedUpgrades)
        {
            if (upgrade.upgradeType == upgradeType)
            {
                upgrades.Add(upgrade);
            }
        }
        return upgrades;
    }

    /// <summary>
    /// Sums TILE_CHANCE_ADD values and the probabilities of tile-reward upgrades of that type, e.g.
    /// two ROLLS_ADD at 0.1 and 0.05 give GetTileChance(ROLL) = 0.15.
    /// </summary>
    public float GetTileChance(TileType tileType)
    {
        float chance = 0f;
        foreach (Upgrade upgrade in unlockedUpgrades)
        {
            if (upgrade.upgradeType == UpgradeType.TILE_CHANCE_ADD && upgrade.tileType == tileType)
            {
                chance += upgrade.value;
            }
            else if (IsTileReward(upgrade) && GetRewardTileType(upgrade) == tileType)
            {
                chance += upgrade.probability;
            }
        }
        return chance;
    }

    // A chance per tile of a purple tile that gives its value.
    public static bool IsTileReward(Upgrade upgrade)
    {
        if (upgrade.upgradeType == UpgradeType.DICE_FACE && upgrade.tileType == TileType.MULTIPLY)
        {
            return true;
        }
        // At probability 1 or more these are not tile chances: UnlockUpgrade gives their value
        // once instead.
        if (upgrade.upgradeType == UpgradeType.ROLLS_ADD || upgrade.upgradeType == UpgradeType.ENERGY_ADD || upgrade.upgradeType == UpgradeType.REFRESH_ADD)
        {
            return upgrade.probability < 1f;
        }
        return false;
    }

    public static TileType GetRewardTileType(Upgrade upgrade)
    {
        // Every other upgrade type maps to NONE.
        switch (upgrade.upgradeType)
        {
            case UpgradeType.ROLLS_ADD: return TileType.ROLL;
            case UpgradeType.ENERGY_ADD: return TileType.ENERGY;
            case UpgradeType.REFRESH_ADD: return TileType.REFRESH;
            case UpgradeType.DICE_FACE: return TileType.MULTIPLY;
        }
        return TileType.NONE;
    }

    public Upgrade GetRandomUpgrade()
    {
        int shopLevel = GameManager.instance.shop.shopLevel;

        List<Upgrade> offers = new List<Upgrade>();
        float totalWeight = 0f;
        foreach (Upgrade upgrade in pool)
        {
            // Eligible are pool upgrades at or below the current shop level; this needs at least
            // one, since the fallback indexes the last offer.
            if (upgrade.shopLevel <= shopLevel)
            {
                offers.Add(upgrade);
                totalWeight += GetRarityWeight(upgrade.rarity);
            }
        }

        // Walks the offers subtracting weights. With a COMMON (100) and a RARE (40) the total is
        // 140, and a pick of 120 goes to 20 and then to -20, so RARE is chosen. A pick equal to
        // the total never drops below zero and falls through to the last offer. The pool's own
        // instance is returned, not a copy.
        float pick = Random.Range(0f, totalWeight);
        foreach (Upgrade upgrade in offers)
        {
            pick -= GetRarityWeight(upgrade.rarity);
            if (pick < 0f)
            {
                return upgrade;
            }
        }
        return offers[offers.Count - 1];
    }

    private static float GetRarityWeight(Rarity rarity)
    {
        switch (rarity)
        {
            case Rarity.COMMON: return 100f;
            case Rarity.RARE: return 40f;
            case Rarity.EPIC: return 15f;
            case Rarity.LEGENDARY: return 5f;
        }
        // RELIC, UNACCESSIBLE and any other rarity weigh 1.
        return 1f;
    }

    public Upgrade GetMirrorUpgrade(Upgrade upgrade)
    {
        TileType mirrorType = upgrade.tileType;
        // LIGHT and DARK swap; any other tile type mirrors to itself.
        if (upgrade.tileType == TileType.LIGHT)
        {
            mirrorType = TileType.DARK;
        }
        else if (upgrade.tileType == TileType.DARK)
        {
            mirrorType = TileType.LIGHT;
        }

        foreach (Upgrade candidate in pool)
        {
            // A pool upgrade must match type, rarity, value and probability exactly to count as
            // the mirror; it is copied so the pool entry stays unchanged.
            if (candidate.tileType == mirrorType && candidate.upgradeType == upgrade.upgradeType && candidate.rarity == upgrade.rarity
                && candidate.value == upgrade.value && candidate.probability == upgrade.probability)
            {
                return Instantiate(candidate);
            }
        }

        // Without a matching pool entry, a copy of the given upgrade with the mirrored tile type
        // is used.
        Upgrade mirror = Instantiate(upgrade);
        mirror.tileType = mirrorType;
        return mirror;
    }

    public List<Upgrade> GetAllUpgradesFromShopLevel(int shopLevel)
    {
        List<Upgrade> upgrades = new List<Upgrade>();
        foreach (Upgrade upgrade in pool)
        {
            // Exact level match, unlike GetRandomUpgrade, which also takes lower levels.
            if (upgrade.shopLevel == shopLevel)
            {
                upgrades.Add(upgrade);
            }
        }
        return upgrades;
    }

    public void UnlockUpgrade(Upgrade upgrade, UpgradeSource upgradeSource)
    {
        upgrade.upgradeSource = upgradeSource;

        if (upgrade is RelicUpgrade relicUpgrade)
        {
            GameManager.instance.relicManager.AddRelic(relicUpgrade);
        }
        else
        {
            unlockedUpgrades.Add(upgrade);

            // Sure-fire reward upgrades pay out right away; those below 1 stay as per-tile chances
            // (IsTileReward).
            if (upgrade.probability >= 1f)
            {
                GiveReward(upgrade);
            }
        }

        foreach (Upgrade linkedUpgrade in upgrade.linkedUpgrades)
        {
            // Each linked upgrade is copied and unlocked recursively with source LINKED, and its
            // NewUpgrade event fires before the parent's.
            UnlockUpgrade(Instantiate(linkedUpgrade), UpgradeSource.LINKED);
        }

        GameEvents.instance.NewUpgrade(upgrade);
    }

    public void RemoveUpgrade(Upgrade upgrade)
    {
        if (unlockedUpgrades.Remove(upgrade))
        {
            // The event fires only if the upgrade was actually in the list.
            GameEvents.instance.UpgradeRemoved(upgrade);
        }
    }

    private void GiveReward(Upgrade upgrade)
    {
        if (upgrade.upgradeType == UpgradeType.ROLLS_ADD)
        {
            // The float value is truncated, e.g. 2.7 gives 2 rolls; other upgrade types give
            // nothing here.
            GameManager.instance.AddRollsLeft((int)upgrade.value);
        }
        else if (upgrade.upgradeType == UpgradeType.ENERGY_ADD)
        {
            GameManager.instance.AddEnergy((int)upgrade.value);
        }
        else if (upgrade.upgradeType == UpgradeType.REFRESH_ADD)
        {
            GameManager.instance.AddFreeRefreshes((int)upgrade.value);
        }
    }

    private void OnUpgradeBlockActivated(UpgradeBlock upgradeBlock)
    {
        // Curse blocks add nothing here.
        if (upgradeBlock is CurseBlock)
        {
            return;
        }

        if (upgradeBlock is PurpleBlock)
        {
            // A purple block pays its reward directly and its upgrade is not added to the unlocked
            // list.
            GiveReward(upgradeBlock.GetUpgrade());
            return;
        }

        // Any block that is neither curse nor purple must be a YellowBlock for this cast. Its
        // upgrade is copied, so the block's own instance is not the one stored.
        if (((YellowBlock)upgradeBlock).monument.rarity != Rarity.UNACCESSIBLE)
        {
            UnlockUpgrade(Instantiate(upgradeBlock.GetUpgrade()), UpgradeSource.MONUMENT);
        }
    }
}
