/*
 * Checks the game rules that the other tests depend on: tile values and chances under upgrades,
 * roll and refresh costs per tier, relic triggers, and the records kept on a win or a loss. Pool
 * returns an instantiated copy, so a test can change value or tileType without touching the shared
 * game data. Faces fixes every dice face, so each roll's length is known, and the random state is
 * seeded with 7 at each start. Tests that use key shortcuts set DEV_HOTKEYS before StartGame.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the other tests rest on, related cases grouped.
public class RulesTests : Play
{
    [Fact]
    public void GeneratedTilesHaveTheValuesAndChancesTheTileEntriesShow()
    {
        StartGame();
        Unlock(Pool("Light Lucky Polish")); // Light +3 for half the tiles
        Unlock(Pool("Light Amplifier"));    // Light x(1 + 0.5)
        Upgrade darkTimes = Pool("Tarnish"); // a TILE_MULTIPLY_MULTIPLY
        darkTimes.tileType = TileType.DARK;
        darkTimes.value = 1.5f;
        Unlock(darkTimes);                  // Dark x1.5
        Unlock(Pool("Dark Tint"));
        Unlock(Pool("Dark Tint"));          // Dark +10% chance
        TileEntry light = Tiles(TileType.LIGHT), dark = Tiles(TileType.DARK);
        Assert.Equal((2, 3.75f, 6), (light.GetMinValue(), light.GetExpectedValue(), light.GetMaxValue()));
        Assert.Equal((2, 1.5f, 2), (dark.GetMinValue(), dark.GetExpectedValue(), dark.GetMaxValue()));
        Assert.Equal(0.55f, dark.GetChance(), 4);
        Assert.Equal(0.5f, light.GetChance(), 4);

        Upgrade allDark = Pool("Dark Tint"); // Dark tiles only: the entries show 100% and 0%
        allDark.value = 0.9f;
        Unlock(allDark);
        Assert.Equal((1f, 0.5f), (dark.GetChance(), light.GetChance()));
        // With every face 40, one roll lays 40 tiles. All are Dark and worth 2, which adds 80
        // points.
        Faces(40);
        Roll();
        Assert.All(GM.sequence.tiles, t => Assert.Equal((TileType.DARK, 2L), (((NormalTile)t).tileType, t.value)));

        Upgrade allLight = Pool("Light Tint"); // Light tiles only
        allLight.value = 2f;
        Unlock(allLight);
        Assert.Equal((0f, 1f), (dark.GetChance(), light.GetChance()));
        Roll();
        // GM.sequence.tiles holds only the latest roll's tiles, but points add up across rolls:
        // the 80 from the dark roll plus the sum of these light tiles.
        var tiles = GM.sequence.tiles.Cast<NormalTile>().ToList();
        Assert.All(tiles, t => Assert.Equal(TileType.LIGHT, t.tileType));
        // With the seeded random, the 40 light tiles include both the bare minimum of 2 and the
        // boosted maximum of 6.
        Assert.Equal(new long[] { 2, 6 }, tiles.Select(t => t.value).Distinct().OrderBy(v => v)); // min, and max when the +3 triggers
        Assert.Equal(40 * 2 + tiles.Sum(t => t.value), GM.GetPoints());
    }

    [Fact]
    public void RollAndRefreshCostsRiseWithTheTier()
    {
        Environment.SetEnvironmentVariable("DEV_HOTKEYS", "1");
        StartGame();
        // Costs are indexed by tier, from 0 through 6. The refresh cost starts at 1.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 10, 7 }, Enumerable.Range(0, 7).Select(GM.rollManager.GetRollCost));
        Assert.Equal(1, GM.shop.GetRefreshCost());
        Upgrade zero = Pool("Sculpt"); // tiles worth 0: energy only from the dev key
        zero.value = -1;
        Unlock(zero);
        Faces(150);
        string text = "";
        // Each pass rolls until the dice stops at a monument and takes path 0. The text kept is
        // the notification of the last tier reached, tier 3, whose roll cost GetRollCost(3) is 4.
        while (GM.monumentManager.GetCurrentTier() < 3)
        {
            RollToMonument();
            text = Choose(PathBlock(0)) + Text("Tier Notification Text");
        }
        Assert.Contains("Rolls now cost 4 energy.\nRefreshing now costs 2 energy.", text);
        Run("key Keypad7", "key R", "key R", "key R");
        int energy = GM.GetEnergy();
        // At tier 3 a refresh takes 2 energy and B takes the 4 of a roll.
        Run("key R");
        Assert.Equal(energy - 2, GM.GetEnergy());
        Run("key B");
        Assert.Equal(energy - 2 - 4, GM.GetEnergy());
    }

    [Fact]
    public void RelicsTriggerOnTheirConditions()
    {
        Environment.SetEnvironmentVariable("DEV_HOTKEYS", "1");
        StartGame();
        Upgrade zero = Pool("Sculpt"); // tiles worth 0: the energy bar stays empty
        zero.value = -1;
        Unlock(zero);
        Run("key Keypad7");

        RelicEntry milestone = Relic(RelicType.DISTANCE_GET_ROLL); // every 25 tiles: 1 energy
        RelicEntry dejaVu = Relic(RelicType.SAME_ROLL_STREAK);     // the same roll twice in a row: 3 energy
        // With every face 5, five rolls cover 25 tiles. The expected 27 is 20 plus 1 from the
        // distance relic and two streak payouts of 3.
        Faces(5);
        Roll(5);
        Assert.Equal(20 + 1 + 3 + 3, GM.GetEnergy());
        Assert.Equal("100", milestone.statusText.text);
        Assert.Equal("5", dejaVu.statusText.text);

        RelicEntry recycler = Relic(RelicType.REFRESH_GET_ENERGY); // every 5 refreshes: 2 energy
        Relic(RelicType.SHOP_TEMP_SLOT);                           // each refresh: a temporary offer, yours until the next
        // When the temporary offer is a dice face, a face selection opens. Choosing face 1 and
        // confirming closes it so that refreshing can go on.
        void Refresh(string key = "key R")
        {
            Run(key);
            if (GM.uiManager.diceSelectionPanel.isSelecting) // the temporary offer was a dice face
                Run("click Dice Face 1", "click Confirm Face Button", "wait 0.6");
        }
        for (int i = 0; i < 4; i++) Refresh();
        Assert.Equal("4", recycler.statusText.text);
        ShopEntry temporary = GM.shop.GetTemporaryShopEntry();
        Assert.True(temporary.unlocked && temporary.gameObject.activeInHierarchy);
        // Exactly one unlocked upgrade comes from SHOP_TEMP: the temporary entry's current offer.
        Assert.Equal(new[] { temporary.GetUpgrade() }, GM.upgradeManager.unlockedUpgrades.Where(u => u.upgradeSource == UpgradeSource.SHOP_TEMP));
        Refresh();
        Run("wait 1.2");
        // The fifth refresh pays the recycler's 2, which cancels the refresh cost of 2, and sets
        // its count back to 0.
        Assert.Equal(27 - 2 + 2, GM.GetEnergy());
        Assert.Equal("0", recycler.statusText.text);
        // The entry's GetUpgrade is read again here, so this shows that the earlier temporary
        // upgrade was replaced rather than kept.
        Assert.Equal(new[] { temporary.GetUpgrade() }, GM.upgradeManager.unlockedUpgrades.Where(u => u.upgradeSource == UpgradeSource.SHOP_TEMP));

        Run("key Keypad0");
        Relic(RelicType.GOLD_DICE); // at most 3 rolls, every face +3
        // The rolls left drop to 3, and each face of 5 shows 8.
        Assert.Equal(3, GM.GetRollsLeft());
        Assert.All(Dice.GetCalculatedFaces(), f => Assert.Equal(8, f));
        Relic(RelicType.UPGRADE_SHOP); // the shop goes up a tier for free (new offers)
        Refresh("wait 0.1");
        Assert.Equal(1, GM.shop.shopLevel);
        // The shop goes up to level 1 while energy stays at 27.
        Assert.Equal(27, GM.GetEnergy());

        // A probability of 1 makes the twin certain. Buying Light Polish from entry 1 must unlock
        // Dark Polish and raise the dark maximum by 1.
        Relic(RelicType.MIRROR_SHOP).relic.probability = 1f; // buying a Light or Dark upgrade also gives its twin
        GM.shop.allShopEntries[0].SetUpgrade(Pool("Light Polish"));
        int dark = Tiles(TileType.DARK).GetMaxValue();
        Run("key KeypadDivide", "click Shop Entry 1");
        Assert.Contains(GM.upgradeManager.unlockedUpgrades, u => u.upgradeName == "Dark Polish");
        Assert.Equal(dark + 1, Tiles(TileType.DARK).GetMaxValue());
    }

    [Fact]
    public void WinsAndLossesKeepTheirRecords()
    {
        Environment.SetEnvironmentVariable("DEV_HOTKEYS", "1");
        StartGame(GameMode.MAYHEM_TIMED, ("MAYHEM", 1), ("BestScore", 50), ("MAYHEM_TIMED_NORMAL_BestTime", 200.75f));
        GM.gameTime = 10f;
        Run("wait 0.02");
        // The timer shows 15 minutes minus gameTime: 900 − 10 = 890 seconds, shown as 14:50.
        Assert.Equal("14:50", Text("Timer Text"));
        GM.gameTime = 100.5f;
        Run("key Keypad9", "wait 1");
        // The win at 100.5 seconds beats the saved 200.75. The range allows for the frame time
        // added before the win is recorded.
        Assert.InRange(FBPP.GetFloat("MAYHEM_TIMED_NORMAL_BestTime", -1), 100.5f, 100.55f);
        // The old best of 200.75 seconds is shown as 03:20.75.
        Assert.Contains("PB of 03:20.75 with a new time of <color=yellow>01:40", Text("Win Subtitle"));
        Assert.Equal((1, 1), (Int("Wins"), Int("MAYHEM_TIMED")));

        Restart();
        Run("wait 3.1", "key Space", "wait 0.8", "click Timed Button", "wait 1.2");
        Faces(1);
        Roll();
        // From 899.5, the one-second wait passes the 900-second limit, so the run is lost by time.
        GM.gameTime = 899.5f;
        Run("wait 1");
        Assert.True(GM.lostGame);
        Assert.Equal("You were too slow...", Text("Lose Title"));
        Assert.Contains("<color=yellow>50<color=white>", Text("Lose Subtitle"));
        // The run's score is below the saved 50, so BestScore, the best time and Wins all stay as
        // they were.
        Assert.Equal(50, Int("BestScore"));
        Assert.InRange(FBPP.GetFloat("MAYHEM_TIMED_NORMAL_BestTime", -1), 100.5f, 100.55f);
        Assert.Equal(1, Int("Wins"));
    }
}
