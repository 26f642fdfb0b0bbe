/*
 * Lays out the run's monuments one after another from an ordered entry list chosen by game mode.
 * Each placed monument's first path blocks are added to the block manager's future blocks.
 * Activating one of them (a yellow upgrade block or a split block) deactivates the other paths and
 * places the next monument. nextEntryIndex and nextMonuments record where the run is in the list
 * and what comes next, and currentTier counts the yellow blocks activated so far.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonumentManager : MonoBehaviour
{
    // In order; a SplitMonument is followed by its two options at one position.
    public List<MonumentEntry> standardMonumentEntries = new List<MonumentEntry>();
    public List<MonumentEntry> mayhemMonumentEntries = new List<MonumentEntry>();
    public GameModeManager gameModeManager;

    /// <summary>
    /// The monument or monuments that follow the current one: the two options after a
    /// SplitMonument, otherwise the next entry. Past the end of the list it holds the current
    /// prefab again.
    /// </summary>
    public List<Monument> nextMonuments = new List<Monument>();

    private const float blockSpacing = 1.25f;

    private List<MonumentEntry> monumentEntries = new List<MonumentEntry>();
    /// <summary>
    /// Index of the entry the next PlaceNextMonument call reads.
    /// </summary>
    private int nextEntryIndex = 0;
    private Monument currentMonument;
    /// <summary>
    /// Raised once for each activated yellow block, including the block of an UNACCESSIBLE
    /// monument.
    /// </summary>
    private int currentTier = 0;

    public void Start()
    {
        GameEvents.instance.OnUpgradeBlockActivated += OnUpgradeBlockActivated;
        GameEvents.instance.OnSplitBlockActivated += OnSplitBlockActivated;

        monumentEntries = GetMonumentEntries();
        // Subscribing before placing the first monument means later activations reach this
        // manager.
        PlaceNextMonument(null);
    }

    public Monument GetCurrentMonument()
    {
        return currentMonument;
    }

    public int GetCurrentTier()
    {
        return currentTier;
    }

    private List<MonumentEntry> GetMonumentEntries()
    {
        switch (PersistenceManager.currentGameMode)
        {
            case GameMode.STANDARD:
                return standardMonumentEntries;
            case GameMode.JOURNEY:
                return gameModeManager.journeyMonumentEntries;
        }
        // Every mode other than STANDARD and JOURNEY uses the mayhem list.
        return mayhemMonumentEntries;
    }

    private void OnUpgradeBlockActivated(UpgradeBlock upgradeBlock)
    {
        YellowBlock yellowBlock = upgradeBlock as YellowBlock;
        if (yellowBlock == null)
        {
            return;
        }

        DeactivateOtherPaths(yellowBlock);

        // An UNACCESSIBLE monument's block only raises the tier: no curse, no roll text update and
        // no further monument is placed.
        if (yellowBlock.monument.rarity == Rarity.UNACCESSIBLE)
        {
            currentTier++;
            return;
        }

        if (PersistenceManager.IsMayhem())
        {
            // The curse is read before the tier rises, so the first monument cleared gives
            // curseUpgrades[0], the second curseUpgrades[1], and so on.
            GameManager.instance.upgradeManager.UnlockUpgrade(Instantiate(GameManager.instance.upgradeManager.curseUpgrades[currentTier]), UpgradeSource.MONUMENT);
        }

        currentTier++;
        GameManager.instance.rollManager.UpdateBuyRollsText();

        PlaceNextMonument(null);

        // The portal opens after the next monument has already been placed.
        if (yellowBlock.monument.rarity == Rarity.RELIC)
        {
            GameEvents.instance.OpenPortal();
        }
    }

    private void OnSplitBlockActivated(SplitBlock splitBlock)
    {
        DeactivateOtherPaths(splitBlock);
        PlaceNextMonument(splitBlock.monument);
    }

    /// <summary>
    /// Paths are compared by their first block only; every other path's head is deactivated and
    /// removed from future blocks, so only the chosen path stays reachable.
    /// </summary>
    private void DeactivateOtherPaths(Block chosenBlock)
    {
        foreach (List<Block> path in currentMonument.paths)
        {
            if (path[0] == chosenBlock)
            {
                continue;
            }
            path[0].DeactivateBlock();
            GameManager.instance.blockManager.futureBlocks.Remove(path[0]);
        }
    }

    // chosenOption: the split's chosen monument, placed instead of the next entry.
    private void PlaceNextMonument(Monument chosenOption)
    {
        // Trace with entries [A, S (split), X, Y, B]. Placing A moves the index to 1. A yellow
        // block then places S, which moves the index to 2, and S offers X and Y. Choosing Y calls
        // this with Y, so entry is X (the shared position) but the prefab is Y, and the index
        // skips both options to 4, pointing at B.
        MonumentEntry entry = monumentEntries[nextEntryIndex];
        Monument prefab = entry.monument;
        if (chosenOption != null)
        {
            prefab = chosenOption;
            nextEntryIndex += 2;
        }
        else
        {
            nextEntryIndex += 1;
        }

        if (prefab is SplitMonument)
        {
            // Needs two entries after a SplitMonument; path i's split block is later bound to
            // option i.
            nextMonuments = new List<Monument> { monumentEntries[nextEntryIndex].monument, monumentEntries[nextEntryIndex + 1].monument };
        }
        else if (nextEntryIndex < monumentEntries.Count)
        {
            nextMonuments = new List<Monument> { monumentEntries[nextEntryIndex].monument };
        }
        else
        {
            nextMonuments = new List<Monument> { prefab };
        }

        // The monument follows the road's current x (0 when there is no block yet) and sits at the
        // entry's position along z, e.g. position 8 gives z = 10.
        Block lastBlock = GameManager.instance.blockManager.GetLastBlock();
        float roadX = lastBlock != null ? lastBlock.transform.position.x : 0f;
        Vector3 position = new Vector3(roadX, 0f, blockSpacing * entry.position);

        Monument monument = Instantiate(prefab, position, Quaternion.identity);

        for (int i = 0; i < monument.paths.Count; i++)
        {
            Block block = monument.paths[i].blocks[0];
            if (block is YellowBlock yellowBlock)
            {
                // The yellow block gets a new tile built from the entry's position, keeps its
                // upgrade, and learns which monument it belongs to, which the activation handlers
                // read.
                yellowBlock.yellowTile = new YellowTile(entry.position, yellowBlock.yellowTile.upgrade);
                yellowBlock.monument = monument;
            }
            else if (block is SplitBlock splitBlock)
            {
                splitBlock.normalTile = new YellowTile(entry.position, null);
                // Indexes nextMonuments by path number, so a split monument's paths map one-to-one
                // onto the two listed options.
                splitBlock.SetMonument(nextMonuments[i]);
            }

            GameManager.instance.blockManager.futureBlocks.Add(block);
        }

        currentMonument = monument;
        // MonumentColorManager recolours blocks from this event, so it fires only after the
        // monument and its blocks are set up.
        GameEvents.instance.MonumentSpawned(monument);
    }
}
