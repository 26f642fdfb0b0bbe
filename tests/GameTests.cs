/*
 * Plays the game scene end to end through the Play base class. Each test starts a run (one starts
 * from the intro), fixes dice faces, upgrades, relics or saved values, then drives the game with
 * scripted input strings passed to Run, such as key, click, hold, hover, drag and wait. It then
 * asserts on game state, UI texts, saved prefs and the text that Run, Roll, RollToMonument and
 * Choose return. Sounds and leaderboard posts appear in that text as "[sound]" and "[leaderboard]"
 * lines. Setup such as Faces, Unlock or saved values comes before the roll, start or click it is
 * meant to affect. Several tests turn on dev hotkeys first and use those keys to add points or
 * energy or to win outright.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game (scene 1), started from the main menu.
public class GameTests : Play
{
    /// <summary>
    /// SetEnvironmentVariable changes the whole process and nothing here clears it, so tests that
    /// run later in the same process also see dev hotkeys on.
    /// </summary>
    static void Dev() => Environment.SetEnvironmentVariable("DEV_HOTKEYS", "1");

    [Fact]
    public void ARollShowsTheFaceAndMakesThatManyBlocksOneAfterAnother()
    {
        StartGame();
        // The debug face list holds 5, yet the roll comes out as 6: the Roll Text shows "6" and
        // six blocks appear. So the list entry is not the number shown.
        Dice.debugFaces = new List<int> { 5 };
        Run("key Space");
        // Blocks appear one after another over the next second, so right after the key only a
        // range can be checked.
        Assert.InRange(GM.blockManager.blocks.Count, 1, 5);
        Run("wait 1");
        Assert.Equal(6, GM.blockManager.blocks.Count);
        Assert.Equal("6", Text("Roll Text"));
        Assert.True(Quaternion.Angle(Dice.transform.localRotation, Quaternion.Euler(0, 180, 0)) < 1f);
        Assert.Contains("Canvas/Main UI/Distance Text: 6\n", Screen());
        Assert.Equal(6, GM.GetPoints());
        Assert.Equal("6", Text("Points Text"));
        // Ten rolls at the start (see the buying test), one used.
        Assert.Equal(9, GM.GetRollsLeft());
        Assert.Equal("9", Text("Rolls Left Text"));
        // Each block's tile carries its sequence number, 1 to 6 in creation order.
        Assert.Equal(Enumerable.Range(1, 6), GM.blockManager.blocks.Select(b => b.GetTile().sequenceNumber));
    }

    [Fact]
    public void PointsFillTheEnergyBarAndAFillGivesEnergy()
    {
        StartGame();
        CostInterval level1 = GameData.CostIntervals[0], level2 = GameData.CostIntervals[1];
        // One fill short of the first level's upper limit. For example, with an upper limit of 5
        // and an increment of 10, fills is 4 and the roll makes 4 × 10 + 1 = 41 tiles worth 1
        // each, so the bar ends at 1 of 10.
        long fills = level1.upperLimit - 1;
        Faces((int)(fills * level1.costIncrement + 1)); // tiles worth 1: all but one fill of the first level, and 1
        Roll();
        // The wait allows 0.6 seconds per fill, so every fill has landed before energy is read.
        Run("wait " + fills * 0.6f);
        Assert.Equal(fills, GM.GetEnergy());
        Assert.Equal(fills.ToString(), Text("Energy Text"));
        Assert.Equal("1 | " + level1.costIncrement, Text("Energy Bar Text"));
        Assert.Equal("Level 1 (" + fills + "/" + level1.upperLimit + ")", GM.rollManager.progressBar.GetComponent<TooltipTrigger>().header);

        Faces((int)(level1.costIncrement - 1 + 2 * level2.costIncrement + 1)); // the last fill of the first level, two of the second, and 1
        Roll();
        Run("wait 2");
        // rollLevel is zero-based: index 1 is shown as "Level 2" in the header below.
        Assert.Equal((1, 2), (GM.rollManager.rollLevel, GM.rollManager.currentIteration));
        Assert.Equal(fills + 2 + 2 + 2, GM.GetEnergy()); // the fill that levels up gives the new level's energy
        Assert.Equal("1 | " + level2.costIncrement, Text("Energy Bar Text"));
        Assert.Equal("Level 2 (2/" + level2.upperLimit + ")", GM.rollManager.progressBar.GetComponent<TooltipTrigger>().header);

        int top = GameData.CostIntervals.Count - 1; // the last level's last fill: the bar stays at the last level's numbers
        (GM.rollManager.rollLevel, GM.rollManager.currentIteration) = (top, GameData.CostIntervals[top].upperLimit - 1);
        GM.AddPoints(GameData.CostIntervals[top].costIncrement);
        Run("wait 2");
        // After the final fill the level index passes the last interval, so the header reads top +
        // 2 with 0 progress, while the limit shown is still the last interval's.
        Assert.Equal("Level " + (top + 2) + " (0/" + GameData.CostIntervals[top].upperLimit + ")", GM.rollManager.progressBar.GetComponent<TooltipTrigger>().header);
    }

    [Fact]
    public void BuyingARollCostsEnergyAndNotWithoutIt()
    {
        Dev();
        StartGame();
        Run("key B");
        // Without energy, B buys nothing.
        Assert.Equal(10, GM.GetRollsLeft());
        Run("key Keypad7");
        Assert.Equal(20, GM.GetEnergy());
        Assert.Contains("[sound] BUY_ROLLS", Run("key B"));
        Assert.Equal((11, 19), (GM.GetRollsLeft(), GM.GetEnergy()));
        Run("click Buy Roll Button");
        Assert.Equal((12, 18), (GM.GetRollsLeft(), GM.GetEnergy()));
        Run("hold B 1");
        Assert.True(GM.GetRollsLeft() >= 15, "holding B buys again and again");
        // Each buy trades one energy for one roll, so rolls plus energy stays at 10 + 20 = 30
        // however often the held key repeats.
        Assert.Equal(30, GM.GetRollsLeft() + GM.GetEnergy());
    }

    [Fact]
    public void BuyingAnOfferTakesItsPointsAndItsEffectShows()
    {
        Dev();
        StartGame();
        ShopEntry entry = GM.shop.allShopEntries[1];
        entry.SetUpgrade(Pool("Light Polish"));
        Assert.Equal((entry.GetUpgrade().cost + 20).ToString(), entry.costText.text); // + 20 * (1 * 50% + 1 * 50%): the tiles' share
        Run("click Shop Entry 2");
        // Without points the click buys nothing. Each KeypadDivide then adds 100 points, as the
        // sum checked further down works out.
        Assert.False(entry.upgradeIsBought);
        Run("key KeypadDivide", "click Shop Entry 2");
        Assert.True(entry.upgradeIsBought);
        // Light Polish raised the light tiles' max value from 1 to 2, and the tile share in the
        // next price uses that.
        Assert.Equal(2, Tiles(TileType.LIGHT).GetMaxValue());
        entry.SetUpgrade(Pool("Light Polish"));
        Assert.Equal("40", entry.costText.text); // 10 + 20 * (2 * 50% + 1 * 50%)
        Unlock(Pool("Bargain"));
        Assert.Equal("36", entry.costText.text); // -10%
        Unlock(Pool("Bargain"));
        // 36 × 0.9 = 32.4, shown as 32.
        Assert.Equal("32", entry.costText.text); // -10% of that

        ShopEntry first = GM.shop.allShopEntries[0]; // the offer as the game start shows it, its cost now with the share and discounts
        int shown = int.Parse(first.costText.text);
        Run("key KeypadDivide", "click Shop Entry 1");
        Assert.True(first.upgradeIsBought);
        // Two presses of 100 points, minus Light Polish's 30 (its cost 10 plus the share 20),
        // minus the first offer's shown price.
        Assert.Equal(100 - 30 + 100 - shown, GM.GetPoints());
        Faces(6);
        Roll(2);
        var light = GM.blockManager.blocks.Select(b => b.GetTile()).OfType<NormalTile>().Where(t => t.tileType == TileType.LIGHT).ToList();
        Assert.NotEmpty(light);
        // Every rolled light tile carries the raised value 2.
        Assert.All(light, t => Assert.Equal(2L, t.value));
    }

    [Fact]
    public void RefreshingUsesFreeRefreshesThenEnergyAndRepeatsWhenHeld()
    {
        Dev();
        StartGame();
        Assert.Equal("3", Text("Free Refreshes Text"));
        Upgrade offer = GM.shop.allShopEntries[0].GetUpgrade();
        Run("key R");
        // A free refresh replaces the first offer.
        Assert.NotSame(offer, GM.shop.allShopEntries[0].GetUpgrade());
        Run("key R", "key R");
        Assert.Equal(0, GM.GetFreeRefreshes());
        offer = GM.shop.allShopEntries[0].GetUpgrade();
        Run("key R");
        // With no free refreshes and no energy, R leaves the offer as it was.
        Assert.Same(offer, GM.shop.allShopEntries[0].GetUpgrade());
        Run("key Keypad7");
        Assert.Contains("[sound] SHOP_REFRESH", Run("key R"));
        // refreshCount counts only the paid refresh, which cost 1 energy.
        Assert.Equal((1, 19), (GM.shop.refreshCount, GM.GetEnergy()));
        Run("hold R 1.2");
        Assert.True(GM.shop.refreshCount >= 3, "holding R refreshes again and again");
        // Each paid refresh costs 1 energy here, so refreshCount plus energy stays at 20.
        Assert.Equal(20, GM.shop.refreshCount + GM.GetEnergy());
    }

    [Fact]
    public void TheShopTierCostsPointsAndUnlocksItsUpgradesAndPool()
    {
        Dev();
        StartGame();
        Run("key U");
        // With no points yet, U does nothing.
        Assert.Equal(0, GM.shop.shopLevel);
        Run("key KeypadDivide", "key U");
        Assert.Equal(1, GM.shop.shopLevel);
        Assert.Equal(100 - GameData.ShopTiers[0].cost, GM.GetPoints());
        Assert.Contains(GM.upgradeManager.unlockedUpgrades, u => u.upgradeName == "Tier 1 Bonus");
        // The tier bonus raises dark tiles' max value from 1 to 2.
        Assert.Equal(2, Tiles(TileType.DARK).GetMaxValue());
        var offers = new List<Upgrade>();
        // KeypadPeriod redraws the offers without spending free refreshes (the dev-key test checks
        // that). Forty draws give a tier-1 offer the chance to appear.
        for (int i = 0; i < 40; i++)
        {
            Run("key KeypadPeriod");
            offers.AddRange(GM.shop.GetUnlockedEntries().Select(e => e.GetUpgrade()));
        }
        Assert.Contains(offers, u => u.shopLevel == 1);
        Assert.DoesNotContain(offers, u => u.upgradeName == "Light Polish"); // replaced by the tier's own TILE_ADD
        Assert.StartsWith("(U) Shop Tier 2 | Costs " + GameData.ShopTiers[1].cost, GM.shop.upgradeShopButton.GetComponent<TooltipTrigger>().header);
    }

    [Fact]
    public void ADiceFaceUpgradeLetsThePlayerPickTheFaceThatGrows()
    {
        Dev();
        StartGame();
        GM.shop.allShopEntries[1].SetUpgrade(Pool("Chisel"));
        // The wait lets the face picker open. While it is selecting, Space rolls nothing.
        Run("key KeypadDivide", "click Shop Entry 2", "wait 0.6");
        Assert.True(GM.uiManager.diceSelectionPanel.isSelecting);
        Run("key Space");
        Assert.Empty(GM.blockManager.blocks);
        Run("click Dice Face 3", "click Confirm Face Button", "wait 0.6");
        Assert.False(GM.uiManager.diceSelectionPanel.isSelecting);
        // Face 3 of the base 1 to 6 grew by one, to 4.
        Assert.Equal(new List<int> { 1, 2, 4, 4, 5, 6 }, Dice.GetCalculatedFaces());
    }

    [Fact]
    public void PurpleTilesGiveRollsEnergyRefreshesAndMultiply()
    {
        StartGame();
        Unlock(Pool("Fresh Stock")); // refresh tiles give 1 more
        foreach (string name in new[] { "Roll Spring Tiles", "Energy Well Tiles", "Refresh Spring Tiles", "Multiplier Stone Tiles" })
        {
            Upgrade chance = Pool(name);
            // Each chance upgrade is lowered to 0.2 before it is unlocked, so all four tile kinds
            // can turn up over four rolls.
            chance.probability = 0.2f;
            Unlock(chance);
        }
        Faces(6);
        var tiles = new List<Tile>();
        for (int i = 0; i < 4; i++)
        {
            Roll();
            // Each DICE_FACE roll tile in a roll doubles that roll's normal tiles. For example,
            // two of them make every normal tile worth 1 << 2 = 4.
            int multiply = GM.sequence.tiles.Count(t => t is RollTile r && r.upgrade.upgradeType == UpgradeType.DICE_FACE);
            foreach (NormalTile tile in GM.sequence.tiles.OfType<NormalTile>()) Assert.Equal(1L << multiply, tile.value);
            tiles.AddRange(GM.sequence.tiles);
        }
        int Count(UpgradeType type) => tiles.Count(t => t is RollTile r && r.upgrade.upgradeType == type);
        Assert.True(Count(UpgradeType.ROLLS_ADD) > 0 && Count(UpgradeType.ENERGY_ADD) > 0 && Count(UpgradeType.REFRESH_ADD) > 0);
        // Ten starting rolls minus the four used, plus one per ROLLS_ADD tile.
        Assert.Equal(6 + Count(UpgradeType.ROLLS_ADD), GM.GetRollsLeft());
        Assert.Equal(Count(UpgradeType.ENERGY_ADD) + fillEnergy, GM.GetEnergy());
        // Three free refreshes at the start; each refresh tile gives 2, plus 1 from Fresh Stock.
        Assert.Equal(3 + (2 + 1) * Count(UpgradeType.REFRESH_ADD), GM.GetFreeRefreshes());
        // Points are the sum of all normal tiles' values across the four rolls.
        Assert.Equal(tiles.OfType<NormalTile>().Sum(t => t.value), GM.GetPoints());
    }

    [Fact]
    public void TheRollStopsAtTheMonumentAndGoesOnWithTheChosenRelic()
    {
        StartGame();
        Upgrade zero = Pool("Sculpt"); // tiles worth 0: no energy
        zero.value = -1;
        Unlock(zero);
        Faces(11);
        RollToMonument(); // the last roll
        Run("wait 2");
        // Out of rolls but not lost, because the path choice is still pending.
        Assert.False(GM.lostGame);
        Assert.Equal((100, 0), (GM.blockManager.blocks.Count, GM.GetRollsLeft()));
        Assert.True(GM.sequence.IsGenerating());
        Block highRoller = PathBlock(1), other = PathBlock(0);
        Assert.Equal(RelicType.HIGH_ROLL_GET_ROLL, ((RelicUpgrade)((YellowBlock)highRoller).GetUpgrade()).relicType);
        Run("click " + PathOf(highRoller.gameObject));
        // The tier's new roll price shows as soon as the relic is picked, before the wait.
        Assert.StartsWith("Costs 2 energy.", GM.rollManager.buyRollsButton.GetComponent<TooltipTrigger>().content);
        Run("wait 1");
        Assert.Equal(RelicType.HIGH_ROLL_GET_ROLL, GM.relicManager.relicEntries.Single().relic.relicType);
        Assert.Same(GM.relicManager.relicPanel.transform, GM.relicManager.relicEntries[0].transform.parent);
        Assert.Equal(1, GM.monumentManager.GetCurrentTier());
        Assert.StartsWith("Rolls now cost 2 energy.", Text("Tier Notification Text"));
        Assert.Equal(110, GM.blockManager.blocks.Count);
        // The chosen relic block stays as the 100th block, and ten more follow it.
        Assert.Same(highRoller, GM.blockManager.blocks[99]);
        Assert.False(GM.sequence.IsGenerating());
        Assert.Equal("Garden", GM.monumentManager.GetCurrentMonument().monumentName);
        // Choosing the other block afterwards adds no second relic. With no rolls left and tiles
        // worth 0 giving no energy, the run is then lost.
        Choose(other);
        Assert.Single(GM.relicManager.relicEntries);
        Run("wait 1.5");
        Assert.True(GM.lostGame);
    }

    [Fact]
    public void ThePathChosenAtTheSplitBringsItsMonument()
    {
        StartGame();
        Faces(150);
        // Passes up to three monuments along path 0 until the current monument is the split.
        for (int i = 0; i < 3 && !(GM.monumentManager.GetCurrentMonument() is SplitMonument); i++)
        {
            RollToMonument();
            Choose(PathBlock(0));
        }
        RollToMonument();
        Assert.IsType<SplitBlock>(GM.blockManager.GetLastBlock());
        Assert.Equal(new[] { "City", "Harbor" }, GM.monumentManager.nextMonuments.Select(m => m.monumentName));
        Transform plank = GM.monumentManager.GetCurrentMonument().GetComponentInChildren<Rigidbody>().transform;
        Vector3 still = plank.position;
        Run("hover Split Sign", "wait 0.2");
        Assert.Equal("Choose your path", Text("Tooltip Header"));
        Assert.NotEqual(still, plank.position); // the sign rocks
        Run("leave Split Sign", "hover " + PathOf(PathBlock(1).gameObject), "wait 0.1");
        Assert.Equal("Path", Text("Tooltip Header"));
        Choose(PathBlock(1));
        // Path 1 at the split leads to Harbor, the second of the two next monuments.
        Assert.Equal("Harbor", GM.monumentManager.GetCurrentMonument().monumentName);
        Assert.Equal(550, PathBlock(0).GetTile().sequenceNumber);
    }

    [Fact]
    public void AHeldRelicTriggersOnItsConditionAndShowsItsStatus()
    {
        StartGame();
        RelicEntry relic = Relic(RelicType.HIGH_ROLL_GET_ROLL); // rolling more than 8 gives 1 energy
        Faces(9);
        Roll();
        Run("wait 3");
        // A roll of 9, above 8, gave 1 energy, and the status shows the roll that triggered it.
        Assert.Equal(1 + fillEnergy, GM.GetEnergy());
        Assert.Equal("9", relic.statusText.text);
        Faces(8);
        Roll();
        Run("wait 3");
        // A roll of 8 does not trigger, so energy and status stay as they were.
        Assert.Equal(1 + fillEnergy, GM.GetEnergy());
        Assert.Equal("9", relic.statusText.text);
    }

    [Fact]
    public void MayhemTiersBringCurseTilesThatTheCurseSlotForces()
    {
        StartGame(GameMode.MAYHEM, ("JOURNEY", 1));
        Faces(30);
        RollToMonument();
        Choose(PathBlock(0));
        // The first Mayhem tier adds a 2% curse tile chance.
        Assert.Equal(0.02f, GM.upgradeManager.GetTileChance(TileType.CURSE), 4);
        Assert.Contains("Curse</color> Tile chance +2%", Text("Tier Notification Text"));

        Upgrade always = UnityEngine.Object.Instantiate(GameData.CurseUpgrades[0]);
        // A copy of the first curse upgrade is raised to 1, so the next roll brings a curse tile.
        always.value = 1f;
        Unlock(always);
        Faces(3);
        Assert.Contains("[sound] CURSE_TILE", Roll());
        CurseBlock curse = Assert.IsType<CurseBlock>(GM.blockManager.GetLastBlock());
        Assert.True(GM.shop.curseShopEntry.gameObject.activeInHierarchy);
        Upgrade forced = GM.shop.curseShopEntry.GetUpgrade();
        Assert.Equal(curse.GetUpgrade().upgradeName, forced.upgradeName);
        // The curse forced into the shop slot is also unlocked.
        Assert.Contains(forced, GM.upgradeManager.unlockedUpgrades);
    }

    [Fact]
    public void TheLastMonumentWinsTheRunAndRecordsIt()
    {
        StartGame();
        Faces(200);
        string text = "";
        for (int i = 0; i < 40 && !GM.wonGame; i++)
            text += GM.WaitingForActivation() && GM.blockManager.GetLastBlock().canBeChosen ? Choose(PathBlock(0)) : Roll();
        Assert.True(GM.wonGame);
        Assert.Equal("Ending", ((YellowBlock)GM.blockManager.GetLastBlock()).monument.monumentName);
        Transform decoration = Host.FindActive("Follow Camera").transform;
        Assert.True(decoration.position.z < decoration.parent.position.z, "the Ending's decoration has moved along with the camera");
        text += Run("wait 1");
        Assert.True(Shown("Win Menu"));
        Assert.Contains("JOURNEY MODE", Text("Win Subtitle"));
        Assert.Equal((1, 1), (Int("Wins"), Int("STANDARD")));
        Assert.Equal(1, Int("Champion"));
        Assert.Equal(GM.monumentManager.GetCurrentTier() * 100 + 300, Int("TotalExperience")); // tiers + the Champion reward
        GM.uiManager.winMenu.Open(false);
        Run("wait 1");
        // Closing the win menu and waiting does not add the experience a second time.
        Assert.Equal(GM.monumentManager.GetCurrentTier() * 100 + 300, Int("TotalExperience"));
        Assert.Contains("[leaderboard] HighestTile_Normal", text);
        Assert.Contains("[sound] OPEN_PORTAL", text);
        Assert.Contains("[sound] WIN_GAME", text);
    }

    [Fact]
    public void OutOfRollsAndEnergyTheRunIsLostAndItsXpFillsTheAccount()
    {
        // A level-2 bar of 240/250 at 440 total puts level 2's start at 200 and level 3's start at
        // 450.
        StartGame(GameMode.STANDARD, ("TotalExperience", 440), ("XPFromLastTime", 100)); // level 2, 240/250
        Upgrade zero = Pool("Sculpt"); // tiles worth 0: no energy
        zero.value = -1;
        Unlock(zero);
        Faces(1);
        // Nine of the ten rolls; the key press below is the tenth.
        Roll(9);
        Assert.False(GM.lostGame);
        Run("key Space", "wait 0.3");
        GM.postActivationCooldown = true; // pending while the lose check runs
        Run("wait 1.5");
        Assert.False(GM.lostGame);
        GM.postActivationCooldown = false;
        Run("wait 0.3");
        GameEvents.instance.BlockActivated(GM.blockManager.blocks[0]); // during the lose check
        Run("wait 2");
        Assert.True(GM.lostGame);
        // Ten rolls in all, recorded as a distance of 10.
        Assert.Contains("distance of <color=yellow>10 <color=white>tiles", Text("Lose Subtitle"));
        Assert.Equal(10, Int("BestScore"));
        Run("wait 9");
        // The 100 in XPFromLastTime moves into TotalExperience, 440 to 540, and XPFromLastTime
        // goes back to 0.
        Assert.Equal(540, Int("TotalExperience"));
        Assert.Equal(0, Int("XPFromLastTime"));
        Assert.Equal(1, Int("Tier2"));
        Assert.Equal(GameData.Ranks[1].rankName, Text("Lose Rank Text")); // the second rank, at level 3
        Assert.Equal("Lvl. 3", Text("Lose Level Text"));
        // 540 − 450 = 90 into level 3, whose bar holds 300.
        Assert.Equal("90/300", Text("Lose XP Text"));
    }

    [Fact]
    public void PauseStopsTheGameAndItsButtonsRestartOrLeave()
    {
        StartGame();
        Run("key Escape");
        Assert.True(GM.isPaused);
        // Paused, the time scale is 0: Space rolls nothing and gameTime does not move.
        Assert.Equal(0f, Time.timeScale);
        float time = GM.gameTime;
        Run("key Space", "wait 0.5");
        Assert.Empty(GM.blockManager.blocks);
        Assert.Equal(time, GM.gameTime);
        Run("key Escape");
        Assert.False(GM.isPaused);
        Assert.Equal(1f, Time.timeScale);

        GameManager first = GM;
        Run("key Escape", "hold X 1.7", "wait 0.5");
        // Holding X for 1.7 seconds in the pause menu restarts the run: GM no longer returns the
        // first instance.
        Assert.NotSame(first, GM);
        Assert.False(GM.isPaused);
        first = GM;
        Run("key Escape", "click Pause Buttons/Restart Button", "wait 0.5");
        Assert.NotSame(first, GM);
        Assert.Equal(1f, Time.timeScale);
        // Time scale is back at 1 after the restart; the Loadout button then leaves for the main
        // menu with the loadout open.
        Run("key Escape", "click Pause Buttons/Loadout Button", "wait 1.5");
        Assert.Equal("MainMenu", SceneName);
        Assert.True(Shown("Loadout Menu"));
    }

    [Fact]
    public void TheFirstGameShowsTheTutorialPanelsInTurnOnlyOnce()
    {
        // A saved Tutorial of 0 makes this the first game.
        StartGame(GameMode.STANDARD, ("Tutorial", 0));
        Run("wait 0.2");
        Assert.True(Shown("Tutorial Panel 1"));
        Run("key Space", "wait 0.8");
        Assert.Empty(GM.blockManager.blocks); // no input before the panel's timer
        Faces(6);
        // After the first panel's timer a roll goes through and brings the second panel.
        Run("wait 3", "key Space", "wait 1");
        Assert.True(Shown("Tutorial Panel 2"));
        Run("wait 3.5", "click Tutorial Panel 2/Continue Button", "wait 0.6");
        Assert.True(Shown("Tutorial Panel 3"));
        GM.shop.allShopEntries[0].SetUpgrade(Pool("Light Tint"));
        Run("wait 3.8");
        Roll(4);
        // Buying an offer brings the fourth panel.
        Run("wait 3", "click Shop Entry 1", "wait 0.6");
        Assert.True(Shown("Tutorial Panel 4"));
        Run("wait 3.5", "click Tutorial Panel 4/Continue Button", "wait 1.5");
        Assert.False(Shown("Tutorial"));
        // Tutorial is saved as 1 once the last panel closes.
        Assert.Equal(1, Int("Tutorial"));

        Restart();
        // The restart goes back through the intro and the Standard button, and no tutorial panel
        // shows again.
        Run("wait 3.1", "key Space", "wait 0.8", "click Standard Button", "wait 2");
        Assert.False(Shown("Tutorial"));
    }

    [Fact]
    public void AChallengeRunShowsTheBannerAndAWinSendsItsDistance()
    {
        Dev();
        StartGame(GameMode.STANDARD, ("JOURNEY", 1));
        Faces(8);
        // Four rolls of 8 cover 8 × 4 = 32 tiles. The win saves that as ChallengeScore1 and posts
        // it to a leaderboard.
        Roll(4);
        Assert.False(GM.challengeManager.enteredChallenge);
        // Rolling alone does not enter the challenge; the shop tier upgrade does.
        Run("key KeypadDivide", "key U", "wait 0.5");
        Assert.True(GM.challengeManager.enteredChallenge);
        Assert.True(Shown("Challenge Banner"));
        Assert.StartsWith("You're in!", Text("Challenge Text"));
        // Keypad9 wins the run (the dev-key test checks that).
        string text = Run("key Keypad9", "wait 2");
        Assert.Equal("<color=yellow>Challenge completed!", Text("Win Challenge Text"));
        Assert.Equal(32, Int("ChallengeScore1"));
        Assert.Matches(@"\[leaderboard\] \S+ 32", text);
    }

    [Fact]
    public void AHighTileUnlocksItsAchievementAndTheRecordsAreKept()
    {
        Dev();
        StartGame(GameMode.STANDARD, ("City", 1), ("SOUND", "City"), ("SMASH", "SmashStandard"));
        Upgrade big = Pool("Sculpt"); // all tiles +99: worth 100
        big.value = 99;
        Unlock(big);
        Faces(6);
        Roll();
        // The first roll unlocks Getting Started, and its 100 XP are held in XPFromLastTime.
        Assert.Equal(1, Int("Getting Started"));
        Assert.Equal(100, Int("XPFromLastTime"));
        Assert.Equal("+100XP!", Text("Achievement Title"));
        Roll();
        Assert.Equal(100, HugeIntegerUtils.GetLong("HighestTile_NORMAL", 0));
        // Six tiles of 100 make the highest roll 600.
        Assert.Equal(600, HugeIntegerUtils.GetLong("HighestRoll_NORMAL", 0));
        // A tile of 100 does not reach Big Numbers.
        Assert.Equal(0, Int("Big Numbers"));

        Run("key Keypad9", "wait 1"); // a win with the City sounds
        Assert.Equal((1, 1), (Int("Champion"), Int("Traffic Enjoyer")));
        // The 100 is Getting Started's and the 300 the Champion reward, as the win test counts it.
        Assert.Equal(100 + 300 + 200, Int("TotalExperience"));
    }

    [Fact]
    public void ReachingAMonumentUnlocksItsSkinOnceWithANotice()
    {
        StartGame();
        Faces(30);
        RollToMonument();
        string text = Choose(PathBlock(0));
        // Reaching the first monument along path 0 saves its Temple skin and names it in the
        // notice.
        Assert.Equal(1, Int("Temple"));
        Assert.Equal("Temple", Text("Skin Description"));
        Assert.Contains("[sound] CONFIRM_RELIC", text);
    }

    [Fact]
    public void TooltipsShowOnHoverAndTheTilesBarShowsChancesAndValues()
    {
        StartGame();
        Run("hover Dark Tile Entry");
        Assert.Equal("50% chance to roll a Dark tile", Text("Tooltip Header"));
        // Dark tiles start worth 1, so min, expected and max are all 1.
        Assert.Equal("Min: 1\nExpected: 1\nMax: 1\n", Text("Tooltip Content"));
        Unlock(Pool("Dark Lucky Polish")); // +3 with a 50% chance
        Run("wait 0.1");
        // Expected 1 + 3 × 0.5 = 2.5; max 1 + 3 = 4.
        Assert.Equal("Min: 1\nExpected: 2.5\nMax: 4\n", Text("Tooltip Content"));
        string withAlt = null;
        // The content is read inside a frame while LeftAlt is down, since outside that the plain
        // text is shown.
        Action look = () => { if (Input.GetKey(KeyCode.LeftAlt)) withAlt = Text("Tooltip Content"); };
        Host.OnFrame += look;
        Run("hold LeftAlt 0.2");
        Host.OnFrame -= look;
        Assert.Equal("Min: 1\nExpected: 1 + (3*0.5) = 2.5\nMax: 1 + 3 = 4\n", withAlt);
        GM.alwaysShowDetails = Tiles(TileType.DARK).showDetails = true; // as Start reads the setting
        Tiles(TileType.DARK).UpdateToolTip();
        Run("wait 0.1");
        // With details always on, the plain view matches the LeftAlt view.
        Assert.Equal(withAlt, Text("Tooltip Content"));
        Run("leave Dark Tile Entry");

        ShopEntry entry = GM.shop.allShopEntries[0];
        string described = null;
        foreach (Upgrade offer in GameData.ShopUpgrades) // each offer of the pool describes itself, none keeps the last one's text
        {
            entry.SetUpgrade(offer);
            Assert.NotEqual(described, entry.GetComponent<TooltipTrigger>().content);
            described = entry.GetComponent<TooltipTrigger>().content;
        }

        Faces(30);
        RollToMonument();
        Run("hover " + PathOf(GM.blockManager.blocks[0].gameObject), "wait 0.2");
        Assert.False(Shown("Tooltip System/Tooltip")); // a normal block has no tooltip
        Run("hover " + PathOf(PathBlock(2).gameObject), "wait 0.1");
        // The third path block at the monument holds the SAME_COLOR_STREAK relic and shows its
        // name.
        Assert.Equal(GameData.GetRelic(RelicType.SAME_COLOR_STREAK).upgradeName, Text("Tooltip Header"));
    }

    [Fact]
    public void OutOfRollsTheRefreshRelicShowsTheRefreshNotice()
    {
        StartGame();
        Relic(RelicType.REFRESH_GET_ENERGY);
        Faces(0);
        // Ten rolls use up every roll, but with the refresh relic held the run is not lost.
        Roll(10);
        Run("wait 3");
        Assert.False(GM.lostGame);
        Assert.Equal(1f, Host.FindActive("Refresh Notification").GetComponent<CanvasGroup>().alpha);
        Run("key R", "wait 0.5");
        // Pressing R hides the refresh notice again.
        Assert.Equal(0f, Host.FindActive("Refresh Notification").GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void WithWriteLogsOnTheEndOfAGameWritesARunLog()
    {
        // Like Dev, this variable stays set for the rest of the process.
        Environment.SetEnvironmentVariable("WRITE_LOGS", "1");
        Dev();
        StartGame();
        string logs = Path.Combine(Application.streamingAssetsPath, "Logs");
        string file = Path.Combine(logs, "Run0 L.txt");
        try
        {
            Roll();
            // Backspace ends the run as a loss, which the log records as no surrender.
            Run("key Backspace", "wait 0.5");
            Assert.True(GM.lostGame);
            Assert.StartsWith("Lost Game: isSurrender = False\n", File.ReadAllText(file));
        }
        finally { if (Directory.Exists(logs)) Directory.Delete(logs, true); }
    }

    [Fact]
    public void DevKeysDoWhatTheScriptsSay()
    {
        Dev();
        StartGame();
        Run("key Keypad7", "key F1", "key F2");
        Assert.Equal(9, GM.GetEnergy());
        Run("key Keypad0", "key Keypad1", "key F3");
        Assert.Equal(11, GM.GetRollsLeft());
        Run("key Keypad6");
        Assert.Equal(10003, GM.GetFreeRefreshes());
        Run("key KeypadMultiply", "key KeypadDivide", "key KeypadPlus");
        Assert.Equal(101100, GM.GetPoints());
        Upgrade offer = GM.shop.allShopEntries[0].GetUpgrade();
        Run("key KeypadPeriod");
        // KeypadPeriod changes the offer but spends no free refresh.
        Assert.NotSame(offer, GM.shop.allShopEntries[0].GetUpgrade());
        Assert.Equal(10003, GM.GetFreeRefreshes());
        Relic(RelicType.ROLL_20);
        Run("key T", "key Space", "wait 1");
        // With the ROLL_20 relic held, T then Space makes a roll of 20 blocks.
        Assert.Equal(20, GM.blockManager.blocks.Count);
        Run("key H");
        EventBox box = Host.FindActive("Event Box").GetComponent<EventBox>();
        // After H, no rigidbody under the event box's first activation object is kinematic,
        // inactive children included.
        Assert.All(box.activateObjects[0].GetComponentsInChildren<Rigidbody>(true), r => Assert.False(r.isKinematic));
        Run("key Keypad9", "wait 0.5");
        Assert.True(GM.wonGame);
    }

    [Fact]
    public void MusicAndSoundsFollowTheGame()
    {
        string text = Start();
        Assert.Contains("[sound] START_INTRO_MENU", text);
        // Clicks through the intro, the tutorial prompt and the update panel to reach the main
        // menu music.
        text = Run("wait 3.1", "key Space", "wait 1", "wait 3", "click Continue Button", "wait 0.7", "click Normal Button", "click Update Panel/Close Button", "wait 0.5");
        Assert.Contains("[sound] Music Main Menu", text);
        // Saving Tutorial as 1 lets Standard start the game without the tutorial.
        Saved(("Tutorial", 1));
        text = Run("click Standard Button", "wait 2.5");
        Assert.Contains("[sound] PRESS_MENU_BUTTON_START", text);
        Assert.Contains("[sound] Music Start", text);
        Faces(30);
        text = RollToMonument();
        Assert.Contains("[sound] CHOOSE_RELIC", text);
        text = Choose(PathBlock(0));
        Assert.Contains("[sound] CONFIRM_RELIC", text);
        Assert.Contains("[sound] Music Garden", text);
        text = Run("key Escape", "click Surrender Button", "wait 2.5");
        Assert.Contains("[sound] Music Lose Game", text);
    }

    [Fact]
    public void TheCameraFollowsTheDiceTurnsAndTheWayReacts()
    {
        StartGame();
        Transform rig = Host.FindActive("Camera Rig").transform;
        float start = rig.position.z;
        Faces(6);
        Roll(4);
        Run("wait 2");
        // The rig moved more than 10 units along z while the blocks were laid.
        Assert.True(rig.position.z > start + 10, "the camera follows the blocks");
        Assert.True(GM.blockManager.blocks[9].groundModel.transform.position.y > GM.blockManager.blocks[0].groundModel.transform.position.y,
            "the ground box lifts the ground under its blocks");
        Assert.True(Shown("Falling Rocks"), "the event box fires when a block enters it");
        BoxCollider blockBox = GM.blockManager.blocks[9].GetComponentInChildren<BoxCollider>();
        Bounds seen = Host.FindActive("Ground Box").GetComponent<GroundBox>().TransformBoundsToWorldSpace(blockBox);
        // The ground box's world-space bounds for the block's collider match the collider's own
        // bounds within 0.01.
        Assert.True((blockBox.bounds.center - seen.center).magnitude < 0.01f, "the ground box sees a block where it is");
        Assert.False(Host.FindActive("Rock 1").GetComponent<Rigidbody>().isKinematic);

        Quaternion before = Dice.transform.rotation;
        Run("drag 200 100 0.3");
        // Dragging across the screen turns the dice by more than a degree.
        Assert.True(Quaternion.Angle(before, Dice.transform.rotation) > 1f, "dragging turns the dice");
    }
}
