using System.Collections.Generic;
using UnityEngine;

// Game scene: unlocks the achievements and keeps the highest tile and roll.
public class AchievementManager : MonoBehaviour
{
    // Copied for each unlock notice.
    public UnlockEntry unlockEntryPrefab;

    public Transform unlockEntryParent;

    private List<Achievement> achievements = new List<Achievement>();

    // The tiles of the last roll (their values may still change after they spawn).
    private List<Tile> rollTiles = new List<Tile>();

    void Awake()
    {
        PlayerPrefsUtils.TryInitializeFBPP();

        foreach (GameObject achievementObject in Resources.LoadAll<GameObject>("Achievements"))
        {
            Achievement achievement = achievementObject.GetComponent<Achievement>();
            if (achievement != null)
            {
                achievements.Add(achievement);
            }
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
        string key = "HighestTile_" + PersistenceManager.GetDifficulty().ToString();
        if (value > HugeIntegerUtils.GetHugeInteger(key, 0).value)
        {
            HugeIntegerUtils.SetHugeInteger(key, value);
        }

        foreach (Achievement achievement in achievements)
        {
            if (achievement.type == AchievementType.HIGH_VALUE && value >= achievement.condition)
            {
                Unlock(achievement);
            }
        }
    }

    private void OnRoll(List<Tile> tiles, Dice dice, Roll roll)
    {
        // The new roll's tiles were made (GenerateTile) just before this: they are not the last roll's.
        rollTiles.RemoveAll(tile => tiles.Contains(tile));
        CheckHighestRoll();
        rollTiles = new List<Tile>(tiles);
    }

    private void OnGenerateTile(Tile tile)
    {
        // Tiles made after a pause of the roll (ContinueGenerating) belong to it too.
        if (!rollTiles.Contains(tile))
        {
            rollTiles.Add(tile);
        }
    }

    private void OnWinGame()
    {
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

    // The points of one roll: the sum of its tiles' values.
    private void CheckHighestRoll()
    {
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
        if (FBPP.GetInt(achievement.achievementName, 0) == 1)
        {
            return;
        }

        FBPP.SetInt(achievement.achievementName, 1);
        FBPP.SetInt("XPFromLastTime", FBPP.GetInt("XPFromLastTime", 0) + achievement.reward);
        FBPP.Save();

        if (unlockEntryPrefab != null)
        {
            UnlockNotices.Show(unlockEntryPrefab, unlockEntryParent).Initialize(achievement);
        }
    }
}
