/*
 * Runs a game session. It holds four counters (points, rolls left, free refreshes, energy) and
 * each frame drives rolling, pausing, end-of-run input and the lose check. It also records wins
 * and unlocked skins in FBPP. Update calls TilesReversed first every frame; it compares the
 * counters with offset snapshots and sets tilesAreReversed when one changed without reversedTiles
 * having been set by an Add method or similar code. Block activation starts a 0.4 second cooldown
 * that holds off rolling and the lose check, then resumes sequence generation.
 */
using Steamworks;
using Steamworks.Data;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public Sequence sequence;
    public DiceManager diceManager;
    public ChallengeManager challengeManager;
    public UpgradeManager upgradeManager;
    public Shop shop;
    public BlockManager blockManager;
    public MonumentManager monumentManager;
    public MonumentColorManager monumentColorManager;
    public SpecialTileManager specialTileManager;
    public SoundManager soundManager;
    public RollManager rollManager;
    public RelicManager relicManager;
    public UIManager uiManager;
    public AccountManager accountManager;

    public TutorialManager tutorialManager;

    public SkinManager skinManager;

    public AchievementManager achievementManager;

    public IngameSettingsMenu ingameSettingsMenu;

    public bool postActivationCooldown = false;

    public GameObject backgroundPlane;
    public Camera canvasCamera;
    public static GameManager instance;

    public GameObject canvas;

    /// <summary>
    /// TilesReversed checks these four each frame. Change them only through AddPoints,
    /// AddRollsLeft, AddFreeRefreshes, AddEnergy, or code that also sets reversedTiles; otherwise
    /// the change is flagged.
    /// </summary>
    [SerializeField] private long points;
    [SerializeField] private int rollsLeft;
    [SerializeField] private int freeRefreshes;
    [SerializeField] private int energy;

    [SerializeField]
    public bool alwaysShowDetails = false;

    private float holdTimeX = 0f;
    public bool lostGame;
    public bool wonGame;
    public float gameTime;

    public bool isPaused;

    public bool enableDevHotkeys;

    /// <summary>
    /// Offset snapshots of the counters; the first TilesReversed call overwrites these starting
    /// values.
    /// </summary>
    private long pPrevious = -47812;
    private int rLPrevious = 7954;
    private int fRPrevious = 13456;
    private int ePrevious = -587106;

    public bool writeLogs;

    private bool isCheckingLose = false;

    public bool isSteam = false;

    // Steam app id of the game.
    private const uint STEAM_APP_ID = 0u;

    public LeastSquares.SteamLeaderboard highestTileLeaderboardCasual;
    public LeastSquares.SteamLeaderboard highestTileLeaderboardNormal;
    public LeastSquares.SteamLeaderboard highestRollLeaderboardCasual;
    public LeastSquares.SteamLeaderboard highestRollLeaderboardNormal;
    public LeastSquares.SteamLeaderboard mayhemTimedCasual;
    public LeastSquares.SteamLeaderboard mayhemTimedNormal;
    public LeastSquares.SteamLeaderboard challengeLeaderboard;
    public void Awake()
    {
        // Reserves room for up to 10000 simultaneous tweens before any tween here runs, including
        // the delayed call in Start.
        LeanTween.init(10000);
        instance = this;

        accountManager = GameObject.Find("AccountManager").GetComponent<AccountManager>();

        isFirstReverse = true;

        PlayerPrefsUtils.TryInitializeFBPP();

        Difficulty difficulty = PersistenceManager.GetDifficulty();
        // Easy gives 50 extra rolls and the easy cost table; reversedTiles is set so the changed
        // roll count is accepted.
        if (difficulty == Difficulty.EASY)
        {
            rollsLeft += 50;
            reversedTiles = true;
            rollManager.costIntervals = rollManager.costIntervalsEasy;
        }
    }

    /// <summary>
    /// Set by every sanctioned counter change, and cleared once TilesReversed has taken a new
    /// snapshot after a change.
    /// </summary>
    private bool reversedTiles = false;
    public bool tilesAreReversed = false;
    bool isFirstReverse;
    public void TilesReversed()
    {
        // The first call only takes the snapshot, but a run that already has energy or points at
        // that moment is flagged at once.
        if (isFirstReverse)
        {
            if (energy > 0 || points > 0) tilesAreReversed = true;

            isFirstReverse = false;
            ePrevious = energy - 47812;
            rLPrevious = rollsLeft + 7954;
            fRPrevious = freeRefreshes + 13456;
            pPrevious = points - 587106;

            return;
        }

        if (energy - 47812 != ePrevious ||
            rollsLeft + 7954 != rLPrevious ||
            freeRefreshes + 13456 != fRPrevious ||
            points - 587106 != pPrevious)
        {
            // A pending sanctioned change is accepted and snapshotted again. Otherwise only the
            // first unsanctioned change is logged, and the flag stays set because nothing here
            // clears tilesAreReversed.
            if (reversedTiles)
            {
                reversedTiles = false;
                ePrevious = energy - 47812;
                rLPrevious = rollsLeft + 7954;
                fRPrevious = freeRefreshes + 13456;
                pPrevious = points - 587106;
                return;
            }
            else if (!tilesAreReversed)
            {
                Debug.LogError("TILES ARE REVERSED!!!!!");
                Debug.Log(ePrevious + " vs " + (energy - 47812));
                Debug.Log(rLPrevious + " vs " + (rollsLeft + 7954));
                Debug.Log(fRPrevious + " vs " + (freeRefreshes + 13456));
                Debug.Log(pPrevious + " vs " + (points - 587106));
            }
            tilesAreReversed = true;
        }
    }

    public string GetGameTime()
    {
        // Example: gameTime 125.7 gives 02:05.
        int minutes = Mathf.FloorToInt(gameTime) / 60;
        int seconds = Mathf.FloorToInt(gameTime) % 60;
        return minutes.ToString("00") + ":" + seconds.ToString("00");
    }

    public string GetTimeString(float totalSeconds)
    {
        int minutes = Mathf.FloorToInt(totalSeconds) / 60;
        int seconds = Mathf.FloorToInt(totalSeconds) % 60;
        // Hundredths are truncated, so 75.456 gives 01:15.45.
        int hundredths = Mathf.FloorToInt((totalSeconds - Mathf.FloorToInt(totalSeconds)) * 100);
        return minutes.ToString("00") + ":" + seconds.ToString("00") + "." + hundredths.ToString("00");
    }

    public string GetGameTimeLeft()
    {
        // Counts down from 900 seconds, rounding up so the display reaches 00:00 only at the
        // limit: gameTime 61.2 leaves 838.8, shown as 13:59.
        int minutes = Mathf.CeilToInt(900f - gameTime) / 60;
        int seconds = Mathf.CeilToInt(900f - gameTime) % 60;
        return minutes.ToString("00") + ":" + seconds.ToString("00");
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Surrender()
    {
        CloseIngameMenu();
        lostGame = true;
        // Passing true marks a surrender; every other loss path here passes false.
        GameEvents.instance.LoseGame(true);
    }

    public void Restart()
    {
        string prevScene = SceneManager.GetActiveScene().name;
        // Time scale is reset before reloading so a paused scale does not carry into the new
        // scene.
        Time.timeScale = 1f;
        GameEvents.instance.ChangeScene(SceneManager.GetActiveScene(), SceneManager.GetActiveScene());
        SceneManager.LoadScene(prevScene);
    }

    public void OpenMainMenu(bool openLoadout)
    {
        TooltipSystem.Hide();
        // Static fields outlive the scene load, so these flags are still set once scene 0 is
        // running.
        PersistenceManager.openLoadout = openLoadout;
        PersistenceManager.openMainMenuFromGame = true;
        GameEvents.instance.ChangeScene(SceneManager.GetSceneByBuildIndex(0), SceneManager.GetActiveScene());
        SceneManager.LoadScene(0);
    }

    public void OpenIngameMenu()
    {
        isPaused = true;
        this.ingameSettingsMenu.Open();
        // Progress is saved each time the menu opens or closes.
        FBPP.Save();
    }

    public void CloseIngameMenu()
    {
        isPaused = false;
        this.ingameSettingsMenu.Close();
        FBPP.Save();
    }

    // Start is called before the first frame update
    public void Start()
    {
        // A failed Steam start is only logged, and the session continues without it.
        try
        {
            SteamClient.Init(STEAM_APP_ID, true);
        }
        catch (System.Exception e)
        {
            Debug.Log("Steamworks failed to initialize: " + e.Message);
        }

        PlayerPrefsUtils.TryInitializeFBPP();

        GameEvents.instance.OnBlockActivated += OnBlockActivated;
        GameEvents.instance.OnRankUp += OnRankUp;
        GameEvents.instance.OnRelicAdded += OnRelicAdded;

        LeanTween.delayedCall(0.1f, () =>
        {
            TooltipSystem.Hide();
        });

        FBPP.Save();
    }

    public void OnApplicationQuit()
    {
        if (isSteam) SteamClient.Shutdown();
    }

    /// <summary>
    /// Holding X for over 1.5 unscaled seconds starts a new run, which also works while paused.
    /// Setting the timer to -200000 keeps it from firing again until releasing X resets it to 0.
    /// </summary>
    public void CheckHoldX()
    {
        if (Input.GetKeyUp(KeyCode.X))
        {
            holdTimeX = 0;
        }
        if (Input.GetKey(KeyCode.X))
        {
            holdTimeX += Time.unscaledDeltaTime;

            if (holdTimeX > 1.5f)
            {
                holdTimeX = -200000;
                uiManager.StartNewRun();
            }
        }
    }

    public void Update()
    {
        // Runs even while paused, so counter changes are always checked.
        TilesReversed();

        if (isPaused)
        {
            CheckHoldX();
            if (Input.GetKeyDown(KeyCode.Escape)) CloseIngameMenu();
            return;
        }

        // The clock stops while paused, since the paused branch returns first, and it also stops
        // after the run ends.
        if (!lostGame && !wonGame) gameTime += Time.deltaTime;

        if (uiManager.diceSelectionPanel.isSelecting)
        {
            shop.LetGoBuyRefreshButton(isKeyPress: true);
            rollManager.LetGoBuyRollsButton(isKeyPress: true);
        }

        // After a run ends, only X (a new run once the matching menu is done) and Escape (main
        // menu) are handled.
        if (lostGame || wonGame)
        {
            if (Input.GetKeyDown(KeyCode.X) && uiManager.loseMenu.isDone)
            {
                uiManager.loseMenu.StartNewRun();
                return;
            }
            if (Input.GetKeyDown(KeyCode.X) && uiManager.winMenu.isDone)
            {
                uiManager.winMenu.StartNewRun();
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (uiManager.loseMenu.isDone || uiManager.winMenu.isDone)
                {
                    // Back to Main Menu.
                    OpenMainMenu(false);
                }
            }

            shop.LetGoBuyRefreshButton(isKeyPress: true);
            rollManager.LetGoBuyRollsButton(isKeyPress: true);
            return;
        }

        // Timed mayhem ends as a loss at 900 seconds.
        if (this.gameTime >= 900f && PersistenceManager.currentGameMode == GameMode.MAYHEM_TIMED)
        {
            lostGame = true;
            GameEvents.instance.LoseGame(false);
            return;
        }

        // The run is stuck when no rolls are left and energy cannot buy one. A usable refresh
        // relic shows a notification instead. The lose timer starts only when nothing is
        // generating, spawning, awaiting activation or cooling down.
        if (this.GetRollsLeft() <= 0 && GetEnergy() < rollManager.GetCurrentRollCost())
        {
            if (HasValidRefreshRelic())
            {
                uiManager.OpenRefreshNotification();
            }
            else
            {
                if (!this.WaitingForActivation() && !this.blockManager.IsSpawning() && !this.sequence.IsGenerating() && !this.postActivationCooldown)
                {
                    StartCheckLoseTimer();
                }
            }
        }

        CheckHoldX();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OpenIngameMenu();
        }

        // Everything below is gameplay input, blocked during tutorial steps and dice selection.
        if (tutorialManager.IsDisableInput())
        {
            return;
        }

        if (uiManager.diceSelectionPanel.isSelecting)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            rollManager.HoldBuyRollsButton(isKeyPress: true);
        }
        if (Input.GetKeyUp(KeyCode.B))
        {
            rollManager.LetGoBuyRollsButton(isKeyPress: true);
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            shop.HoldBuyRefreshButton(isKeyPress: true);
        }
        if (Input.GetKeyUp(KeyCode.R))
        {
            shop.LetGoBuyRefreshButton(isKeyPress: true);
        }
        if (Input.GetKeyDown(KeyCode.U))
        {
            shop.BuyUpgradeShop();

        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            RollAll();
        }

        // The developer keys change counters through the Add methods, so they pass the counter
        // check.
        if (enableDevHotkeys)
        {
            if (Input.GetKeyDown(KeyCode.Keypad9))
            {
                this.WinGame();
            }
            if (Input.GetKeyDown(KeyCode.Keypad7))
            {
                AddEnergy(20);
            }
            if (Input.GetKeyDown(KeyCode.Keypad0))
            {
                AddRollsLeft(10);
            }
            if (Input.GetKeyDown(KeyCode.Keypad1))
            {
                AddRollsLeft(1);
            }
            if (Input.GetKeyDown(KeyCode.KeypadPeriod))
            {
                shop.Refresh(true);
            }
            if (Input.GetKeyDown(KeyCode.Keypad6))
            {
                AddFreeRefreshes(10000);
            }
            if (Input.GetKeyDown(KeyCode.KeypadPlus))
            {
                AddPoints(100000);
            }
            if (Input.GetKeyDown(KeyCode.KeypadDivide))
            {
                AddPoints(100);
            }
            if (Input.GetKeyDown(KeyCode.KeypadMultiply))
            {
                AddPoints(1000);
            }
            if (Input.GetKeyDown(KeyCode.F1))
            {
                AddEnergy(-1);
            }
            if (Input.GetKeyDown(KeyCode.F2))
            {
                AddEnergy(-10);
            }
            if (Input.GetKeyDown(KeyCode.Ampersand))
            {
                AddRollsLeft(-1);
            }
            if (Input.GetKeyDown(KeyCode.F3))
            {
                AddRollsLeft(-10);
            }
            if (Input.GetKeyDown(KeyCode.Backspace))
            {
                this.lostGame = true;
                GameEvents.instance.LoseGame(false);
            }
        }
    }

    public bool HasValidRefreshRelic()
    {
        // Needs the relic and at least one affordable refresh: 0 free refreshes, 7 energy and a
        // cost of 3 give 0 + 2 = 2.
        if (GetRelicEntry(RelicType.REFRESH_GET_ENERGY) != null && GetFreeRefreshes() + Mathf.FloorToInt(GetEnergy() / (float)shop.GetRefreshCost()) > 0)
        {
            return true;
        }
        return false;
    }

    public void StartCheckLoseTimer()
    {
        // isCheckingLose keeps a second timer from starting while one is running.
        if (wonGame || lostGame || isCheckingLose)
        {
            return;
        }
        isCheckingLose = true;
        bool falseAlarm = false;
        // Rechecks the lose condition on each update for one second. A single update where the
        // condition fails, or something is pending, sets falseAlarm, and it then stays set.
        LeanTween.value(gameObject, 0f, 1f, 1f)
        .setOnUpdate
        (
            (float value) =>
            {
                if (!falseAlarm && this.GetRollsLeft() <= 0 && GetEnergy() < rollManager.GetCurrentRollCost())
                {
                    if (!this.WaitingForActivation() && !this.blockManager.IsSpawning() && !this.sequence.IsGenerating() && !this.postActivationCooldown)
                    {
                        falseAlarm = false;
                        return;
                    }
                    falseAlarm = true;
                }
                else
                {
                    falseAlarm = true;
                }
            }
        )
        .setOnComplete
        (
            () =>
            {
                // The game is lost only if every update agreed; otherwise isCheckingLose is
                // cleared so Update can start a new check. After a loss the flag stays set.
                if (!lostGame && !falseAlarm && !wonGame)
                {
                    lostGame = true;
                    GameEvents.instance.LoseGame(false);
                    return;
                }
                isCheckingLose = false;
            }
        );
    }

    public void PressSurrenderButton()
    {
        this.Surrender();
    }

    public int CalculateFinalExperience()
    {
        int xpFromLastTime = FBPP.GetInt("XPFromLastTime", 0);
        // Example: tier 4 with 30 stored gives 430.
        return monumentManager.GetCurrentTier() * 100 + xpFromLastTime;
    }

    public bool WaitingForActivation()
    {
        if (this.sequence.IsGenerating())
        {
            return true;
        }
        // A last block that can still be chosen counts as an activation still to be made.
        if (this.blockManager.GetLastBlock() != null && this.blockManager.GetLastBlock().canBeChosen)
        {
            return true;
        }
        return false;
    }

    public void RollAll()
    {
        if (this.sequence.IsGenerating() || this.postActivationCooldown || this.WaitingForActivation() || this.GetRollsLeft() <= 0 || this.blockManager.IsSpawning())
        {
            return;
        }
        if (uiManager.diceSelectionPanel.isSelecting || this.wonGame || this.lostGame)
        {
            return;
        }
        Roll roll = this.diceManager.RollDice();
        // Tiles are generated from the roll before the roll is spent. The Roll event then gets the
        // tiles, the first die and the roll.
        this.sequence.GenerateTiles(roll.value);
        this.AddRollsLeft(-1);
        GameEvents.instance.Roll(this.sequence.tiles, this.diceManager.dices[0], roll);
    }

    public long GetPoints()
    {
        return this.points;
    }

    public void AddPoints(long points)
    {
        this.points += points;
        reversedTiles = true;
        // The points, energy and free-refresh events carry the amount added, while the rolls event
        // carries the new total.
        GameEvents.instance.PointsChanged(points);
    }

    public int GetEnergy()
    {
        return this.energy;
    }

    public void AddEnergy(int energy)
    {
        this.energy += energy;
        reversedTiles = true;
        GameEvents.instance.EnergyChanged(energy);
    }

    public int GetRollsLeft()
    {
        return this.rollsLeft;
    }

    public void AddRollsLeft(int rolls)
    {
        this.rollsLeft += rolls;
        reversedTiles = true;
        GameEvents.instance.RollsLeftChanged(this.rollsLeft);
    }

    public int GetFreeRefreshes()
    {
        return this.freeRefreshes;
    }

    public void AddFreeRefreshes(int addFreeRefreshes)
    {
        this.freeRefreshes += addFreeRefreshes;
        reversedTiles = true;
        GameEvents.instance.FreeRefreshesChanged(addFreeRefreshes);
    }

    public void WinGame()
    {
        wonGame = true;
        GameMode currentGameMode = PersistenceManager.currentGameMode;
        // Bumps a total win count and a second count keyed by the game mode's enum name.
        FBPP.SetInt("Wins", FBPP.GetInt("Wins", 0) + 1);
        FBPP.SetInt(currentGameMode.ToString(), FBPP.GetInt(currentGameMode.ToString(), 0) + 1);
        GameEvents.instance.WinGame();
    }

    public void OnBlockActivated(Block block)
    {
        // A monument of rarity UNACCESSIBLE wins the run. Auto-activated blocks skip the skin
        // unlock and the cooldown below.
        if (block is YellowBlock && (block as YellowBlock).monument.rarity == Rarity.UNACCESSIBLE)
        {
            WinGame();
        }
        if (block.autoActivate)
        {
            return;
        }
        YellowBlock yellowBlock = block as YellowBlock;
        // An FBPP value of 0 under the monument name means the skin is still locked.
        if (yellowBlock != null && FBPP.GetInt(yellowBlock.monument.monumentName, 0) == 0)
        {
            skinManager.UnlockSkin(yellowBlock.monument.monumentName);
        }

        this.postActivationCooldown = true;
        // Cancelling every tween on this object stops a running lose timer and any earlier
        // cooldown callback. Two activations within 0.4 seconds therefore end with one cooldown,
        // timed from the later activation.
        LeanTween.cancel(gameObject);
        isCheckingLose = false;
        LeanTween.delayedCall(gameObject, 0.4f, () =>
        {
            this.postActivationCooldown = false;
            if (this.sequence.IsGenerating())
            {
                this.sequence.ContinueGenerating();
            }
        });
    }

    public void OnRelicAdded(RelicUpgrade relic)
    {
        if (relic.relicType == RelicType.GOLD_DICE)
        {
            // Gold dice caps rolls left at 3, so 12 becomes 3; setting reversedTiles keeps the
            // counter check from flagging it.
            rollsLeft = Mathf.Clamp(GetRollsLeft(), 0, 3);
            reversedTiles = true;
            GameEvents.instance.RollsLeftChanged(rollsLeft);
        }
    }

    public static RelicEntry GetRelicEntry(RelicType relicType)
    {
        // Returns the first entry of that type, or null when there is none; it reads the static
        // instance, so it needs Awake to have run.
        foreach (RelicEntry relicEntry in instance.relicManager.relicEntries)
        {
            if (relicEntry.relic.relicType == relicType)
            {
                return relicEntry;
            }
        }
        return null;
    }

    public void OnRankUp(Rank rank)
    {
        // Tier is the rank's 1-based position, so the key "Tier3" parses back to ranks[2] in
        // PersistenceManager.FindSkinIcon; a rank missing from the list gives Tier0.
        int tier = accountManager.ranks.IndexOf(rank) + 1;
        if (FBPP.GetInt("Tier" + tier, 0) == 0)
        {
            skinManager.UnlockSkin("Tier" + tier);
        }
    }

    public void OnDisable()
    {
        // Saves progress whenever this object is disabled, which includes scene unload.
        FBPP.Save();
    }
}
