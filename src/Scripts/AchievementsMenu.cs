/*
 * Shows the achievements screen. On wake it loads every Achievement prefab from the Achievements
 * resources folder, hands each one to a child AchievementEntry and counts the unlocked ones. Open
 * and Close toggle the object and isOpen, and Open fills in the unlocked/total text and the saved
 * wins. CalculateProgress recounts from saved values instead of using the cached count.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class AchievementsMenu : MonoBehaviour
{

    public bool isOpen = false;

    public List<AchievementEntry> achievementEntries = new List<AchievementEntry>();
    public List<Achievement> achievements = new List<Achievement>();

    public TextMeshProUGUI progressText;
    public TextMeshProUGUI winsText;

    public int unlockedCount = 0;

    public void Awake()
    {
        PlayerPrefsUtils.TryInitializeFBPP();

        // Loading runs only while the list is empty, so a repeat call from CalculateProgress does
        // nothing once achievements exist.
        if (achievements.Count == 0)
        {
            var achievementObjects = Resources.LoadAll<GameObject>("Achievements");

            foreach (GameObject achievementObject in achievementObjects)
            {
                achievements.Add(achievementObject.GetComponent<Achievement>());
            }

            achievementEntries = new List<AchievementEntry>(GetComponentsInChildren<AchievementEntry>(true));

            // Pairing is by position: the i-th loaded achievement goes to the i-th child entry, so
            // there must be at least as many child entries as achievements.
            for (int i = 0; i < achievements.Count; i++)
            {
                AchievementEntry entry = achievementEntries[i];
                entry.Initalize(achievements[i]);

                if (entry.isUnlocked)
                {
                    unlockedCount++;
                }
            }
        }

    }

    public void Open()
    {

        if (isOpen)
        {
            return;
        }

        gameObject.SetActive(true);

        isOpen = true;

        progressText.text = unlockedCount.ToString() + "/" + achievements.Count.ToString();
        winsText.text = "Wins  " + FBPP.GetInt("Wins", 0);

    }

    public void Close()
    {

        if (!isOpen)
        {
            return;
        }

        gameObject.SetActive(false);

        isOpen = false;
    }

    public string CalculateProgress()
    {
        if (achievements.Count == 0)
        {
            Awake();
        }

        // A saved value of 1 under the achievement's name counts as unlocked; this local count
        // shadows the field and leaves it unchanged.
        int unlockedCount = 0;

        foreach (Achievement achievement in achievements)
        {
            if (FBPP.GetInt(achievement.achievementName, 0) == 1)
            {
                unlockedCount++;
            }
        }

        return unlockedCount + "/" + achievements.Count;
    }
}
