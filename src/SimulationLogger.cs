/*
 * Records run statistics while the game manager's writeLogs flag is set. Start subscribes to game
 * events, and each event appends a line to one of several lists: expected LIGHT values at
 * upgrades, shop levels, split-monument choices and frame rates at yellow blocks. On a win or a
 * loss, WriteLog joins the lists into a numbered text file under streaming assets. Update samples
 * the frame rate over fixed windows and offers a hotkey that prints the lists to the console.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class SimulationLogger : MonoBehaviour
{
    /// <summary>
    /// Each entry is a block count and the LIGHT expected value, separated by a tab.
    /// </summary>
    public List<string> expectedLogs;
    public List<string> shopLogs;
    public List<string> monumentLogs;
    public List<string> fpsLogs;


    /// <summary>
    /// Receives every Unity console message with its type and stack trace, framed by start and end
    /// markers.
    /// </summary>
    public List<string> consoleStrings;
    

    /// <summary>
    /// The frame counter and time counter accumulate over one window of m_refreshTime seconds.
    /// m_lastFramerate holds the most recent window's average.
    /// </summary>
    int m_frameCounter = 0;
    float m_timeCounter = 0.0f;
    float m_lastFramerate = 0.0f;
    public float m_refreshTime = 2f;

    /// <summary>
    /// Only a fallback; Start replaces it with the streaming assets log folder.
    /// </summary>
    string logFilePath = "Logs/";

    public void WriteLog(bool isWin, bool isSurrender)
    {
        if(!GameManager.instance.writeLogs)
            return;
        string runSuccess;
        string fileName;
        // The file name suffix is W for a win, L for a loss and LS for a surrender.
        if(isWin)
        {
            runSuccess = "Won Game";
            fileName = "W";
        }
        else
        {
            fileName = "L";
            if(isSurrender)
                fileName += "S";
            runSuccess = "Lost Game: isSurrender = " + isSurrender.ToString();
        }

        string log = runSuccess + "\n";

        // The sections are written in a fixed order: expected, shop, monument, then fps.
        foreach(string l in expectedLogs)
            log += l + "\n";

        foreach(string l in shopLogs)
            log += l + "\n";

        foreach(string l in monumentLogs)
            log += l + "\n";

        foreach(string l in fpsLogs)
            log += l + "\n";

        // The PlayerPrefs counter persists between runs. For example, with logIndex 3 and a
        // surrender, the file is "Run3 LS.txt" and the counter becomes 4.
        string runFilePath = logFilePath + "Run" + PlayerPrefs.GetInt("logIndex", 0).ToString() + " " + fileName + ".txt";
        PlayerPrefs.SetInt("logIndex", PlayerPrefs.GetInt("logIndex", 0) + 1);
        File.WriteAllText(runFilePath, log);
        
    }

    public void Update()
    {
        if(!GameManager.instance.writeLogs)
            return;
        // For example, 120 frames counted over 2.01 s gives a stored rate of about 59.7.
        if( m_timeCounter < m_refreshTime )
        {
            m_timeCounter += Time.deltaTime;
            m_frameCounter++;
        }
        else
        {
            //This code will break if you set your m_refreshTime to 0, which makes no sense.
            m_lastFramerate = (float)m_frameCounter/m_timeCounter;
            m_frameCounter = 0;
            m_timeCounter = 0.0f;
        }

        // Developer hotkey that prints every list except the fps samples to the console.
        if(Input.GetKeyDown(KeyCode.L) && GameManager.instance.enableDevHotkeys)
        {
            string log = "";
            foreach(string l in expectedLogs)
                log += l + "\n";

            foreach(string l in shopLogs)
                log += l + "\n";

            foreach(string l in monumentLogs)
                log += l + "\n";

            UnityEngine.Debug.Log(log);
        }
    }

    public void Start()
    {
        // When logging is off, nothing subscribes, and OnDisable skips unsubscribing under the
        // same flag.
        if(!GameManager.instance.writeLogs)
            return;
        GameEvents.instance.OnNewUpgrade += OnNewUpgrade;
        GameEvents.instance.OnRelicAdded += OnRelicAdded;
        GameEvents.instance.OnShopUpgraded += OnShopUpgraded;
        GameEvents.instance.OnMonumentSpawned += OnMonumentSpawned;
        GameEvents.instance.OnBlockActivated += OnBlockActivated;
        GameEvents.instance.OnLoseGame += OnLoseGame;
        GameEvents.instance.OnWinGame += OnWinGame;

        UnityEngine.Application.logMessageReceived += HandleLog;

        // Creating an existing directory does nothing, so this is fine on every start.
        Directory.CreateDirectory(Application.streamingAssetsPath + "/Logs/");
        logFilePath = Application.streamingAssetsPath + "/Logs/";

    }

    public void OnDisable()
    {
        // Must use the same flag test as Start so that subscriptions and removals match.
        if(!GameManager.instance.writeLogs)
            return;
        GameEvents.instance.OnNewUpgrade -= OnNewUpgrade;
        GameEvents.instance.OnRelicAdded -= OnRelicAdded;
        GameEvents.instance.OnShopUpgraded -= OnShopUpgraded;
        GameEvents.instance.OnMonumentSpawned -= OnMonumentSpawned;
        GameEvents.instance.OnBlockActivated -= OnBlockActivated;
        GameEvents.instance.OnLoseGame -= OnLoseGame;
        GameEvents.instance.OnWinGame -= OnWinGame;

        UnityEngine.Application.logMessageReceived -= HandleLog;
    }

    public void OnLoseGame(bool isSurrender)
    {
        WriteLog(false, isSurrender);
    }

    public void OnWinGame()
    {
        WriteLog(true, false);
    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        consoleStrings.Add("-----Start-----\n" + type.ToString() + "\n" + logString + "\n\nSTACKTRACE\n" + stackTrace + "\n" + "-----End-----\n");
    }
    
    public void OnMonumentSpawned(Monument monument)
    {
        if(monument is SplitMonument)
        {
            // Records the two upcoming monuments the split offers, read from indices 0 and 1 of
            // nextMonuments.
            monumentLogs.Add(GameManager.instance.monumentManager.nextMonuments[0].monumentName + " VS " + GameManager.instance.monumentManager.nextMonuments[1].monumentName);
        }
    }

    public void OnBlockActivated(Block block)
    {
        if(block is SplitBlock splitBlock)
        {
            // Logs the split block's tile sequence number with the chosen monument's name.
            monumentLogs.Add(block.GetTile().sequenceNumber.ToString() + " " + splitBlock.monument.monumentName);
        }

        if(block is YellowBlock yellowBlock)
        {
            // Logs the last finished frame-rate window next to the yellow block's monument.
            fpsLogs.Add(m_lastFramerate.ToString() + " " + yellowBlock.monument.monumentName);
        }
    }

    public void OnNewUpgrade(Upgrade upgrade)
    {
        // Snapshots the LIGHT tile entry's expected value at the moment of each upgrade, keyed by
        // how many blocks exist.
        float expectedValue = GameManager.instance.uiManager.tilesBar.GetTileEntry(TileType.LIGHT).GetExpectedValue();
        int blockIndex = GameManager.instance.blockManager.blocks.Count;
        expectedLogs.Add(blockIndex.ToString() + "\t" + expectedValue.ToString());
    }

    public void OnRelicAdded(RelicUpgrade relicUpgrade)
    {
        int blockIndex = GameManager.instance.blockManager.blocks.Count;
    }

    public void OnShopUpgraded(int shopLevel)
    {
        int blockIndex = GameManager.instance.blockManager.blocks.Count;
        // Each line is "Shop", the new level and the block count, separated by tabs.
        shopLogs.Add("Shop\t" + shopLevel.ToString() + "\t" + blockIndex.ToString());
    }
}
