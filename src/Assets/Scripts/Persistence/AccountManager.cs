using System.Collections.Generic;
using UnityEngine;

public class AccountManager : MonoBehaviour
{
    // Sorted by levelRequired; the first one is the starting rank.
    public List<Rank> ranks = new List<Rank>();

    // Experience needed to go from level 1 to level 2.
    public int firstLevelExperience = 200;

    // Added to the required experience for every further level.
    public int experienceIncrement = 50;

    // The level the progress bars have reached (it follows OnLevelUp, the saved experience may be ahead of it).
    private int barLevel;

    void Awake()
    {
        PlayerPrefsUtils.TryInitializeFBPP();
        barLevel = GetCurrentLevel();
    }

    // Experience needed to go from level - 1 to level.
    public int GetRequiredExperience(int level)
    {
        return firstLevelExperience + experienceIncrement * Mathf.Max(0, level - 2);
    }

    public int GetCurrentLevel()
    {
        ReadLevel(out int level, out int experience);
        return level;
    }

    // Experience gathered into the current level.
    public int GetCurrentExperience()
    {
        ReadLevel(out int level, out int experience);
        return experience;
    }

    private void ReadLevel(out int level, out int experience)
    {
        level = 1;
        experience = FBPP.GetInt("TotalExperience", 0);

        while (experience >= GetRequiredExperience(level + 1))
        {
            experience -= GetRequiredExperience(level + 1);
            level++;
        }
    }

    public Rank GetCurrentRank()
    {
        int level = GetCurrentLevel();
        Rank current = ranks.Count > 0 ? ranks[0] : null;

        foreach (Rank rank in ranks)
        {
            if (rank.levelRequired <= level)
            {
                current = rank;
            }
        }

        return current;
    }

    public Rank GetNextRank()
    {
        int level = GetCurrentLevel();

        foreach (Rank rank in ranks)
        {
            if (rank.levelRequired > level)
            {
                return rank;
            }
        }

        return null;
    }

    public void AddExperience(int experience)
    {
        FBPP.SetInt("TotalExperience", FBPP.GetInt("TotalExperience", 0) + experience);
        FBPP.Save();
    }

    // Called by a progress bar when it fills up.
    public void OnLevelUp()
    {
        barLevel++;

        GameEvents.instance.LevelUp(barLevel);

        foreach (Rank rank in ranks)
        {
            if (rank.levelRequired == barLevel)
            {
                GameEvents.instance.RankUp(rank);
            }
        }
    }
}
