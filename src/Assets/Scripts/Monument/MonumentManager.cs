using System.Collections.Generic;
using UnityEngine;

public class MonumentManager : MonoBehaviour
{
    // The monuments of a mode in order, each with the sequence number of its blocks. A SplitMonument is followed by
    // its two options (same position): the chosen one is placed there.
    public List<MonumentEntry> standardMonumentEntries = new List<MonumentEntry>();
    public List<MonumentEntry> mayhemMonumentEntries = new List<MonumentEntry>();
    public GameModeManager gameModeManager;

    // What comes after the current monument (the two options while the current one is a split).
    public List<Monument> nextMonuments = new List<Monument>();

    private const float blockSpacing = 1.25f;

    private List<MonumentEntry> monumentEntries = new List<MonumentEntry>();
    private int nextEntryIndex = 0;
    private Monument currentMonument;
    private int currentTier = 0;

    public void Start()
    {
        GameEvents.instance.OnUpgradeBlockActivated += OnUpgradeBlockActivated;
        GameEvents.instance.OnSplitBlockActivated += OnSplitBlockActivated;

        monumentEntries = GetMonumentEntries();
        PlaceNextMonument(null);
    }

    public void OnDisable()
    {
        if (GameEvents.instance != null)
        {
            GameEvents.instance.OnUpgradeBlockActivated -= OnUpgradeBlockActivated;
            GameEvents.instance.OnSplitBlockActivated -= OnSplitBlockActivated;
        }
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
        List<MonumentEntry> entries;
        switch (PersistenceManager.currentGameMode)
        {
            case GameMode.STANDARD:
                entries = standardMonumentEntries;
                break;
            case GameMode.JOURNEY:
                entries = gameModeManager != null ? gameModeManager.journeyMonumentEntries : null;
                break;
            default:
                entries = mayhemMonumentEntries;
                break;
        }
        return entries ?? new List<MonumentEntry>();
    }

    private void OnUpgradeBlockActivated(UpgradeBlock upgradeBlock)
    {
        YellowBlock yellowBlock = upgradeBlock as YellowBlock;
        if (yellowBlock == null)
        {
            return;
        }

        DeactivateOtherPaths(yellowBlock);

        if (yellowBlock.monument != null && yellowBlock.monument.rarity == Rarity.UNACCESSIBLE)
        {
            currentTier++;
            return;
        }

        // Each new tier of the MAYHEM modes brings its curse or blessing chance.
        if (PersistenceManager.IsMayhem())
        {
            List<Upgrade> curseUpgrades = GameManager.instance.upgradeManager.curseUpgrades;
            if (currentTier < curseUpgrades.Count && curseUpgrades[currentTier] != null)
            {
                GameManager.instance.upgradeManager.UnlockUpgrade(Instantiate(curseUpgrades[currentTier]), UpgradeSource.MONUMENT);
            }
        }

        currentTier++;
        GameManager.instance.rollManager.UpdateBuyRollsText();

        PlaceNextMonument(null);

        if (yellowBlock.monument != null && yellowBlock.monument.rarity == Rarity.RELIC)
        {
            GameEvents.instance.OpenPortal();
        }
    }

    private void OnSplitBlockActivated(SplitBlock splitBlock)
    {
        DeactivateOtherPaths(splitBlock);
        PlaceNextMonument(splitBlock.monument);
    }

    private void DeactivateOtherPaths(Block chosenBlock)
    {
        if (currentMonument == null)
        {
            return;
        }

        foreach (List<Block> path in currentMonument.paths)
        {
            if (path.Count == 0 || path[0] == null || path[0] == chosenBlock)
            {
                continue;
            }
            path[0].DeactivateBlock();
            GameManager.instance.blockManager.futureBlocks.Remove(path[0]);
        }
    }

    // Places the next monument of the mode (or the chosen option of a split) at its position.
    private void PlaceNextMonument(Monument chosenOption)
    {
        if (nextEntryIndex >= monumentEntries.Count)
        {
            return;
        }

        MonumentEntry entry = monumentEntries[nextEntryIndex];
        Monument prefab = entry.monument;
        if (chosenOption != null)
        {
            // The two options of the split share their place; the other one is skipped.
            prefab = chosenOption;
            nextEntryIndex += 2;
        }
        else
        {
            nextEntryIndex += 1;
        }

        if (prefab is SplitMonument)
        {
            nextMonuments = new List<Monument>();
            for (int i = nextEntryIndex; i < nextEntryIndex + 2 && i < monumentEntries.Count; i++)
            {
                nextMonuments.Add(monumentEntries[i].monument);
            }
        }
        else if (nextEntryIndex < monumentEntries.Count)
        {
            nextMonuments = new List<Monument> { monumentEntries[nextEntryIndex].monument };
        }
        else
        {
            nextMonuments = new List<Monument> { prefab };
        }

        Block lastBlock = GameManager.instance.blockManager.GetLastBlock();
        float roadX = lastBlock != null ? lastBlock.transform.position.x : 0f;
        Vector3 position = new Vector3(roadX, 0f, blockSpacing * entry.position);

        Monument monument = Instantiate(prefab, position, Quaternion.identity);

        for (int i = 0; i < monument.paths.Count; i++)
        {
            List<Block> path = monument.paths[i];
            if (path.Count == 0 || path[0] == null)
            {
                continue;
            }

            Block block = path[0];
            if (block is YellowBlock yellowBlock)
            {
                Upgrade upgrade = yellowBlock.yellowTile != null ? yellowBlock.yellowTile.upgrade : null;
                yellowBlock.yellowTile = new YellowTile(entry.position, upgrade);
                yellowBlock.monument = monument;
            }
            else if (block is SplitBlock splitBlock)
            {
                splitBlock.normalTile = new YellowTile(entry.position, null);
                if (i < nextMonuments.Count)
                {
                    splitBlock.SetMonument(nextMonuments[i]);
                }
            }

            GameManager.instance.blockManager.futureBlocks.Add(block);
        }

        currentMonument = monument;
        GameEvents.instance.MonumentSpawned(monument);
    }
}
