/*
 * A scene-wide hub of C# events. Each entry has a delegate type, an event, and a raising method
 * named like the event without its On prefix, which calls the subscribers if any exist. Awake
 * stores the component in the static instance. Subscribers such as the camera controllers and
 * ChallengeManager reach it in Start, after Awake has run. A second GameEvents would replace the
 * first as instance. Nothing here unsubscribes, so handlers stay attached for as long as this
 * object lives.
 */
using System.Collections.Generic;
using UnityEngine;
public class GameEvents : MonoBehaviour
{
    /// <summary>
    /// Null until Awake runs; afterwards it holds the most recently awakened GameEvents.
    /// </summary>
    public static GameEvents instance;

    void Awake() {
        instance = this;
    }


    public delegate void RollHandler(List<Tile> tiles, Dice dice, Roll roll);
    public event RollHandler OnRoll;
    public void Roll(List<Tile> tiles, Dice dice, Roll roll) {
        // The null check skips raising when nobody has subscribed, because invoking a null event
        // delegate would throw.
        if (OnRoll != null) {
            OnRoll(tiles, dice, roll);
        }
    }


    public delegate void GenerateTilesHandler(List<Tile> tiles);
    public event GenerateTilesHandler OnGenerateTiles;
    public void GenerateTiles(List<Tile> tiles) {
        if (OnGenerateTiles != null) {
            OnGenerateTiles(tiles);
        }
    }


    public delegate void GenerateTileHandler(Tile tile);
    public event GenerateTileHandler OnGenerateTile;
    public void GenerateTile(Tile tile) {
        if (OnGenerateTile != null) {
            OnGenerateTile(tile);
        }
    }

    // LoseGame
    public delegate void LoseGameHandler(bool isSurrender);
    /// <summary>
    /// Tells handlers whether the loss came from surrendering. CameraControllerv2 stops the camera
    /// in either case.
    /// </summary>
    public event LoseGameHandler OnLoseGame;
    public void LoseGame(bool isSurrender) {
        if (OnLoseGame != null) {
            OnLoseGame(isSurrender);
        }
    }
    // WinGame
    public delegate void WinGameHandler();
    /// <summary>
    /// CameraControllerv2 stops the camera and eases the zoom to 4.2 when this is raised.
    /// </summary>
    public event WinGameHandler OnWinGame;
    public void WinGame() {
        if (OnWinGame != null) {
            OnWinGame();
        }
    }


    // SpawnBlock
    public delegate void SpawnBlockHandler(Block block);
    /// <summary>
    /// Raised for each block. CameraControllerv2 records the block as the newest position and,
    /// while following block by block, makes it the target.
    /// </summary>
    public event SpawnBlockHandler OnSpawnBlock;
    public void SpawnBlock(Block block) {
        if (OnSpawnBlock != null) {
            OnSpawnBlock(block);
        }
    }

    // SpawnBlocks
    public delegate void SpawnBlocksHandler(List<Block> blocks, Block lastBlock);
    /// <summary>
    /// CameraControllerv2 switches block-by-block targeting off or on here, which affects every
    /// OnSpawnBlock it handles afterwards.
    /// </summary>
    public event SpawnBlocksHandler OnSpawnBlocks;
    public void SpawnBlocks(List<Block> blocks, Block lastBlock) {
        if (OnSpawnBlocks != null) {
            OnSpawnBlocks(blocks, lastBlock);
        }
    }

    // SpawnBlocksFinished
    public delegate void SpawnBlocksFinishedHandler(List<Block> blocks, Block lastBlock, bool isGenerating);
    /// <summary>
    /// Both camera controllers read the last element of blocks, so the list passed here must not be
    /// empty. lastBlock may be null, and CameraControllerv2 checks for that.
    /// </summary>
    public event SpawnBlocksFinishedHandler OnSpawnBlocksFinished;
    public void SpawnBlocksFinished(List<Block> blocks, Block lastBlock, bool isGenerating) {
        if (OnSpawnBlocksFinished != null) {
            OnSpawnBlocksFinished(blocks, lastBlock, isGenerating);
        }
    }

    public delegate void PointsChangedHandler(long points);
    public event PointsChangedHandler OnPointsChanged;
    public void PointsChanged(long points) {
        if (OnPointsChanged != null) {
            OnPointsChanged(points);
        }
    }

    public delegate void EnergyChangedHandler(int energy);
    public event EnergyChangedHandler OnEnergyChanged;
    public void EnergyChanged(int energy) {
        if (OnEnergyChanged != null) {
            OnEnergyChanged(energy);
        }
    }

    public delegate void RollsLeftChangedHandler(int rollsLeft);
    public event RollsLeftChangedHandler OnRollsLeftChanged;
    public void RollsLeftChanged(int rollsLeft) {
        if (OnRollsLeftChanged != null) {
            OnRollsLeftChanged(rollsLeft);
        }
    }




    public delegate void BlockSmashHandler(NormalBlock normalBlock);
    public event BlockSmashHandler OnBlockSmash;
    public void BlockSmash(NormalBlock normalBlock) {
        if (OnBlockSmash != null) {
            OnBlockSmash(normalBlock);
        }
    }


    public delegate void BlockActivatedHandler(Block block);
    /// <summary>
    /// Both camera controllers react here only to YellowBlock.
    /// </summary>
    public event BlockActivatedHandler OnBlockActivated;
    public void BlockActivated(Block block) {
        if (OnBlockActivated != null) {
            OnBlockActivated(block);
        }
    }

    public delegate void OpenPortalHandler();
    public event OpenPortalHandler OnOpenPortal;
    public void OpenPortal() {
        if (OnOpenPortal != null) {
            OnOpenPortal();
        }
    }

    /// <summary>
    /// The new scene comes before the old scene in the argument order.
    /// </summary>
    public delegate void ChangeSceneHandler(UnityEngine.SceneManagement.Scene newScene, UnityEngine.SceneManagement.Scene oldScene);
    public event ChangeSceneHandler OnChangeScene;
    public void ChangeScene(UnityEngine.SceneManagement.Scene newScene, UnityEngine.SceneManagement.Scene oldScene) {
        if (OnChangeScene != null) {
            OnChangeScene(newScene, oldScene);
        }
    }
    

    public delegate void UpgradeBlockActivatedHandler(UpgradeBlock upgradeBlock);
    public event UpgradeBlockActivatedHandler OnUpgradeBlockActivated;
    public void UpgradeBlockActivated(UpgradeBlock upgradeBlock) {
        if (OnUpgradeBlockActivated != null) {
            OnUpgradeBlockActivated(upgradeBlock);
        }
    }

    public delegate void SplitBlockActivatedHandler(SplitBlock splitBlock);
    public event SplitBlockActivatedHandler OnSplitBlockActivated;
    public void SplitBlockActivated(SplitBlock splitBlock) {
        if (OnSplitBlockActivated != null) {
            OnSplitBlockActivated(splitBlock);
        }
    }

    public delegate void MonumentSpawnedHandler(Monument monument);
    /// <summary>
    /// Both camera controllers recompute maxZ from the monument manager's current monument rather
    /// than from this argument. That manager must already report the new monument when this is
    /// raised.
    /// </summary>
    public event MonumentSpawnedHandler OnMonumentSpawned;
    public void MonumentSpawned(Monument monument) {
        if (OnMonumentSpawned != null) {
            OnMonumentSpawned(monument);
        }
    }

    public delegate void RefreshedHandler(int count);
    public event RefreshedHandler OnRefreshed;
    public void Refreshed(int count) {
        if (OnRefreshed != null) {
            OnRefreshed(count);
        }
    }

    public delegate void NewUpgradeHandler(Upgrade upgrade);
    /// <summary>
    /// ChallengeManager flags the run or tries to enter the challenge here, using the block count
    /// at the moment this is raised.
    /// </summary>
    public event NewUpgradeHandler OnNewUpgrade;
    public void NewUpgrade(Upgrade upgrade) {
        if (OnNewUpgrade != null) {
            OnNewUpgrade(upgrade);
        }
    }

    public delegate void UpgradeRemovedHandler(Upgrade upgrade);
    public event UpgradeRemovedHandler OnUpgradeRemoved;
    public void UpgradeRemoved(Upgrade upgrade) {
        if (OnUpgradeRemoved != null) {
            OnUpgradeRemoved(upgrade);
        }
    }

    public delegate void OnNewSkinHandler(Skin skin);
    public event OnNewSkinHandler OnNewSkin;
    public void NewSkin(Skin skin) {
        if (OnNewSkin != null) {
            OnNewSkin(skin);
        }
    }



    /// <summary>
    /// The count and the points threshold arrive together. pointsRequired is long, like the points
    /// in OnPointsChanged.
    /// </summary>
    public delegate void RollAcquiredHandler(int rollAcquiredCount, long pointsRequired);
    public event RollAcquiredHandler OnRollAcquired;
    public void RollAcquired(int rollAcquiredCount, long pointsRequired) {
        if (OnRollAcquired != null) {
            OnRollAcquired(rollAcquiredCount, pointsRequired);
        }
    }


    public delegate void RelicAddedHandler(RelicUpgrade relicUpgrade);
    public event RelicAddedHandler OnRelicAdded;
    public void RelicAdded(RelicUpgrade relicUpgrade) {
        if (OnRelicAdded != null) {
            OnRelicAdded(relicUpgrade);
        }
    }

    public delegate void ShopUpgradedHandler(int shopLevel);
    public event ShopUpgradedHandler OnShopUpgraded;
    public void ShopUpgraded(int shopLevel) {
        if (OnShopUpgraded != null) {
            OnShopUpgraded(shopLevel);
        }
    }

    public delegate void StartDiceFaceSelectionHandler(Upgrade upgrade);
    /// <summary>
    /// The start event passes the upgrade being applied, while the finish event carries no
    /// arguments.
    /// </summary>
    public event StartDiceFaceSelectionHandler OnStartDiceFaceSelection;
    public void StartDiceFaceSelection(Upgrade upgrade) {
        if (OnStartDiceFaceSelection != null) {
            OnStartDiceFaceSelection(upgrade);
        }
    }
    public delegate void FinishDiceFaceSelectionHandler();
    public event FinishDiceFaceSelectionHandler OnFinishDiceFaceSelection;
    public void FinishDiceFaceSelection() {
        if (OnFinishDiceFaceSelection != null) {
            OnFinishDiceFaceSelection();
        }
    }


    public delegate void RankUpHandler(Rank rank);
    public event RankUpHandler OnRankUp;
    public void RankUp(Rank rank) {
        if (OnRankUp != null) {
            OnRankUp(rank);
        }
    }

    public delegate void LevelUpHandler(int level);
    public event LevelUpHandler OnLevelUp;
    public void LevelUp(int level) {
        if (OnLevelUp != null) {
            OnLevelUp(level);
        }
    }

    // OnPressMenuButton
    public delegate void OnPressMenuButtonHandler(MenuButton menuButton);
    public event OnPressMenuButtonHandler OnPressMenuButton;
    public void PressMenuButton(MenuButton menuButton) {
        if (OnPressMenuButton != null) {
            OnPressMenuButton(menuButton);
        }
    }

    // OnPressTextButton
    public delegate void OnPressTextButtonHandler(TextButton textButton);
    public event OnPressTextButtonHandler OnPressTextButton;
    public void PressTextButton(TextButton textButton) {
        if (OnPressTextButton != null) {
            OnPressTextButton(textButton);
        }
    }

    public delegate void FreeRefreshesChangedHandler(int freeRefreshes);
    public event FreeRefreshesChangedHandler OnFreeRefreshesChanged;
    public void FreeRefreshesChanged(int freeRefreshes) {
        if (OnFreeRefreshesChanged != null) {
            OnFreeRefreshesChanged(freeRefreshes);
        }
    }

    public delegate void ProgressBarStoppedHandler(ProgressBar progressBar);
    public event ProgressBarStoppedHandler OnProgressBarStopped;
    public void ProgressBarStopped(ProgressBar progressBar) {
        if (OnProgressBarStopped != null) {
            OnProgressBarStopped(progressBar);
        }
    }


}
