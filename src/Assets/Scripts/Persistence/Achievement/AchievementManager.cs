/*
 * Loads every achievement from the "Achievements" resources and unlocks them on game events. It
 * also records per-difficulty bests: the highest tile value and the highest roll total. To find
 * the previous roll, it collects every generated tile and scores the set when the next roll, a win
 * or a loss arrives. Unlocking is idempotent through a saved flag named after the achievement, and
 * each first unlock adds its reward to the saved "XPFromLastTime" count.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    public UnlockEntry unlockEntry;

    private List<Achievement> achievements = new List<Achievement>();

    /// <summary>
    /// Tiles of the last roll plus any generated after it, with no duplicates.
    /// </summary>
    private List<Tile> rollTiles = new List<Tile>();

    void Awake()
    {
        PlayerPrefsUtils.TryInitializeFBPP();

        foreach (GameObject achievementObject in Resources.LoadAll<GameObject>("Achievements"))
        {
            achievements.Add(achievementObject.GetComponent<Achievement>());
        }
    }

    void Start()
    {
        GameEvents.instance.OnRoll += OnRoll;
        GameEvents.instance.OnGenerateTile += OnGenerateTile;
        GameEvents.instance.OnWinGame += OnWinGame;
        GameEvents.instance.OnLoseGame += OnLoseGame;
    }

    public void CheckHighValueAchievement(long value)
    {
        // The record key carries the current difficulty's name, so each difficulty keeps its own
        // best tile.
        string key = "HighestTile_" + PersistenceManager.GetDifficulty().ToString();
        if (value > HugeIntegerUtils.GetHugeInteger(key, 0).value)
        {
            HugeIntegerUtils.SetHugeInteger(key, value);
        }

        foreach (Achievement achievement in achievements)
        {
            // Every HIGH_VALUE achievement whose condition is at or below the value is unlocked in
            // one call; ones already unlocked are skipped inside Unlock.
            if (achievement.type == AchievementType.HIGH_VALUE && value >= achievement.condition)
            {
                Unlock(achievement);
            }
        }
    }

    private void OnRoll(List<Tile> tiles, Dice dice, Roll roll)
    {
        // The new roll's tiles were made just before this: they are not the last roll's.
        rollTiles.RemoveAll(tile => tiles.Contains(tile));
        // Example: after the last roll the list holds {a, b}, then c and d are generated, then
        // this roll arrives with {c, d}. The list becomes {a, b, c, d}, is trimmed to {a, b}, and
        // that total is scored before the list restarts as {c, d}.
        CheckHighestRoll();
        rollTiles = new List<Tile>(tiles);
    }

    private void OnGenerateTile(Tile tile)
    {
        if (!rollTiles.Contains(tile))
        {
            rollTiles.Add(tile);
        }
    }

    private void OnWinGame()
    {
        // Win and loss also score the tiles gathered since the last roll, since no further roll
        // will do it.
        CheckHighestRoll();

        foreach (Achievement achievement in achievements)
        {
            if (achievement.type == AchievementType.WIN_GAMEMODE && achievement.gameMode == PersistenceManager.currentGameMode)
            {
                Unlock(achievement);
            }
            else if (achievement.type == AchievementType.WIN_CITY_SFX && FBPP.GetString(SkinType.SOUND.ToString(), "") == "City")
            {
                Unlock(achievement);
            }
        }
    }

    private void OnLoseGame(bool isSurrender)
    {
        CheckHighestRoll();
    }

    private void CheckHighestRoll()
    {
        // Summed as long, since tile values can exceed int range.
        long total = 0;
        foreach (Tile tile in rollTiles)
        {
            total += tile.value;
        }

        string key = "HighestRoll_" + PersistenceManager.GetDifficulty().ToString();
        if (total > HugeIntegerUtils.GetHugeInteger(key, 0).value)
        {
            HugeIntegerUtils.SetHugeInteger(key, total);
            FBPP.Save();
        }
    }

    private void Unlock(Achievement achievement)
    {
        // A stored 1 means already unlocked, so each achievement pays its reward and shows its
        // entry only once.
        if (FBPP.GetInt(achievement.achievementName, 0) == 1)
        {
            return;
        }

        FBPP.SetInt(achievement.achievementName, 1);
        FBPP.SetInt("XPFromLastTime", FBPP.GetInt("XPFromLastTime", 0) + achievement.reward);
        FBPP.Save();
        unlockEntry.Initialize(achievement);
    }
}
