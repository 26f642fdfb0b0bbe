using UnityEngine;

// On the prefabs under Resources "Achievements". Unlocked: FBPP int achievementName = 1.
public class Achievement : MonoBehaviour
{
    public string achievementName;

    // "{condition}" is replaced by the condition.
    public string description;

    // Experience given at the end of the run.
    public int reward;

    public AchievementType type;

    // WIN_GAMEMODE: the mode to win.
    public GameMode gameMode;

    // Achievements of one type and skin type form a chain of rising conditions.
    public SkinType conditionSkinType;

    // HIGH_VALUE: the tile value to reach.
    public long condition;

    public string GetDescription()
    {
        if (description == null)
        {
            return "";
        }
        return description.Replace("{condition}", condition.ToString());
    }
}
