/*
 * Creates the upgrade ScriptableObjects and fills the shared lists: starting upgrades, the shop
 * pool, the shop tiers, relics, curses and curse and blessing effects. NewUpgrade<T> is the single
 * place where every field is set; NewUpgrade, AddTwins, NewTier and NewRelic are thin wrappers
 * around it. AddTwins produces a Light and a Dark copy that differ only in name prefix and tile
 * type. MakeUpgrades ends by calling MakeRelics and MakeCurses, so one call fills every list here.
 */
using System.Collections.Generic;
using UnityEngine;

// The upgrade assets; texts use StringUtils' placeholders.
public static partial class GameData
{
    /// <summary>
    /// Creates a fresh instance on each call, so two calls with the same name give two separate
    /// objects. The name sets both the Unity object name and upgradeName, and it is also the key
    /// used to load the icon sprite.
    /// </summary>
    static T NewUpgrade<T>(string name, UpgradeType upgradeType, Rarity rarity, int cost, float value, TileType tileType,
        float probability, int shopLevel, string description, string valueDescription) where T : Upgrade
    {
        T upgrade = ScriptableObject.CreateInstance<T>();
        upgrade.name = name;
        upgrade.upgradeName = name;
        upgrade.upgradeType = upgradeType;
        upgrade.rarity = rarity;
        upgrade.cost = cost;
        upgrade.value = value;
        upgrade.tileType = tileType;
        upgrade.probability = probability;
        upgrade.shopLevel = shopLevel;
        upgrade.description = description;
        upgrade.valueDescription = valueDescription;
        upgrade.icon = UI.Sprite(name);
        return upgrade;
    }

    /// <summary>
    /// This overload serves plain upgrades. ShopUpgrade and RelicUpgrade use the generic form
    /// directly, so they can set their extra fields afterwards.
    /// </summary>
    static Upgrade NewUpgrade(string name, UpgradeType upgradeType, Rarity rarity, int cost, float value, TileType tileType,
        float probability, int shopLevel, string description, string valueDescription)
    {
        return NewUpgrade<Upgrade>(name, upgradeType, rarity, cost, value, tileType, probability, shopLevel, description, valueDescription);
    }

    // A LIGHT upgrade and its DARK twin (UpgradeManager.GetMirrorUpgrade swaps them), both added to the list.
    static void AddTwins(List<Upgrade> list, string name, UpgradeType upgradeType, Rarity rarity, int cost, float value,
        float probability, int shopLevel, string description, string valueDescription)
    {
        // The Light copy is always added before the Dark copy, so a twin pair sits at adjacent
        // indexes with Light first.
        list.Add(NewUpgrade("Light " + name, upgradeType, rarity, cost, value, TileType.LIGHT, probability, shopLevel, description, valueDescription));
        list.Add(NewUpgrade("Dark " + name, upgradeType, rarity, cost, value, TileType.DARK, probability, shopLevel, description, valueDescription));
    }

    static void MakeUpgrades()
    {
        // The base chance of 0.5 on each twin covers both colors, 0.5 + 0.5 = 1. Shop level 1000
        // places these above every shop tier.
        StartingUpgrades = new List<Upgrade>();
        AddTwins(StartingUpgrades, "Base Value", UpgradeType.TILE_ADD, Rarity.COMMON, 0, 1f, 1f, 1000,
            "{tileType} tiles are worth {val}.", "+{val}");
        AddTwins(StartingUpgrades, "Base Chance", UpgradeType.TILE_CHANCE_ADD, Rarity.COMMON, 0, 0.5f, 1f, 1000,
            "{val%} chance to roll a {tileType} tile.", "{val%}");

        // The shop pool: shopLevel is the shop tier from which an upgrade is offered.
        ShopUpgrades = new List<Upgrade>();
        // The alias is the same list object, so adding to pool fills ShopUpgrades.
        List<Upgrade> pool = ShopUpgrades;

        // Shop level 0 upgrades are offered before any tier is bought. Levels 1 to 3 below match
        // the levels of Shop Tier 1 to 3.
        AddTwins(pool, "Polish", UpgradeType.TILE_ADD, Rarity.COMMON, 10, 1f, 1f, 0,
            "Add {val} to all next {tileType} tiles.", "+{val}");
        // Lucky Polish gives +3 instead of Polish's +1, but with probability 0.5 per tile. That
        // probability is what the {prob%} placeholder reports.
        AddTwins(pool, "Lucky Polish", UpgradeType.TILE_ADD, Rarity.RARE, 12, 3f, 0.5f, 0,
            "Add {val} to all next {tileType} tiles. Each tile has a {prob%} chance of triggering this.", "+{val}");
        AddTwins(pool, "Tint", UpgradeType.TILE_CHANCE_ADD, Rarity.COMMON, 5, 0.05f, 1f, 0,
            "{val%} more chance to roll a {tileType} tile.", "+{val%}");
        AddTwins(pool, "Amplifier", UpgradeType.TILE_MULTIPLY, Rarity.RARE, 30, 0.5f, 1f, 0,
            "Add {val} to the {tileType} tile multiplier.", "+{val}");
        pool.Add(NewUpgrade("Chisel", UpgradeType.DICE_ADD, Rarity.COMMON, 15, 1f, TileType.ALL, 1f, 0,
            "Add {val} to a single dice face.", "+{val}"));

        // Cost rises with shop level for the same TILE_ADD twin: Polish costs 10 for +1, Carving
        // 40 for +3, Engraving 150 for +8 and Gilding 600 for +25.
        AddTwins(pool, "Carving", UpgradeType.TILE_ADD, Rarity.COMMON, 40, 3f, 1f, 1,
            "Add {val} to all next {tileType} tiles.", "+{val}");
        pool.Add(NewUpgrade("Sculpt", UpgradeType.TILE_ADD, Rarity.RARE, 60, 2f, TileType.ALL, 1f, 1,
            "Add {val} to all next {tileType} tiles.", "+{val}"));
        pool.Add(NewUpgrade("Whetstone", UpgradeType.DICE_ADD_ALL, Rarity.EPIC, 80, 1f, TileType.ALL, 1f, 1,
            "Add {val} to all dice faces.", "+{val}"));
        pool.Add(NewUpgrade("Fresh Stock", UpgradeType.REFRESH_TILE_ADD, Rarity.RARE, 40, 1f, TileType.REFRESH, 1f, 1,
            "Add {val} to all next {tileType} tiles.", "+{val}"));

        AddTwins(pool, "Engraving", UpgradeType.TILE_ADD, Rarity.COMMON, 150, 8f, 1f, 2,
            "Add {val} to all next {tileType} tiles.", "+{val}");

        AddTwins(pool, "Gilding", UpgradeType.TILE_ADD, Rarity.COMMON, 600, 25f, 1f, 3,
            "Add {val} to all next {tileType} tiles.", "+{val}");
        pool.Add(NewUpgrade("Grandeur", UpgradeType.TILE_MULTIPLY, Rarity.EPIC, 900, 1f, TileType.ALL, 1f, 3,
            "Add {val} to the {tileType} tile multiplier.", "+{val}"));

        // Each tier's cost is its purchase price: 100, 600 and 2500. Its linked upgrades are what
        // buying it actually grants. Tier 1 links a +1 tile bonus and a 0.1 (10%) shop discount,
        // Tier 2 one extra shop slot, and Tier 3 +0.5 to the multiplier and a x2 dice multiplier.
        ShopTiers = new List<ShopUpgrade>();
        ShopTiers.Add(NewTier(1, 100, NewUpgrade("Tier 1 Bonus", UpgradeType.TILE_ADD, Rarity.COMMON, 0, 1f, TileType.ALL, 1f, 1000,
            "Add {val} to all next {tileType} tiles.", "+{val}"), NewUpgrade("Bargain", UpgradeType.SHOP_DISCOUNT_PERCENTAGE, Rarity.COMMON, 0, 0.1f,
            TileType.ALL, 1f, 1000, "Everything in the shop costs {val%} less.", "-{val%}")));
        ShopTiers.Add(NewTier(2, 600, NewUpgrade("Tier 2 Bonus", UpgradeType.SHOP_ADD_SLOT, Rarity.COMMON, 0, 1f, TileType.ALL, 1f, 1000,
            "The shop offers {val} more upgrade.", "+{val}")));
        ShopTiers.Add(NewTier(3, 2500, NewUpgrade("Tier 3 Bonus", UpgradeType.TILE_MULTIPLY, Rarity.COMMON, 0, 0.5f, TileType.ALL, 1f, 1000,
            "Add {val} to the {tileType} tile multiplier.", "+{val}"), NewUpgrade("Twin Dice", UpgradeType.DICE_MULTIPLY, Rarity.COMMON, 0, 2f,
            TileType.ALL, 1f, 1000, "Multiply all dice faces by {val}.", "x{val}")));

        // MakeRelics and MakeCurses run last, inside MakeUpgrades, so all upgrade lists are built
        // together.
        MakeRelics();
        MakeCurses();
    }

    // A shop tier: its own type is a 0% discount (no effect); what it gives is in linkedUpgrades.
    static ShopUpgrade NewTier(int level, int cost, params Upgrade[] linked)
    {
        // The tier's own effect is a discount of 0, and its shopLevel is set to the tier level.
        ShopUpgrade tier = NewUpgrade<ShopUpgrade>("Shop Tier " + level, UpgradeType.SHOP_DISCOUNT_PERCENTAGE, Rarity.COMMON,
            cost, 0f, TileType.ALL, 1f, level, "Unlocks the tier " + level + " upgrades of the shop.", "");
        tier.linkedUpgrades.AddRange(linked);
        return tier;
    }

    static RelicUpgrade NewRelic(string name, RelicType relicType, float value, float conditionValue, float conditionValuePulse,
        float probability, TileType tileType, string description)
    {
        // Every relic is LEGENDARY, costs 0, has shop level 1000 and is typed TILE_ADD. The
        // relicType assigned next is what tells relics apart.
        RelicUpgrade relic = NewUpgrade<RelicUpgrade>(name, UpgradeType.TILE_ADD, Rarity.LEGENDARY, 0, value, tileType,
            probability, 1000, description, "");
        relic.relicType = relicType;
        relic.conditionValue = conditionValue;
        relic.conditionValuePulse = conditionValuePulse;
        // A relic is not a tile value: keep it out of the TILE_ADD sums.
        if (tileType == TileType.ALL)
        {
            relic.tileType = TileType.NONE;
        }
        return relic;
    }

    static void MakeRelics()
    {
        Relics = new List<RelicUpgrade>();
        // Color Dice carries a value of 2 itself, and its two linked upgrades apply the effects:
        // 0.15 more Dark chance, matching the 15% in the text, and +2 on Dark tiles.
        RelicUpgrade colorDice = NewRelic("Color Dice", RelicType.COLOR_DICE, 2f, 0f, 0f, 1f, TileType.DARK,
            "{tileType} tiles come 15% more often and are worth {val} more.");
        colorDice.linkedUpgrades.Add(NewUpgrade("Color Dice Chance", UpgradeType.TILE_CHANCE_ADD, Rarity.LEGENDARY, 0, 0.15f, TileType.DARK, 1f, 1000,
            "{val%} more chance to roll a {tileType} tile.", "+{val%}"));
        colorDice.linkedUpgrades.Add(NewUpgrade("Color Dice Value", UpgradeType.TILE_ADD, Rarity.LEGENDARY, 0, 2f, TileType.DARK, 1f, 1000,
            "Add {val} to all next {tileType} tiles.", "+{val}"));
        Relics.Add(colorDice);
        // Deduction Curse has value 0 itself; its linked Deduction Blessing adds 2 to the Light
        // multiplier, the "+2" in its text.
        RelicUpgrade deduction = NewRelic("Deduction Curse", RelicType.DEDUCTION_CURSE, 0f, 0f, 0f, 1f, TileType.DARK,
            "{tileType} tiles deduct their value, but Light tiles get +2 to their multiplier.");
        deduction.linkedUpgrades.Add(NewUpgrade("Deduction Blessing", UpgradeType.TILE_MULTIPLY, Rarity.LEGENDARY, 0, 2f, TileType.LIGHT, 1f, 1000,
            "Add {val} to the {tileType} tile multiplier.", "+{val}"));
        Relics.Add(deduction);
        // For condition relics, conditionValue fills {cond} in the text. Here, Milestone says
        // every 25 tiles gives 1 energy. The pulse value 20 is stored separately.
        Relics.Add(NewRelic("Milestone", RelicType.DISTANCE_GET_ROLL, 1f, 25f, 20f, 1f, TileType.ALL,
            "Every {cond} tiles gives {val} energy."));
        Relics.Add(NewRelic("Safety Net", RelicType.DOUBLE_LOWEST_POINTS, 0f, 0f, 0f, 1f, TileType.ALL,
            "The lowest tile of each roll is worth double."));
        Relics.Add(NewRelic("Second Chance", RelicType.DOUBLE_ROLL, 0f, 0f, 0f, 0.3f, TileType.ALL,
            "{prob%} chance to roll twice and keep the higher roll."));
        // Tile-spawning relics keep the spawn chance on a linked upgrade: 0.05 for Energy tiles
        // here, 0.03 for Multiply, 0.05 for Refresh and 0.04 for Roll below.
        RelicUpgrade energyTile = NewRelic("Energy Well", RelicType.ENERGY_TILE, 1f, 0f, 0f, 1f, TileType.ALL,
            "Energy tiles appear more often.");
        energyTile.linkedUpgrades.Add(NewUpgrade("Energy Well Tiles", UpgradeType.ENERGY_ADD, Rarity.LEGENDARY, 0, 1f, TileType.ENERGY, 0.05f, 1000,
            "Each tile has a {prob%} chance to be an Energy tile that gives {val} energy.", "+{val}"));
        Relics.Add(energyTile);
        Relics.Add(NewRelic("Gambler's Fallacy", RelicType.GAMBLERS_FALLACY, 2f, 5f, 4f, 1f, TileType.LIGHT,
            "After {cond} {tileType} tiles below the expected value in a row, the next one gets the maximum value and you get {val} energy."));
        RelicUpgrade goldDice = NewRelic("Gold Dice", RelicType.GOLD_DICE, 0f, 0f, 0f, 1f, TileType.ALL,
            "Keep at most 3 rolls, but all dice faces get +3.");
        goldDice.linkedUpgrades.Add(NewUpgrade("Gold Plating", UpgradeType.DICE_ADD_ALL, Rarity.LEGENDARY, 0, 3f, TileType.ALL, 1f, 1000,
            "Add {val} to all dice faces.", "+{val}"));
        Relics.Add(goldDice);
        Relics.Add(NewRelic("High Roller", RelicType.HIGH_ROLL_GET_ROLL, 1f, 8f, 8f, 1f, TileType.ALL,
            "Rolling more than {cond} gives {val} energy."));
        Relics.Add(NewRelic("Mirror", RelicType.MIRROR_SHOP, 0f, 0f, 0f, 0.2f, TileType.ALL,
            "Buying a Light or Dark upgrade has a {prob%} chance to also give its mirror upgrade."));
        RelicUpgrade multiplyTile = NewRelic("Multiplier Stone", RelicType.MULTIPLY_TILE, 2f, 0f, 0f, 1f, TileType.ALL,
            "Multiply tiles appear: the tiles of their roll are worth x{val}.");
        multiplyTile.linkedUpgrades.Add(NewUpgrade("Multiplier Stone Tiles", UpgradeType.DICE_FACE, Rarity.LEGENDARY, 0, 2f, TileType.MULTIPLY, 0.03f, 1000,
            "Each tile has a {prob%} chance to be a Multiply tile: the tiles of its roll are worth x{val}.", "x{val}"));
        Relics.Add(multiplyTile);
        Relics.Add(NewRelic("Recycler", RelicType.REFRESH_GET_ENERGY, 2f, 5f, 4f, 1f, TileType.ALL,
            "Every {cond} refreshes give {val} energy."));
        RelicUpgrade refreshTile = NewRelic("Refresh Spring", RelicType.REFRESH_TILE, 2f, 0f, 0f, 1f, TileType.ALL,
            "Refresh tiles appear more often.");
        refreshTile.linkedUpgrades.Add(NewUpgrade("Refresh Spring Tiles", UpgradeType.REFRESH_ADD, Rarity.LEGENDARY, 0, 2f, TileType.REFRESH, 0.05f, 1000,
            "Each tile has a {prob%} chance to be a Refresh tile that gives {val} free refreshes.", "+{val}"));
        Relics.Add(refreshTile);
        // Natural 20 uses value 20 as the number a roll becomes and probability 0.1 as the chance
        // that it happens.
        Relics.Add(NewRelic("Natural 20", RelicType.ROLL_20, 20f, 0f, 0f, 0.1f, TileType.ALL,
            "{prob%} chance that a roll becomes a {val}."));
        RelicUpgrade rollTile = NewRelic("Roll Spring", RelicType.ROLL_TILE, 1f, 0f, 0f, 1f, TileType.ALL,
            "Roll tiles appear more often.");
        rollTile.linkedUpgrades.Add(NewUpgrade("Roll Spring Tiles", UpgradeType.ROLLS_ADD, Rarity.LEGENDARY, 0, 1f, TileType.ROLL, 0.04f, 1000,
            "Each tile has a {prob%} chance to be a Roll tile that gives {val} roll.", "+{val}"));
        Relics.Add(rollTile);
        Relics.Add(NewRelic("Collector", RelicType.SAME_COLOR_COUNT, 3f, 30f, 25f, 1f, TileType.DARK,
            "Every {cond} {tileType} tiles give {val} energy."));
        Relics.Add(NewRelic("Streak", RelicType.SAME_COLOR_STREAK, 1f, 4f, 3f, 1f, TileType.LIGHT,
            "Every {cond} {tileType} tiles in a row give {val} energy."));
        Relics.Add(NewRelic("Deja Vu", RelicType.SAME_ROLL_STREAK, 3f, 2f, 2f, 1f, TileType.ALL,
            "Rolling the same number {cond} times in a row gives {val} energy."));
        Relics.Add(NewRelic("Market Stall", RelicType.SHOP_TEMP_SLOT, 0f, 0f, 0f, 1f, TileType.ALL,
            "A temporary shop slot whose upgrade is yours until the next refresh."));
        // Titanium Dice's value of 1 repeats the +1 on its linked REFRESH_TILE_ADD upgrade, and
        // the relic's REFRESH tile type is kept, since only ALL is remapped.
        RelicUpgrade titaniumDice = NewRelic("Titanium Dice", RelicType.TITANIUM_DICE, 1f, 0f, 0f, 1f, TileType.REFRESH,
            "Refresh tiles give {val} more free refresh.");
        titaniumDice.linkedUpgrades.Add(NewUpgrade("Titanium Dice Refresh", UpgradeType.REFRESH_TILE_ADD, Rarity.LEGENDARY, 0, 1f, TileType.REFRESH, 1f, 1000,
            "Refresh tiles give {val} more free refresh.", "+{val}"));
        Relics.Add(titaniumDice);
        Relics.Add(NewRelic("Shop Key", RelicType.UPGRADE_SHOP, 0f, 0f, 0f, 1f, TileType.ALL,
            "The shop goes up one tier for free."));
    }

    static void MakeCurses()
    {
        // curseUpgrades[tier]: each new MAYHEM tier raises the curse or the blessing tile chance.
        CurseUpgrades = new List<Upgrade>();
        // Sixteen tiers alternate: even tiers are curses and odd tiers are blessings. tier / 2 is
        // integer division, so each pair shares a number and chance. Tier 0 gives Curse 1 at 0.02,
        // tier 1 gives Blessing 1 at 0.02, tier 5 gives Blessing 3 at 0.04, and tier 15 gives
        // Blessing 8 at 0.09.
        for (int tier = 0; tier < 16; tier++)
        {
            bool curse = tier % 2 == 0;
            float chance = 0.02f + 0.01f * (tier / 2);
            string name = (curse ? "Curse " : "Blessing ") + (tier / 2 + 1);
            CurseUpgrades.Add(NewUpgrade(name, UpgradeType.TILE_CHANCE_ADD, Rarity.COMMON, 0, chance,
                curse ? TileType.CURSE : TileType.BLESSING, 1f, 1000, "{val%} more chance to roll a {tileType} tile.", "+{val%}"));
        }

        CurseEffects = new List<Upgrade>();
        // The Dullness twins carry a negative value, -0.1, so a TILE_MULTIPLY add lowers the Light
        // and Dark multipliers.
        AddTwins(CurseEffects, "Dullness", UpgradeType.TILE_MULTIPLY, Rarity.COMMON, 0, -0.1f, 1f, 1000,
            "Lower the {tileType} tile multiplier by 0.1.", "{val}");
        // Tarnish uses a factor of 0.9, which cuts all tiles by 10%, instead of an additive
        // change.
        CurseEffects.Add(NewUpgrade("Tarnish", UpgradeType.TILE_MULTIPLY_MULTIPLY, Rarity.COMMON, 0, 0.9f, TileType.ALL, 1f, 1000,
            "Multiply all next {tileType} tiles by {val}.", "x{val}"));

        BlessingEffects = new List<Upgrade>();
        // The blessing pool holds five effects: the Grace twins, the Glory twins and Blessed Dice.
        AddTwins(BlessingEffects, "Grace", UpgradeType.TILE_ADD, Rarity.COMMON, 0, 3f, 1f, 1000,
            "Add {val} to all next {tileType} tiles.", "+{val}");
        AddTwins(BlessingEffects, "Glory", UpgradeType.TILE_MULTIPLY, Rarity.COMMON, 0, 0.5f, 1f, 1000,
            "Add {val} to the {tileType} tile multiplier.", "+{val}");
        BlessingEffects.Add(NewUpgrade("Blessed Dice", UpgradeType.DICE_ADD_ALL, Rarity.COMMON, 0, 1f, TileType.ALL, 1f, 1000,
            "Add {val} to all dice faces.", "+{val}"));
    }
}
