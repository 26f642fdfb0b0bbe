/*
 * Turns generated tiles into blocks placed one after another along world z. SpawnBlocks spreads a
 * batch over half a second using delayed calls. Each call either uses a block that already exists
 * for the tile in futureBlocks or instantiates a normal or purple block, and SpawnBlock then
 * positions it, scores its value and announces it. SpawnBlocksFinished reports the block list
 * together with the block that ended the previous batch. IsSmashValue decides whether a value is
 * high enough relative to the light and dark tile bars to count as a smash.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockManager : MonoBehaviour
{
    public GameObject normalBlockPrefab;
    public GameObject purpleBlockPrefab;
    public GameObject curseBlockPrefab;
    public GameObject blessingBlockPrefab;
    public GameObject rollBlockPrefab;
    public GameObject refreshBlockPrefab;
    public GameObject multiplyBlockPrefab;
    public GameObject energyBlockPrefab;
    public ParticleController deductionCurseParticleController;
    public ParticleController smashParticleController;
    public ParticleController spawnParticleController;
    /// <summary>
    /// Blocks actually placed, in path order. The last entry is used for positioning and as the
    /// last block passed to events.
    /// </summary>
    public List<Block> blocks = new List<Block>();
    /// <summary>
    /// Blocks created ahead of time for particular tiles. SpawnBlocks uses one of these instead of
    /// instantiating when its tile matches, and MakeDecision removes the chosen one.
    /// </summary>
    public List<Block> futureBlocks = new List<Block>();

    public Vector3 currentPosition = new Vector3(0f, 0f, 0f);

    public Material darkMaterial;
    public Material lightMaterial;
    public Material finalYellowBlockMaterial;
    public Material yellowUnlockedMaterial;
    public Material yellowLockedMaterial;
    public Material yellowUnlockableMaterial;
    public Material invisibleBlockMaterial;
    public Material splitBlockMaterial;
    public Material multiplyBlockMaterial2;

    /// <summary>
    /// True from the start of a batch until the call that finishes it runs; IsSpawning reports this
    /// flag.
    /// </summary>
    bool startedSpawning = false;

    public void Awake()
    {

    }

    public void Start()
    {
        GameEvents.instance.OnGenerateTiles += OnGenerateTiles;
    }

    public void SetupSkins()
    {
        // Creates a new material copied from darkMaterial and stores it as lightMaterial.
        lightMaterial = new Material(darkMaterial);
    }

    public void ReplaceLastBlock(Block block)
    {
        // Overwrites the last slot instead of appending, so the count stays the same; blocks must
        // not be empty.
        blocks[blocks.Count - 1] = block;
    }

    public void SpawnBlocks(List<Tile> tiles)
    {
        // After a win or loss, or for an empty tile list, nothing spawns and no event is raised.
        if (GameManager.instance.wonGame || GameManager.instance.lostGame)
        {
            return;
        }

        if (tiles.Count == 0)
        {
            return;
        }

        startedSpawning = true;

        // Captured before any new block is added, so the finish event reports the block that ended
        // the previous batch, or null on the first batch.
        Block lastBlock = null;
        if (blocks.Count > 0)
        {
            lastBlock = blocks[blocks.Count - 1];
        }

        float intervalFinalValue = 0.50f;
        // Spreads the batch over 0.5 s. With 4 tiles the interval is 0.125, and the delayed calls
        // run at 0, 0.125, 0.25 and 0.375 s.
        float interval = intervalFinalValue / (float)tiles.Count;
        float delay = 0f;

        foreach (Tile tile in tiles)
        {
            // Compared by reference with the final element of the list.
            bool isLastTile = tile == tiles[tiles.Count - 1];
            LeanTween.delayedCall(gameObject, delay, () =>
            {
                SetNewPosition();
                Block futureBlock = GetFutureBlockFromTile(tile);
                // A block that already exists for this tile replaces instantiation. The first
                // block of each path of the current monument starts its spawn animation, the block
                // is appended, and the finish event fires at once, wherever the tile sits in the
                // batch.
                if (futureBlock != null)
                {
                    foreach (List<Block> path in GameManager.instance.monumentManager.GetCurrentMonument().paths)
                    {
                        path[0].PlaySpawnAnimation();
                    }

                    startedSpawning = false;

                    blocks.Add(futureBlock);
                    GameEvents.instance.SpawnBlocksFinished(blocks, lastBlock, GameManager.instance.sequence.IsGenerating());
                }
                else
                {
                    SpawnBlock(tile, interval);
                    if (isLastTile)
                    {
                        startedSpawning = false;
                        GameEvents.instance.SpawnBlocksFinished(blocks, lastBlock, GameManager.instance.sequence.IsGenerating());
                    }
                }
            });
            delay += interval;
        }

        // Raised synchronously, before any delayed call above has created a block, so listeners
        // see the list as it was before this batch.
        GameEvents.instance.SpawnBlocks(blocks, lastBlock);
    }

    /// <summary>
    /// Values under 20 never smash. Otherwise the value is placed between the larger expected value
    /// and the larger maximum of the light and dark entries. With expected 40 and maximum 100, a
    /// value of 85 gives 0.75 and smashes, while 80 gives about 0.67 and does not. InverseLerp
    /// clamps to 0..1 and returns 0 when both bounds are equal.
    /// </summary>
    public bool IsSmashValue(long value)
    {
        if (value < 20)
        {
            return false;
        }

        TileEntry lightEntry = GameManager.instance.uiManager.tilesBar.GetTileEntry(TileType.LIGHT);
        TileEntry darkEntry = GameManager.instance.uiManager.tilesBar.GetTileEntry(TileType.DARK);

        float lightMaximum = lightEntry.GetMaxValue();
        float darkMaximum = darkEntry.GetMaxValue();
        float maximumValue = Mathf.Max(lightMaximum, darkMaximum);

        float lightExpected = lightEntry.GetExpectedValue();
        float darkExpected = darkEntry.GetExpectedValue();
        float minimumValue = Mathf.Max(lightExpected, darkExpected);

        float lerp = Mathf.InverseLerp(minimumValue, maximumValue, (float)value);
        return lerp > 0.7f;
    }

    public bool IsSpawning()
    {
        if (startedSpawning)
        {
            return true;
        }
        return false;
    }

    public Block GetLastBlock()
    {
        if (blocks.Count > 0)
        {
            return blocks[blocks.Count - 1];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Linear search by tile reference that returns the first match or null; GetFutureBlockFromTile
    /// does the same over futureBlocks.
    /// </summary>
    public Block GetBlockFromTile(Tile tile)
    {
        foreach (Block block in blocks)
        {
            if (block.GetTile() == tile)
            {
                return block;
            }
        }

        return null;
    }

    public Block GetFutureBlockFromTile(Tile tile)
    {
        foreach (Block block in futureBlocks)
        {
            if (block.GetTile() == tile)
            {
                return block;
            }
        }

        return null;
    }

    /// <summary>
    /// The next slot is 1.25 units further along world z than the last block, or (0, 0, 1.25) when
    /// there is none. This must run before the new block is added, because that block becomes the
    /// last one.
    /// </summary>
    public void SetNewPosition()
    {
        float spacing = 1.25f;

        Vector3 lastPosition = Vector3.zero;

        Block lastBlock = GetLastBlock();

        if (lastBlock != null)
        {
            lastPosition = lastBlock.transform.position;
        }

        currentPosition = lastPosition + new Vector3(0f, 0f, spacing);
    }

    /// <summary>
    /// Only NormalTile and PurpleTile produce a block here. The block is added to the list, bound
    /// to its tile and moved to currentPosition, then the tile value is added to the score and the
    /// spawn event fires.
    /// </summary>
    public void SpawnBlock(Tile tile, float spawnDuration)
    {
        Block block = null;

        if (tile is NormalTile)
        {
            block = SpawnNormalBlock(tile);
        }
        else if (tile is PurpleTile)
        {
            block = SpawnPurpleBlock(tile);
        }

        blocks.Add(block);

        block.GetComponent<Block>().SetTile(tile);
        block.transform.position = currentPosition;

        GameManager.instance.AddPoints(tile.value);

        GameEvents.instance.SpawnBlock(block);
    }

    public Block SpawnPurpleBlock(Tile tile)
    {
        GameObject prefab = this.purpleBlockPrefab;

        // All relic lookups happen up front. A relic is triggered only when the matching roll-tile
        // upgrade spawns and the relic is owned, that is, not null.
        RelicEntry refreshAddRelic = GameManager.GetRelicEntry(RelicType.REFRESH_TILE);
        RelicEntry energyAddRelic = GameManager.GetRelicEntry(RelicType.ENERGY_TILE);
        RelicEntry rollAddRelic = GameManager.GetRelicEntry(RelicType.ROLL_TILE);
        RelicEntry multiplyAddRelic = GameManager.GetRelicEntry(RelicType.MULTIPLY_TILE);

        RollTile rollTile = tile as RollTile;
        if (rollTile != null)
        {
            if (rollTile.upgrade.upgradeType == UpgradeType.REFRESH_ADD)
            {
                if (refreshAddRelic != null)
                {
                    refreshAddRelic.Trigger();
                }
                prefab = refreshBlockPrefab;
            }
            else if (rollTile.upgrade.upgradeType == UpgradeType.ENERGY_ADD)
            {
                if (energyAddRelic != null)
                {
                    energyAddRelic.Trigger();
                }
                prefab = energyBlockPrefab;
            }
            else if (rollTile.upgrade.upgradeType == UpgradeType.ROLLS_ADD)
            {
                if (rollAddRelic != null)
                {
                    rollAddRelic.Trigger();
                }
                prefab = rollBlockPrefab;
            }
            else if (rollTile.upgrade.upgradeType == UpgradeType.DICE_FACE && rollTile.upgrade.tileType == TileType.MULTIPLY)
            {
                if (multiplyAddRelic != null)
                {
                    multiplyAddRelic.Trigger();
                }
                prefab = multiplyBlockPrefab;
            }
        }

        // Curse tiles choose the curse prefab when isCurse is set and the blessing prefab
        // otherwise. Any other purple tile keeps the plain purple prefab.
        CurseTile curseTile = tile as CurseTile;
        if (curseTile != null)
        {
            if (curseTile.isCurse)
            {
                prefab = curseBlockPrefab;
            }
            else
            {
                prefab = blessingBlockPrefab;
            }
        }

        // The chosen prefab's Block component must be a PurpleBlock, or the cast throws. The
        // instance starts unparented, and SpawnBlock positions it.
        PurpleBlock block = (PurpleBlock)Instantiate(prefab).GetComponent<Block>();

        if (prefab == this.multiplyBlockPrefab)
        {
            // Range(0, 100) yields 0..99, so values 0..49 apply the second material in half of the
            // cases.
            if (Random.Range(0, 100) < 50)
                block.SetMaterial(multiplyBlockMaterial2);
        }

        return block;
    }

    public Block SpawnNormalBlock(Tile tile)
    {
        NormalBlock block = (NormalBlock)Instantiate(normalBlockPrefab).GetComponent<Block>();

        NormalTile normalTile = (NormalTile)tile;
        // Tile types other than dark and light keep the prefab's own material.
        if (normalTile.tileType == TileType.DARK)
        {
            block.SetMaterial(darkMaterial);
        }
        else if (normalTile.tileType == TileType.LIGHT)
        {
            block.SetMaterial(lightMaterial);
        }

        return block;
    }


    public void OnGenerateTiles(List<Tile> tiles)
    {
        SpawnBlocks(tiles);
    }
}
