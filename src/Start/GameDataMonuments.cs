/*
 * Builds every monument prefab with its choosable blocks, registers each one in the shared
 * Monuments list, and fills three ordered entry lists for the standard, mayhem and journey modes.
 * Upgrade monuments get one yellow block per offered upgrade or relic. Split monuments get two
 * split blocks and a sign. Each block becomes a one-block path through SetPathBlock. MakeMonuments
 * resets Monuments first, so calling it again replaces the list rather than appending to it.
 */
using System.Collections.Generic;
using UnityEngine;

// The monument prefabs (Resources "Monuments") and the order they come in per mode (MonumentManager, GameModeManager).
public static partial class GameData
{
    /// <summary>
    /// Each list pairs a monument with a position value. The same monument object can appear in
    /// several lists, and more than once at the same position.
    /// </summary>
    public static List<MonumentEntry> StandardMonumentEntries, MayhemMonumentEntries, JourneyMonumentEntries;

    /// <summary>
    /// These are the x positions used when a monument offers three blocks, spaced 2.5 apart around
    /// the centre.
    /// </summary>
    static readonly float[] PathX = { -2.5f, 0f, 2.5f };

    static ToonColor Toon(string html)
    {
        // The bool result of the parse is ignored, so whatever color the out parameter holds is
        // used even if the string is not valid HTML color syntax.
        ColorUtility.TryParseHtmlString(html, out Color color);
        return new ToonColor { baseColor = color };
    }

    /// <summary>
    /// Marks the block as a choice and wraps it in a new path holding only that block. Paths are
    /// appended in call order, so path index i matches the i-th block created.
    /// </summary>
    static void SetPathBlock(Monument monument, Block block)
    {
        block.canBeChosen = true;
        block.isDecision = true;
        MonumentPath path = new MonumentPath();
        path.blocks.Add(block);
        monument.paths.Add(path);
    }

    // An UpgradeMonument whose yellow blocks offer the given upgrades / relics (one path each).
    static UpgradeMonument NewUpgradeMonument(string monumentName, Rarity rarity, string lightColor, string darkColor,
        params Upgrade[] offers)
    {
        GameObject prefab = Host.NewPrefab(monumentName);
        UpgradeMonument monument = prefab.AddComponent<UpgradeMonument>();
        monument.monumentName = monumentName;
        monument.icon = UI.Sprite(monumentName);
        monument.rarity = rarity;
        monument.lightColor = Toon(lightColor);
        monument.darkColor = Toon(darkColor);
        monument.musicEvent = NewMusicEvent(monumentName);

        // The starting point sits 30 units back along z from the blocks, which are at z 0.
        GameObject startingPoint = UI.Obj("Starting Point", prefab.transform);
        startingPoint.transform.localPosition = new Vector3(0f, 0f, -30f);
        monument.startingPoint = startingPoint;

        // With one offer the block sits at x 0. Two offers go to x -1.25 and 1.25, and three use
        // PathX. The loop indexes xs by offer, so more than three offers would run past PathX's
        // three entries.
        float[] xs = offers.Length == 1 ? new[] { 0f } : offers.Length == 2 ? new[] { -1.25f, 1.25f } : PathX;
        for (int i = 0; i < offers.Length; i++)
        {
            YellowBlock block = MonumentBlock<YellowBlock>("Yellow Block " + (i + 1), prefab.transform, new Vector3(xs[i], 0f, 0f));
            block.monument = monument;
            // Each yellow tile is created with 0 as its first argument and the offered upgrade as
            // the second.
            block.yellowTile = new YellowTile(0, offers[i]);
            SetPathBlock(monument, block);
        }

        // The monument is registered here, so a monument built outside MakeMonuments would land in
        // whatever list Monuments currently holds.
        Monuments.Add(monument);
        return monument;
    }

    // A SplitMonument: two split blocks (MonumentManager gives them the two next monuments) and the sign.
    static SplitMonument NewSplitMonument(string monumentName)
    {
        GameObject prefab = Host.NewPrefab(monumentName);
        SplitMonument monument = prefab.AddComponent<SplitMonument>();
        monument.monumentName = monumentName;
        monument.icon = UI.Sprite(monumentName);
        monument.rarity = Rarity.COMMON;

        // The two split blocks use the same ±1.25 spacing as a two-offer upgrade monument, added
        // left first, so path 0 is the left block and path 1 the right.
        SplitBlock left = MonumentBlock<SplitBlock>("Split Block Left", prefab.transform, new Vector3(-1.25f, 0f, 0f));
        left.monument = monument;
        SetPathBlock(monument, left);
        SplitBlock right = MonumentBlock<SplitBlock>("Split Block Right", prefab.transform, new Vector3(1.25f, 0f, 0f));
        right.monument = monument;
        SetPathBlock(monument, right);

        // The sign stands 1.5 ahead of the blocks in z. Its plank gets a Rigidbody with gravity
        // off, so physics can move it while it stays in the air until pushed.
        GameObject sign = UI.Obj("Split Sign", prefab.transform);
        sign.transform.localPosition = new Vector3(0f, 0f, 1.5f);
        sign.AddComponent<BoxCollider>();
        TooltipTriggerSplitMonument trigger = sign.AddComponent<TooltipTriggerSplitMonument>();
        trigger.header = "Choose your path";
        trigger.content = "Each path leads to another monument.";
        trigger.cooldown = 1f;
        GameObject plank = UI.Obj("Plank", sign.transform);
        plank.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        plank.AddComponent<MeshRenderer>().material = UI.Material("Plank");
        Rigidbody body = plank.AddComponent<Rigidbody>();
        body.useGravity = false;
        trigger.plank = plank;

        Monuments.Add(monument);
        return monument;
    }

    static MonumentEntry Entry(Monument monument, int position)
    {
        return new MonumentEntry { monument = monument, position = position };
    }

    static void MakeMonuments()
    {
        // Monuments is recreated before any monument is built, because both builder methods add to
        // it.
        Monuments = new List<Monument>();

        UpgradeMonument temple = NewUpgradeMonument("Temple", Rarity.COMMON, "#F2E6C9", "#6B5B45",
            GetRelic(RelicType.DISTANCE_GET_ROLL), GetRelic(RelicType.HIGH_ROLL_GET_ROLL), GetRelic(RelicType.SAME_COLOR_STREAK));
        UpgradeMonument garden = NewUpgradeMonument("Garden", Rarity.COMMON, "#CDEBC0", "#3E6B3A",
            GetRelic(RelicType.ENERGY_TILE), GetRelic(RelicType.ROLL_TILE), GetRelic(RelicType.REFRESH_TILE));
        UpgradeMonument city = NewUpgradeMonument("City", Rarity.RARE, "#D9DEE6", "#3C4452",
            GetRelic(RelicType.MIRROR_SHOP), GetRelic(RelicType.SHOP_TEMP_SLOT), GetRelic(RelicType.UPGRADE_SHOP));
        UpgradeMonument harbor = NewUpgradeMonument("Harbor", Rarity.RARE, "#C6E2F0", "#24506B",
            GetRelic(RelicType.DOUBLE_ROLL), GetRelic(RelicType.ROLL_20), GetRelic(RelicType.SAME_ROLL_STREAK));
        UpgradeMonument portal = NewUpgradeMonument("Portal", Rarity.RELIC, "#E4D2F5", "#4B2C6B",
            GetRelic(RelicType.GAMBLERS_FALLACY), GetRelic(RelicType.DOUBLE_LOWEST_POINTS), GetRelic(RelicType.MULTIPLY_TILE));
        UpgradeMonument observatory = NewUpgradeMonument("Observatory", Rarity.EPIC, "#F5E3C4", "#2B2F5C",
            GetRelic(RelicType.REFRESH_GET_ENERGY), GetRelic(RelicType.SAME_COLOR_COUNT), GetRelic(RelicType.TITANIUM_DICE));
        UpgradeMonument library = NewUpgradeMonument("Library", Rarity.EPIC, "#F0DCC8", "#5C3A24",
            GetRelic(RelicType.SAME_COLOR_COUNT), GetRelic(RelicType.REFRESH_GET_ENERGY), GetRelic(RelicType.DOUBLE_LOWEST_POINTS));
        UpgradeMonument forge = NewUpgradeMonument("Forge", Rarity.EPIC, "#F5C9B0", "#5C2318",
            GetRelic(RelicType.ROLL_20), GetRelic(RelicType.TITANIUM_DICE), GetRelic(RelicType.UPGRADE_SHOP));
        UpgradeMonument citadel = NewUpgradeMonument("Citadel", Rarity.LEGENDARY, "#F7EBB5", "#6B5A12",
            GetRelic(RelicType.GOLD_DICE), GetRelic(RelicType.COLOR_DICE), GetRelic(RelicType.DEDUCTION_CURSE));

        // The Victory upgrade has cost 0 and shop level 1000, far above the shop tiers 1 to 3
        // defined in ShopTiers. Its only role here is to be the Ending's single offer.
        Upgrade victory = NewUpgrade("Victory", UpgradeType.TILE_ADD, Rarity.LEGENDARY, 0, 0f, TileType.ALL, 1f, 1000,
            "The end of the road.", "");
        // With one offer, the Ending's yellow block is centred at x 0.
        UpgradeMonument ending = NewUpgradeMonument("Ending", Rarity.UNACCESSIBLE, "#FFFFFF", "#202020", victory);
        // Its decoration moves along as the camera nears the Ending.
        UI.Add<FollowCamera>("Follow Camera", ending.transform);

        SplitMonument crossroads = NewSplitMonument("Crossroads");
        SplitMonument fork = NewSplitMonument("Fork");

        // City and Harbor share position 550, right after the Crossroads at 400, which matches the
        // Crossroads' two split blocks. Mayhem and Journey repeat this pattern with their Fork or
        // Crossroads entries followed by two monuments at one position.
        StandardMonumentEntries = new List<MonumentEntry>
        {
            Entry(temple, 100), Entry(garden, 250),
            Entry(crossroads, 400), Entry(city, 550), Entry(harbor, 550),
            Entry(portal, 800), Entry(citadel, 1250), Entry(ending, 1500)
        };
        MayhemMonumentEntries = new List<MonumentEntry>
        {
            Entry(temple, 100), Entry(garden, 250),
            Entry(crossroads, 400), Entry(city, 550), Entry(harbor, 550),
            Entry(portal, 800), Entry(observatory, 1100),
            Entry(fork, 1400), Entry(library, 1600), Entry(forge, 1600),
            Entry(citadel, 2000), Entry(ending, 2500)
        };
        // The journey route starts at Garden instead of Temple and reaches Crossroads late. It
        // ends at 2500 like Mayhem, while Standard ends at 1500.
        JourneyMonumentEntries = new List<MonumentEntry>
        {
            Entry(garden, 150), Entry(harbor, 350),
            Entry(fork, 500), Entry(library, 700), Entry(forge, 700),
            Entry(portal, 950), Entry(observatory, 1250),
            Entry(crossroads, 1550), Entry(city, 1700), Entry(temple, 1700),
            Entry(citadel, 2100), Entry(ending, 2500)
        };
    }
}
