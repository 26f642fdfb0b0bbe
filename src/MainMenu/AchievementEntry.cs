/*
 * Shows one achievement in the menu as unlocked, locked but visible, or hidden behind "??". Unlock
 * state is read from an FBPP flag stored under the achievement's name. For locked achievements,
 * CanBeUnlocked decides visibility. Game-mode wins need the champion flag of an earlier mode, and
 * the city sound achievement needs the "City" flag. Other achievements appear only as the next
 * step above an unlocked tier of the same type and skin type.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AchievementEntry : MonoBehaviour
{
    public Achievement achievement;
    public bool isUnlocked;

    public TextMeshProUGUI titleText;
    public TextMeshProUGUI descriptionText;
    public TextMeshProUGUI rewardText;

    public GameObject unlockedBackground;


    /// <summary>
    /// Call once after instantiation, because the stored flag is read here.
    /// </summary>
    public void Initalize(Achievement achievement)
    {
        this.achievement = achievement;

        // A stored 1 means unlocked. Any other value leaves isUnlocked as it was.
        if(FBPP.GetInt(achievement.achievementName, 0) == 1)
            isUnlocked = true;

        if(isUnlocked)
        {
            unlockedBackground.GetComponent<CanvasGroup>().alpha = 1;
            titleText.text = achievement.achievementName;
            descriptionText.text = achievement.GetDescription();
            rewardText.text = achievement.reward + "XP";
        }
        else
        {
            // Locked entries stay dimmed, and their reward text is left unset.
            unlockedBackground.GetComponent<CanvasGroup>().alpha = 0.4f;
            if(CanBeUnlocked())
            {
                titleText.text = achievement.achievementName;
                descriptionText.text = achievement.GetDescription();
            }
            else
            {
                // Hidden achievements show no name or description.
                titleText.text = "??";
                descriptionText.text = "";
            }
        }
    }

    /// <summary>
    /// Returns whether a locked achievement may be shown. Game-mode wins and the city achievement
    /// are decided by single flags. Everything else goes through the tier checks below.
    /// </summary>
    public bool CanBeUnlocked()
    {
        // Journey needs "Champion", Mayhem needs "Journey Champion", and Mayhem timed needs
        // "Mayhem Champion". Any other game mode falls through to the tier checks.
        if(achievement.type == AchievementType.WIN_GAMEMODE)
        {
            if(achievement.gameMode == GameMode.JOURNEY)
            {
                return FBPP.GetInt("Champion", 0) == 1;
            }
            else if(achievement.gameMode == GameMode.MAYHEM)
            {
                return FBPP.GetInt("Journey Champion", 0) == 1;
            }
            else if(achievement.gameMode == GameMode.MAYHEM_TIMED)
            {
                return FBPP.GetInt("Mayhem Champion", 0) == 1;
            }
        }
        else if(achievement.type == AchievementType.WIN_CITY_SFX)
        {
            return FBPP.GetInt("City", 0) == 1;
        }
        #region atypical
        // * // A B C pattern. This is to ensure that C does not get locked by A even if it exists. It requires that B be already unlocked, or is locked and B - 1 is unlocked.
        foreach (var achievementA in MenuManager.instance.achievementsMenu.achievements)
        {
            // Looks for a lower tier A in the same type and skin group that is already unlocked.
            if (achievementA.type == achievement.type && achievementA.conditionSkinType == achievement.conditionSkinType && achievementA.condition < achievement.condition)
            {
                if (FBPP.GetInt(achievementA.achievementName, 0) == 1)
                {
                    bool skipCheck = false;
                    foreach (var achievementC in MenuManager.instance.achievementsMenu.achievements) // * // Search for A + 1
                    {
                        // Any tier strictly between A and this one that is still locked
                        // disqualifies A. For example, with conditions 10, 20 and 30 and this at
                        // 30: A=20 unlocked qualifies, but A=10 unlocked with 20 locked does not.
                        if(achievementC.type == achievement.type && achievementC.conditionSkinType == achievement.conditionSkinType && achievementC.condition > achievementA.condition && achievementC.condition < achievement.condition)
                        {
                            if(FBPP.GetInt(achievementC.achievementName, 0) == 0)
                            {
                                skipCheck = true;
                                break;
                            }
                        }
                    }
                    if(!skipCheck)
                        return true;
                }
            }
        }

        // If no A qualified, any lower tier in the group keeps this one hidden.
        foreach (var achievement in MenuManager.instance.achievementsMenu.achievements)
        {
            if (achievement.type == this.achievement.type && achievement.conditionSkinType == this.achievement.conditionSkinType && achievement.condition < this.achievement.condition)
            {
                return false;
            }
        }
        #endregion
        
        // No lower tier exists, so this is the first step of its group and is shown.
        return true;
    }
}
