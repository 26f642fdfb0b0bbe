/*
 * One achievement's settings; GetDescription fills in the condition number, e.g. "Reach
 * {condition}" with condition 1000 gives "Reach 1000".
 */
using UnityEngine;

public class Achievement : MonoBehaviour
{
    public string achievementName;

    // "{condition}" is replaced by the condition.
    public string description;

    public int reward;

    public AchievementType type;

    public GameMode gameMode;

    public SkinType conditionSkinType;

    public long condition;

    public string GetDescription()
    {
        return description.Replace("{condition}", condition.ToString());
    }
}
