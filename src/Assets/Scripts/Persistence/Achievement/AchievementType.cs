public enum AchievementType
{
    WIN_GAMEMODE, // win the achievement's gameMode
    WIN_CITY_SFX, // win with the "City" sound skin
    HIGH_VALUE    // get a tile worth at least the achievement's condition (CheckHighValueAchievement)
}
