/*
 * Produces the run's numbered tiles in batches. GenerateTiles starts a batch of count tiles, and
 * Generate numbers each tile one past currentTile, which carries across batches. A tile is the
 * special tile from the special tile manager when its number matches; otherwise MakeTile rolls a
 * curse, blessing, reward or normal tile from the unlocked upgrades. A special tile that pauses
 * generation stops the loop with tiles still owed; IsGenerating then reports true until
 * ContinueGenerating resumes the same batch.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sequence : MonoBehaviour
{
    /// <summary>
    /// All tiles of the current batch, across pauses; each GenerateTiles call starts a new list.
    /// </summary>
    public List<Tile> tiles = new List<Tile>();
    /// <summary>
    /// Number of the last tile made so far; the next tile gets currentTile + 1.
    /// </summary>
    public int currentTile = 0;

    private int tilesLeft = 0;
    private bool isGenerating = false;

    public void GenerateTiles(int count)
    {
        tiles = new List<Tile>();
        tilesLeft = count;
        Generate();
    }

    public bool IsGenerating()
    {
        return isGenerating;
    }

    public void ContinueGenerating()
    {
        Generate();
    }

    public void ReplaceLastTile(Tile tile)
    {
        // Replaced only when the last tile carries the same sequence number; otherwise the call
        // does nothing.
        if (tiles.Count > 0 && tiles[tiles.Count - 1].sequenceNumber == tile.sequenceNumber)
        {
            tiles[tiles.Count - 1] = tile;
        }
    }

    private void Generate()
    {
        isGenerating = false;
        List<Tile> newTiles = new List<Tile>();

        // After a win or loss, the remaining count is dropped, so nothing more is made, but
        // GenerateTiles still fires with an empty list.
        if (GameManager.instance.wonGame || GameManager.instance.lostGame)
        {
            tilesLeft = 0;
        }

        while (tilesLeft > 0)
        {
            int sequenceNumber = currentTile + 1;
            Tile specialTile = GameManager.instance.specialTileManager.GetNextSpecialTile(currentTile);

            Tile tile;
            if (specialTile != null && specialTile.sequenceNumber == sequenceNumber)
            {
                tile = specialTile;
            }
            else
            {
                tile = MakeTile(sequenceNumber);
            }

            currentTile = sequenceNumber;
            tilesLeft--;
            tiles.Add(tile);
            newTiles.Add(tile);
            // Raised per tile before the batch event, so listeners see each tile as it is added.
            GameEvents.instance.GenerateTile(tile);

            if (tile == specialTile && tile.PauseGeneration())
            {
                // Example: a batch of 5 that pauses on its second tile leaves tilesLeft 3 and
                // isGenerating true; pausing on the last tile leaves it false.
                isGenerating = tilesLeft > 0;
                break;
            }
        }

        // Carries only the tiles made in this call, not the whole batch.
        GameEvents.instance.GenerateTiles(newTiles);
    }

    private Tile MakeTile(int sequenceNumber)
    {
        UpgradeManager upgradeManager = GameManager.instance.upgradeManager;
        // One draw in [0, 1] is walked through consecutive bands. Example: with curse 0.1,
        // blessing 0.05 and a ROLLS_ADD at 0.2, a draw of 0.12 becomes 0.02 after the curse band,
        // which is below 0.05, so it is a blessing. A draw of 0.3 ends as 0.15, which falls in the
        // roll band. Whatever lies past all bands gives a normal tile.
        float roll = Random.Range(0f, 1f);

        float curseChance = upgradeManager.GetTileChance(TileType.CURSE);
        if (roll < curseChance)
        {
            // The curse effect is picked uniformly from curseEffects, which must be non-empty
            // whenever the curse chance is above zero; the same holds for blessings below.
            Upgrade curse = upgradeManager.curseEffects[Random.Range(0, upgradeManager.curseEffects.Count)];
            // Curses and blessings both make a CurseTile; the last argument is true for a curse
            // and false for a blessing.
            return new CurseTile(sequenceNumber, curse, true);
        }
        roll -= curseChance;

        float blessingChance = upgradeManager.GetTileChance(TileType.BLESSING);
        if (roll < blessingChance && roll >= 0f)
        {
            Upgrade blessing = upgradeManager.blessingEffects[Random.Range(0, upgradeManager.blessingEffects.Count)];
            return new CurseTile(sequenceNumber, blessing, false);
        }
        roll -= blessingChance;

        foreach (Upgrade upgrade in upgradeManager.unlockedUpgrades)
        {
            if (!UpgradeManager.IsTileReward(upgrade))
            {
                continue;
            }
            if (roll < upgrade.probability && roll >= 0f)
            {
                // Every tile-reward type, including a MULTIPLY dice face, becomes a RollTile
                // carrying the reward upgrade.
                return new RollTile(sequenceNumber, GetRewardUpgrade(upgrade));
            }
            roll -= upgrade.probability;
        }

        return MakeNormalTile(sequenceNumber);
    }

    // A refresh tile also gives the unlocked REFRESH_TILE_ADD values.
    private Upgrade GetRewardUpgrade(Upgrade upgrade)
    {
        if (upgrade.upgradeType != UpgradeType.REFRESH_ADD)
        {
            return upgrade;
        }

        float extra = 0f;
        foreach (Upgrade refreshTileAdd in GameManager.instance.upgradeManager.GetUpgradesOfType(UpgradeType.REFRESH_TILE_ADD))
        {
            if (refreshTileAdd.tileType == TileType.REFRESH || refreshTileAdd.tileType == TileType.ALL)
            {
                extra += refreshTileAdd.value;
            }
        }
        if (extra == 0f)
        {
            return upgrade;
        }

        // A copy carries the extra, e.g. a REFRESH_ADD of 1 with REFRESH_TILE_ADD values totalling
        // 2 gives a reward of 3, while the unlocked upgrade keeps 1.
        Upgrade reward = Instantiate(upgrade);
        reward.value += extra;
        return reward;
    }

    private NormalTile MakeNormalTile(int sequenceNumber)
    {
        UpgradeManager upgradeManager = GameManager.instance.upgradeManager;

        // Light and dark chances pull against each other around one half, e.g. light 0.2 and dark
        // 0 give 0.6, and equal chances give 0.5. The result is clamped to [0, 1].
        float lightChance = Mathf.Clamp01((upgradeManager.GetTileChance(TileType.LIGHT) + 1f - upgradeManager.GetTileChance(TileType.DARK)) / 2f);
        BiasedRandomGenerator colorGenerator = new BiasedRandomGenerator(lightChance);
        // The generator is built with lightChance, and an "A" result gives a light tile.
        TileType tileType = colorGenerator.Generate().Item1 == "A" ? TileType.LIGHT : TileType.DARK;

        long value = GetTileValue(tileType);

        RelicEntry deductionCurseRelic = GameManager.GetRelicEntry(RelicType.DEDUCTION_CURSE);
        // With the DEDUCTION_CURSE relic on this tile type and its currentInt at -1, the value is
        // forced negative.
        if (deductionCurseRelic != null && deductionCurseRelic.relic.tileType == tileType && deductionCurseRelic.relic.currentInt == -1)
        {
            value = -System.Math.Abs(value);
        }

        return new NormalTile(sequenceNumber, value, tileType);
    }

    // As TileEntry: adds x (1 + multiplies) x multiply-multiplies.
    private long GetTileValue(TileType tileType)
    {
        // Upgrades for this tile type or for ALL count. With no TILE_ADD, add stays 0, so the
        // value is 0 whatever the multipliers.
        float add = 0f;
        float multiply = 1f;
        float multiplyMultiply = 1f;

        foreach (Upgrade upgrade in GameManager.instance.upgradeManager.unlockedUpgrades)
        {
            if (upgrade.tileType != tileType && upgrade.tileType != TileType.ALL)
            {
                continue;
            }

            if (upgrade.upgradeType == UpgradeType.TILE_ADD)
            {
                if (Triggers(upgrade))
                {
                    add += upgrade.value;
                }
            }
            else if (upgrade.upgradeType == UpgradeType.TILE_MULTIPLY)
            {
                if (Triggers(upgrade))
                {
                    multiply += upgrade.value;
                }
            }
            else if (upgrade.upgradeType == UpgradeType.TILE_MULTIPLY_MULTIPLY)
            {
                // Multiply-multiplies apply only at probability exactly 1; other values of this
                // type are ignored.
                if (upgrade.probability == 1)
                {
                    multiplyMultiply *= upgrade.value;
                }
            }
        }

        // Example: adds 3 and 2, a TILE_MULTIPLY of 0.5 and a multiply-multiply of 2 give 5 x 1.5
        // x 2 = 15. Math.Round rounds halves to even, so 2.5 gives 2.
        return (long)System.Math.Round((double)add * multiply * multiplyMultiply);
    }

    /// <summary>
    /// Chance upgrades are re-rolled for every tile; probability 1 always triggers, and probability
    /// 0 never does.
    /// </summary>
    private static bool Triggers(Upgrade upgrade)
    {
        if (upgrade.probability == 1)
        {
            return true;
        }
        return Random.Range(0f, 1f) < upgrade.probability;
    }
}
