/*
 * Applies relic effects by reacting to game events subscribed in Start: each spawned block, each
 * roll, each shop refresh and the end of a spawn batch. Each handler looks up the relics it needs
 * through GameManager.GetRelicEntry and skips any relic not held. Per-roll lists collect normal
 * and multiply blocks as they spawn; OnSpawnBlocksFinished uses them to apply multipliers and the
 * double-lowest bonus, then clears them. Counter fields carry streaks and tallies across events
 * and appear in each relic's status text.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class RelicManager : MonoBehaviour {
    
    public List<RelicEntry> relicEntries = new List<RelicEntry>();

    
    public GameObject relicEntryPrefab;
    
    public GameObject relicPanel;

    
    /// <summary>
    /// Tile type of the previous spawned block, written only while the color streak relic is held.
    /// </summary>
    public TileType lastTileType = TileType.NONE;
    
    /// <summary>
    /// Filled by OnSpawnBlock and cleared only when a non-generating spawn batch finishes.
    /// </summary>
    private List<NormalBlock> blocksInCurrentRoll = new List<NormalBlock>();
    
    private List<MultiplyBlock> multiplyBlocksInCurrentRoll = new List<MultiplyBlock>();
    
    /// <summary>
    /// Length of the current run of spawned blocks matching the streak relic's tile type. Any other
    /// type resets it to 0.
    /// </summary>
    public int consecutiveSameColorCount;
    
    /// <summary>
    /// Matching normal blocks counted whether or not they are in a row. It resets to 0 when it
    /// reaches the condition value.
    /// </summary>
    public int nonConsecutiveSameColorCount;

    /// <summary>
    /// Blocks spawned while the distance relic is held. It is never reset; the modulo below gives
    /// progress within each cycle.
    /// </summary>
    private int energyRelicDistance;
    
    /// <summary>
    /// Consecutive matching normal blocks whose value fell below their tile's expected value.
    /// </summary>
    private int fallacyCount;

    
    /// <summary>
    /// Refreshes since the refresh relic last paid out.
    /// </summary>
    public int refreshGetEnergyCount;

    
    /// <summary>
    /// GameEvents.instance must already exist when Start runs, since all four handlers are
    /// registered on it here.
    /// </summary>
    public void Start() {
        GameEvents.instance.OnSpawnBlock += OnSpawnBlock;
        GameEvents.instance.OnRoll += OnRoll;
        GameEvents.instance.OnRefreshed += OnRefreshed;
        GameEvents.instance.OnSpawnBlocksFinished += OnSpawnBlocksFinished;
    }

    
    /// <summary>
    /// The entry is created under the relic panel and registered before any type-specific setup.
    /// The upgrade-shop relic upgrades the shop at pickup. RelicAdded is raised last, when the
    /// entry is already in relicEntries.
    /// </summary>
    public void AddRelic(RelicUpgrade relicUpgrade) {
        RelicEntry relicEntry = Instantiate(relicEntryPrefab, relicPanel.transform).GetComponent<RelicEntry>();
        relicEntry.Initialize(relicUpgrade);
        relicEntries.Add(relicEntry);
        if (relicEntry.relic.relicType == RelicType.DISTANCE_GET_ROLL) {
            relicEntry.SetStatusText("0", 0f);
        }

        if (relicEntry.relic.relicType == RelicType.UPGRADE_SHOP) {
            GameManager.instance.shop.UpgradeShop();
        }

        GameEvents.instance.RelicAdded(relicUpgrade);
    }

    /// <summary>
    /// Matches by reference to the same upgrade asset and returns null when no entry holds it.
    /// </summary>
    public RelicEntry GetRelicEntry(RelicUpgrade relicUpgrade) {
        foreach (RelicEntry entry in relicEntries) {
            if (entry.relic == relicUpgrade) {
                return entry;
            }
        }
        return null;
    }
    
    public void OnSpawnBlock(Block block) {
        RelicEntry energyRelic = GameManager.GetRelicEntry(RelicType.DISTANCE_GET_ROLL);
        RelicEntry colorStreakRelic = GameManager.GetRelicEntry(RelicType.SAME_COLOR_STREAK);
        RelicEntry sameColorRelic = GameManager.GetRelicEntry(RelicType.SAME_COLOR_COUNT);
        RelicEntry multiplyTileRelic = GameManager.GetRelicEntry(RelicType.MULTIPLY_TILE);
        RelicEntry gamblersFallacyRelic = GameManager.GetRelicEntry(RelicType.GAMBLERS_FALLACY);
        RelicEntry deductionCurseRelic = GameManager.GetRelicEntry(RelicType.DEDUCTION_CURSE);

        // Multiply blocks are queued for OnSpawnBlocksFinished, and with the multiply relic held
        // they also trigger it right away.
        if (block is MultiplyBlock)
        {
            multiplyBlocksInCurrentRoll.Add((MultiplyBlock)block);
            if (multiplyTileRelic != null) {
                multiplyTileRelic.Trigger();
            }
        }

        if (block is NormalBlock)
        {
            blocksInCurrentRoll.Add((NormalBlock)block);
        }

        // For a normal block of the relic's tile type, a value below the expected value extends
        // the streak and any other value resets it. Blocks of other types leave the streak alone.
        // At the condition value the block is raised to the tile's max after 0.15s, and the gain
        // is added to points. E.g. condition 3, three low rolls in a row, value 4 and max 10 adds
        // 6.
        if (gamblersFallacyRelic != null) {
            if (block is NormalBlock normalBlock)
            {
                TileType tileType = ((NormalTile)normalBlock.GetTile()).tileType;
                if (tileType == gamblersFallacyRelic.relic.tileType) {
                    TileEntry tileEntry = GameManager.instance.uiManager.tilesBar.GetTileEntry(gamblersFallacyRelic.relic.tileType);
                    float expectedValue = tileEntry.GetExpectedValue();
                    // When the deduction curse targets this tile with currentInt -1, the expected
                    // value is forced negative and the high-value achievement check is skipped.
                    if (deductionCurseRelic != null && deductionCurseRelic.relic.tileType == tileType && deductionCurseRelic.relic.currentInt == -1) {
                        expectedValue = -Mathf.Abs(expectedValue);
                    }
                    else {
                        GameManager.instance.achievementManager.CheckHighValueAchievement(normalBlock.GetTile().value);
                    }
                    if (block.GetTile().value < expectedValue) {
                        fallacyCount++;
                    } else {
                        fallacyCount = 0;
                    }
                    gamblersFallacyRelic.SetStatusText(fallacyCount.ToString(), 0f);
                    if (fallacyCount >= gamblersFallacyRelic.GetConditionValue()) {
                        fallacyCount = 0;
                        long maxVal = tileEntry.GetMaxValue();
                        // Inside the delayed call, maxVal is negated whenever the curse relic
                        // targets this tile.
                        LeanTween.delayedCall(normalBlock.valueText.gameObject, 0.15f, () => {
                            normalBlock.textHasChanged = true;
                            long val = block.GetTile().value;
                            if (deductionCurseRelic != null && deductionCurseRelic.relic.tileType == tileType) {
                                maxVal = -System.Math.Abs(maxVal);
                            }
                            
                            if (GameManager.instance.blockManager.IsSmashValue(maxVal)) normalBlock.PlaySmashAnimation();
                            normalBlock.GetTile().value = maxVal;
                            normalBlock.valueText.text = maxVal.ToString();
                            GameManager.instance.achievementManager.CheckHighValueAchievement(maxVal);
                            LeanTween.scale(normalBlock.valueText.gameObject, new Vector3(0.6f, 0.6f, 0.6f), 1f)
                                .setEasePunch();
                            // val is read when the call fires, so the points added are measured
                            // from the block's value at that moment.
                            GameManager.instance.AddPoints(maxVal - val);
                        });
                        // The status keeps the count that paid out; after 1s it shows the reset
                        // counter.
                        LeanTween.delayedCall(gamblersFallacyRelic.gameObject, 1f, () => {
                            gamblersFallacyRelic.SetStatusText(fallacyCount.ToString(), 0f);
                        });
                        gamblersFallacyRelic.Trigger();
                        GameManager.instance.AddEnergy((int) gamblersFallacyRelic.GetValue());
                    }
                }
                else {
                    GameManager.instance.achievementManager.CheckHighValueAchievement(normalBlock.GetTile().value);
                }
            }
        } else {
            // Without the fallacy relic, every normal block is still checked for the high-value
            // achievement.
            if (block is NormalBlock normalBlock)
            {
                GameManager.instance.achievementManager.CheckHighValueAchievement(normalBlock.GetTile().value);
            }
        }
        
        if (colorStreakRelic != null)
        {
            TileType blockTileType = GetTileType(block);
            if (blockTileType == colorStreakRelic.relic.tileType)
            {
                consecutiveSameColorCount += 1;
            }
            else
            {
                consecutiveSameColorCount = 0;
            }

            // Pays on every multiple of the condition while the run lasts, without resetting the
            // counter. E.g. with condition 3 it pays at 3, 6 and 9 in a row.
            if (consecutiveSameColorCount % colorStreakRelic.GetConditionValue() == 0 && consecutiveSameColorCount != 0)
            {
                colorStreakRelic.Trigger();
                GameManager.instance.AddEnergy((int) colorStreakRelic.GetValue());
            }

            lastTileType = blockTileType;

            // The status stays blank until a run of 2.
            if (consecutiveSameColorCount < 2) {
                colorStreakRelic.SetStatusText("", 0f);
            }
            else {
                colorStreakRelic.SetStatusText(consecutiveSameColorCount.ToString(), 0f);
            }
        }

        if (energyRelic != null)
        {
            energyRelicDistance += 1;
            // Shows progress within the current cycle, e.g. condition 5 and distance 12 shows 2.
            // On an exact multiple, 100 replaces it.
            energyRelic.SetStatusText((energyRelicDistance % energyRelic.GetConditionValue()).ToString(), 0f);
            if (energyRelicDistance != 0 && energyRelicDistance % energyRelic.GetConditionValue() == 0)
            {
                energyRelic.SetStatusText(100.ToString(), 0f);
                energyRelic.Trigger();
                GameManager.instance.AddEnergy((int)energyRelic.GetValue());
            }
        }
        
        // Counts only normal blocks, and non-matching ones leave the tally unchanged. The equality
        // check pays exactly at the condition value, after which the count restarts from 0.
        if (sameColorRelic != null && block is NormalBlock countedBlock) {
            if (((NormalTile) countedBlock.GetTile()).tileType == sameColorRelic.relic.tileType) {
                nonConsecutiveSameColorCount += 1;
            }
            sameColorRelic.SetStatusText(nonConsecutiveSameColorCount.ToString(), 0f);
            if (nonConsecutiveSameColorCount == sameColorRelic.GetConditionValue()){
                sameColorRelic.Trigger();
                nonConsecutiveSameColorCount = 0;
                GameManager.instance.AddEnergy((int)sameColorRelic.GetValue());
            }
        }
    }

    /// <summary>
    /// Special block classes map to fixed tile types; any other block reports its tile's type.
    /// </summary>
    public TileType GetTileType(Block block) {
        if (block is EnergyBlock) {
            return TileType.ENERGY;
        } 
        if (block is RefreshBlock) {
            return TileType.REFRESH;
        }
        if (block is MultiplyBlock) {
            return TileType.MULTIPLY;
        }
        if (block is SplitBlock) {
            return TileType.SPLIT;
        }

        return block.GetTile().GetTileType();
    }
    
    public void OnSpawnBlocksFinished(List<Block> blocks, Block lastBlock, bool isGenerating) {
        RelicEntry doubleLowestPointsRelic = GameManager.GetRelicEntry(RelicType.DOUBLE_LOWEST_POINTS);
        // During generating batches nothing is applied or cleared, so the per-roll lists keep
        // growing until a non-generating finish.
        if (!isGenerating) {
            long newPoints = 0;
            NormalBlock minBlock = null;
            long minValue = long.MaxValue;
            // The strict less-than keeps the first block on ties. Without the relic, minBlock
            // stays null and no block is doubled.
            if (doubleLowestPointsRelic != null) {
                foreach (NormalBlock normalBlock in blocksInCurrentRoll) {
                    if (normalBlock.GetTile().value < minValue) {
                        minValue = normalBlock.GetTile().value;
                        minBlock = normalBlock;
                    }
                }
            }
            foreach (NormalBlock normalBlock in blocksInCurrentRoll) {
                long lastVal = normalBlock.GetTile().value;
                long newValue = lastVal;
                // Each multiply block scales the value in turn, and Convert.ToInt64 rounds half to
                // even after every step. E.g. 3 with x1.5 gives 4, since 4.5 rounds to 4.
                foreach (MultiplyBlock multiplyBlock in multiplyBlocksInCurrentRoll) {
                    newValue = System.Convert.ToInt64(newValue * multiplyBlock.GetUpgrade().value);
                }
                // The doubling always applies to the lowest block, but the relic triggers only
                // when the doubled value is positive.
                if (normalBlock == minBlock) {
                    newValue *= 2;
                    if (newValue > 0) {
                        doubleLowestPointsRelic.Trigger();
                    }
                }
                // Zero or unchanged results are skipped. The point gain is added at once, while
                // the shown value updates after 0.3s.
                if (newValue != 0 && newValue != lastVal) {
                    newPoints += newValue - lastVal;
                    LeanTween.delayedCall(normalBlock.valueText.gameObject, 0.3f, () => {
                            if (GameManager.instance.blockManager.IsSmashValue(newValue)) normalBlock.PlaySmashAnimation();
                            GameManager.instance.achievementManager.CheckHighValueAchievement(newValue);
                            normalBlock.textHasChanged = true;
                            normalBlock.GetTile().value = newValue;
                            normalBlock.valueText.text = newValue.ToString();
                            LeanTween.cancel(normalBlock.valueText.gameObject);
                            LeanTween.scale(normalBlock.valueText.gameObject, new Vector3(0.6f, 0.6f, 0.6f), 1f)
                                .setEasePunch();
                        }
                    );
                }
            }

            GameManager.instance.AddPoints(newPoints);
            // Cleared so the next roll starts empty.
            multiplyBlocksInCurrentRoll.Clear();
            blocksInCurrentRoll.Clear();
        }
    }
    
    public void OnRoll(List<Tile> tiles, Dice dice, Roll roll) {
        RelicEntry highRollGetRollRelic = GameManager.GetRelicEntry(RelicType.HIGH_ROLL_GET_ROLL);
        if (highRollGetRollRelic != null)
        {
            // Strictly greater than the condition, e.g. condition 5 pays on a 6 but not on a 5.
            if (roll.value > highRollGetRollRelic.GetConditionValue())
            {
                highRollGetRollRelic.Trigger();
                highRollGetRollRelic.SetStatusText(roll.value.ToString(), 0.5f);
                GameManager.instance.AddEnergy((int) highRollGetRollRelic.GetValue());
            }
        }
    }
    
    public void OnRefreshed(int count) {
        RelicEntry shopTempSlotRelic = GameManager.GetRelicEntry(RelicType.SHOP_TEMP_SLOT);
        RelicEntry refreshGetEnergyRelic = GameManager.GetRelicEntry(RelicType.REFRESH_GET_ENERGY);
        
        // The temporary shop slot is unlocked on the first refresh only, which extends the panel,
        // while the relic triggers and grants energy on every refresh.
        if (shopTempSlotRelic != null)
        {
            ShopEntry shopEntry = GameManager.instance.shop.GetTemporaryShopEntry();
            if (!shopEntry.unlocked) {
                GameManager.instance.shop.ExtendShopPanel();
                shopEntry.UnlockEntry();
            }
            shopTempSlotRelic.Trigger();
            GameManager.instance.AddEnergy((int) shopTempSlotRelic.GetValue());
        }

        if (refreshGetEnergyRelic != null)
        {
            refreshGetEnergyCount += 1;
            refreshGetEnergyRelic.SetStatusText(refreshGetEnergyCount.ToString(), 0f);
            // At the condition value the counter resets to 0. The status keeps the paying count
            // for 1s, then shows the reset value.
            if (refreshGetEnergyCount >= refreshGetEnergyRelic.GetConditionValue())
            {
                refreshGetEnergyCount = 0;
                refreshGetEnergyRelic.Trigger();
                GameManager.instance.AddEnergy((int) refreshGetEnergyRelic.GetValue());
                LeanTween.delayedCall(refreshGetEnergyRelic.gameObject, 1f, () => {
                    refreshGetEnergyRelic.SetStatusText(refreshGetEnergyCount.ToString(), 0f);
                });
            }
        }
    }
}
