using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: a fresh save folder, the scenes and data registered as the start does it, then host commands.
// Every frame's output is kept; an exception thrown inside the scripts fails the test at its end.
public abstract class Play : IDisposable
{
    protected readonly string save;
    readonly StringBuilder log = new StringBuilder();
    readonly StringBuilder errors = new StringBuilder();

    protected Play()
    {
        // A new folder per test, so one test's saves never reach another test.
        save = Path.Combine(Path.GetTempPath(), "dice-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(save);
        // The scripts read the save location from this variable, so it has to be set before
        // anything loads or saves.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", save);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        // Removing these keeps a value set in the shell from changing how a run behaves.
        Environment.SetEnvironmentVariable("DEV_HOTKEYS", null);
        Environment.SetEnvironmentVariable("WRITE_LOGS", null);
        Fresh();
    }

    // A new run of the program on the same save folder (the scripts' static flags start over, as in a new process).
    void Fresh()
    {
        PersistenceManager.currentGameMode = GameMode.STANDARD;
        PersistenceManager.openLoadout = false;
        PersistenceManager.openMainMenuFromGame = false;
        Capture(Host.Reset);
        global::Game.Register();
        // A fixed seed makes every roll repeat the same way from run to run.
        UnityEngine.Random.InitState(7);
    }

    protected string Restart() { Fresh(); return Start(); }

    public virtual void Dispose()
    {
        Capture(Host.Reset);
        // A failed delete is ignored so the check below still reports the script errors.
        try { Directory.Delete(save, true); } catch (IOException) { }
        // A script exception, or a command the host could not carry out (no such active object, bad line).
        string text = log.ToString();
        // A missing marker gives -1, which loses to the other's index, so at is negative only when
        // neither marker appears.
        int at = Math.Max(text.IndexOf("[exception]", StringComparison.Ordinal), text.IndexOf("[host]", StringComparison.Ordinal));
        // The excerpt is cut at 300 characters, or at the end of the log if that comes first.
        Assert.True(at < 0, (at < 0 ? "" : text.Substring(at, Math.Min(300, text.Length - at))) + "\n" + errors);
    }

    // Runs the host commands, returns what they printed.
    protected string Run(params string[] lines) => Capture(() => { foreach (string line in lines) Host.Execute(line); });

    protected string Screen() => Run("screen");

    protected string Capture(Action action)
    {
        // The streams are put back in finally so an action that throws doesn't leave the console
        // redirected. When that happens, nothing it printed reaches the log.
        TextWriter oldOut = Console.Out, oldErr = Console.Error;
        var outText = new StringWriter();
        var errText = new StringWriter();
        Console.SetOut(outText);
        Console.SetError(errText);
        try { action(); }
        finally { Console.SetOut(oldOut); Console.SetError(oldErr); }
        log.Append(outText);
        errors.Append(errText);
        return outText.ToString();
    }

    // Values a returning player has saved (written before the first scene loads).
    protected static void Saved(params (string key, object value)[] values)
    {
        PlayerPrefsUtils.TryInitializeFBPP();
        foreach (var (key, value) in values)
        {
            if (value is float f) FBPP.SetFloat(key, f);
            else if (value is string s) FBPP.SetString(key, s);
            else FBPP.SetInt(key, Convert.ToInt32(value));
        }
        // Saved to disk now, so the first scene reads these values.
        FBPP.Save();
    }

    protected static int Int(string key, int fallback = 0) { PlayerPrefsUtils.TryInitializeFBPP(); return FBPP.GetInt(key, fallback); }

    // The active text at a path (name or "Parent/Child"), null when not shown.
    protected static string Text(string path) => Host.FindActive(path)?.GetComponent<TMP_Text>()?.text;

    protected static bool Shown(string path) => Host.FindActive(path) != null;

    protected static string SceneName => SceneManager.GetActiveScene().name;

    // The main menu as the program starts it.
    protected string Start() => Capture(() => { SceneManager.LoadScene(0); Host.Frame(); });

    // A returning player (intro done, NORMAL difficulty, tutorial seen) past the intro menu.
    protected string StartMenu(params (string key, object value)[] values)
    {
        Saved(("FirstTime", 1), ("FirstTimeUpdate_1.1", 1), ("Difficulty", (int)Difficulty.NORMAL), ("Tutorial", 1));
        // Written after the defaults, so a caller's value for the same key wins.
        Saved(values);
        return Start() + Run("wait 3.1", "key Space", "wait 0.8");
    }

    protected static GameManager GM => GameManager.instance;

    // ---- the game scene ----

    // From the main menu into a run of the mode (its previous mode must be won in the saved values).
    protected string StartGame(GameMode mode = GameMode.STANDARD, params (string key, object value)[] values)
    {
        // Any mode other than these three uses the Timed button.
        string button = mode == GameMode.STANDARD ? "Standard" : mode == GameMode.JOURNEY ? "Journey" : mode == GameMode.MAYHEM ? "Mayhem" : "Timed";
        string text = StartMenu(values) + Run("click " + button + " Button", "wait 1.2");
        Assert.Equal("Game", SceneName);
        fillEnergy = 0;
        // The level is read when the event fires. Level 2 adds 3.
        GameEvents.instance.OnRollAcquired += (fills, points) => fillEnergy += GM.rollManager.rollLevel + 1;
        return text;
    }

    // The energy the energy bar's fills gave so far (each: its level + 1, read when it fills).
    protected int fillEnergy;

    protected static Dice Dice => GM.diceManager.dices[0];

    // Every face of the dice shows this value.
    protected static void Faces(int value) => Dice.originalFaces = Enumerable.Repeat(value, 6).ToList();

    protected string Roll(int times = 1)
    {
        string text = "";
        for (int i = 0; i < times; i++) text += Run("key Space", "wait 1");
        return text;
    }

    // Rolls until the roll waits at the current monument's blocks.
    protected string RollToMonument()
    {
        string text = "";
        // Gives up after 30 rolls, or when the run is lost or won, and then the assert fails.
        for (int i = 0; i < 30 && !GM.WaitingForActivation() && !GM.lostGame && !GM.wonGame; i++) text += Roll();
        Assert.True(GM.WaitingForActivation(), "the roll did not stop at the monument");
        return text;
    }

    protected static Block PathBlock(int path) => GM.monumentManager.GetCurrentMonument().paths[path].blocks[0];

    protected static string PathOf(GameObject go)
    {
        var names = new List<string>();
        // Parents go to the front, so the root comes first, as in "/Canvas/Panel/Button".
        for (Transform t = go.transform; t != null; t = t.parent) names.Insert(0, t.name);
        return "/" + string.Join("/", names);
    }

    // Clicks a monument's path block (the pointer on it, mouse button 0).
    protected string Choose(Block block) => Run("click " + PathOf(block.gameObject), "wait 1");

    // A copy of an upgrade of the shop pool or the curse effects, or linked to a shop tier or a relic, by name.
    protected static Upgrade Pool(string upgradeName) => UnityEngine.Object.Instantiate(GameData.ShopUpgrades.Concat(GameData.CurseEffects)
        .Concat(GameData.ShopTiers.Concat<Upgrade>(GameData.Relics).SelectMany(u => u.linkedUpgrades)).First(u => u.upgradeName == upgradeName));

    protected static void Unlock(Upgrade upgrade) => GM.upgradeManager.UnlockUpgrade(upgrade, UpgradeSource.SHOP_BOUGHT);

    // The relic as a monument gives it; returns its entry in the relic bar.
    protected static RelicEntry Relic(RelicType type)
    {
        GM.upgradeManager.UnlockUpgrade(UnityEngine.Object.Instantiate(GameData.GetRelic(type)), UpgradeSource.MONUMENT);
        return GameManager.GetRelicEntry(type);
    }

    protected static TileEntry Tiles(TileType type) => GM.uiManager.tilesBar.GetTileEntry(type);
}
