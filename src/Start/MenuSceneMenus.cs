using UnityEngine;
using UnityEngine.UI;

// The main menu's sub menus: achievements, loadout (skins), leaderboards, and the settings panel.
public static partial class MenuScene
{
    // Inactive until opened: the Achievements button's Start reads its progress, which fills the entries.
    static AchievementsMenu AchievementsMenu(Transform canvas)
    {
        GameObject menuObject = Panel("Achievements Menu", canvas, false);
        AchievementsMenu menu = menuObject.AddComponent<AchievementsMenu>();
        Transform t = menuObject.transform;
        menu.progressText = UI.Text("Progress Text", t);
        menu.winsText = UI.Text("Wins Text", t);

        Transform list = Panel("Entries", t).transform;
        for (int i = 0; i < GameData.Achievements.Count; i++)
        {
            AchievementEntry entry = UI.Add<AchievementEntry>("Achievement Entry " + (i + 1), list);
            entry.gameObject.AddComponent<RectTransform>();
            entry.titleText = UI.Text("Title", entry.transform);
            entry.descriptionText = UI.Text("Description", entry.transform);
            entry.rewardText = UI.Text("Reward", entry.transform);
            entry.unlockedBackground = UI.Image("Unlocked Background", entry.transform).gameObject;
            entry.unlockedBackground.AddComponent<CanvasGroup>();
        }

        UI.Button("Back Button", t, menu.Close);
        return menu;
    }

    // The loadout: one SkinEntry per skin; inactive until opened.
    static SkinMenu SkinMenu(Transform canvas)
    {
        GameObject menuObject = Panel("Loadout Menu", canvas, false);
        SkinMenu menu = menuObject.AddComponent<SkinMenu>();
        Transform list = Panel("Skins", menuObject.transform).transform;
        foreach (Skin skin in GameData.AllSkins)
        {
            SkinEntry(skin, list);
        }
        UI.Button("Back Button", menuObject.transform, menu.Close);
        return menu;
    }

    // Named after the skin.
    static void SkinEntry(Skin skin, Transform parent)
    {
        Button button = UI.Button(skin.skinName, parent);
        SkinEntry entry = button.gameObject.AddComponent<SkinEntry>();
        button.onClick.AddListener(() => entry.Select(true));
        entry.skin = skin;
        Transform t = button.transform;

        entry.tooltipTrigger = button.gameObject.AddComponent<TooltipTrigger>();
        entry.tooltipTrigger.enabled = false;

        entry.background = UI.Image("Background", t).gameObject;
        entry.icon = UI.Image("Icon", t);
        entry.icon.sprite = skin.icon;
        entry.selectedImage = UI.Image("Selected Image", t).gameObject;
        entry.selectedImage.AddComponent<CanvasGroup>().alpha = 0;

        entry.cubeHolder = UI.Obj("Cube Holder", t);
        entry.cubeRenderer = UI.Add<MeshRenderer>("Cube", entry.cubeHolder.transform);
        entry.cubeRenderer.material = UI.Material("Cube");
        entry.iconPlane = UI.Add<MeshRenderer>("Icon Plane", entry.cubeHolder.transform);
        entry.iconPlane.material = UI.Material("Icon Plane");
        entry.vfxHolder = UI.Obj("VFX Holder", entry.cubeHolder.transform);

        entry.soundIconBackground = UI.Image("Sound Icon Background", t).gameObject;
        entry.soundIcon = UI.Image("Sound Icon", t).gameObject;
        entry.speakerIcon = UI.Image("Speaker Icon", t).gameObject;
    }

    // The leaderboards (opened by the Challenges button): inactive until opened.
    static LeaderboardsMenu LeaderboardsMenu(Transform canvas)
    {
        GameObject menuObject = Panel("Leaderboards Menu", canvas, false, true);
        LeaderboardsMenu menu = menuObject.AddComponent<LeaderboardsMenu>();
        Transform t = menuObject.transform;

        menu.highestRollLeaderboardNormal = Board("Highest Roll Board", t, "HighestRoll_Normal");
        menu.highestTileLeaderboardNormal = Board("Highest Tile Board", t, "HighestTile_Normal");
        menu.mayhemTimedTitle = UI.Text("Mayhem Timed Title", t, "Mayhem Timed");
        menu.mayhemTimedLeaderboardNormal = Board("Mayhem Timed Board", t, "MayhemTimed_Normal");
        menu.mayhemTimedLockedImage = UI.Image("Mayhem Timed Locked", t).gameObject;
        menu.mayhemTimedLockedImage.AddComponent<TooltipTrigger>();
        menu.mayhemTimedLockedImage.SetActive(false);

        Button challengeButton = UI.Button("Challenge Button", t, menu.OpenChallengePanel);
        TooltipTrigger challengeTooltip = challengeButton.gameObject.AddComponent<TooltipTrigger>();
        challengeTooltip.header = "Locked";
        challengeTooltip.content = "Win JOURNEY to unlock the challenge.";
        challengeTooltip.enabled = false;
        menu.openChallengeButton = challengeButton.gameObject;

        GameObject challengePanel = Panel("Challenge Panel", t, false, true);
        menu.challengePanel = challengePanel;
        UI.Text("Title", challengePanel.transform, "Challenge");
        menu.challengeLeaderboardNormal = Board("Challenge Board", challengePanel.transform, "Challenge_Normal");
        // Made before the menu's own Back Button: Escape (the first active "Back Button") closes the panel first.
        UI.Button("Back Button", challengePanel.transform, menu.CloseChallengePanel);

        UI.Button("Refresh Button", t, menu.RefreshLeaderboards);
        UI.Button("Back Button", t, menu.Close);
        return menu;
    }

    static LeastSquares.LeaderboardUI Board(string name, Transform parent, string leaderboardName)
    {
        LeastSquares.LeaderboardUI board = Panel(name, parent).AddComponent<LeastSquares.LeaderboardUI>();
        board.leaderboard = UI.Leaderboard(leaderboardName, board.transform);
        return board;
    }

    // The settings category panel: every control wired to its SettingsMenu setter; the difficulty holds Normal, SettingsData's default.
    static void SettingsMenu(GameObject panel)
    {
        SettingsMenu settings = panel.AddComponent<SettingsMenu>();
        UI.SettingsControls(settings, panel.transform);
        settings.difficultyDropdown = UI.Dropdown("Difficulty", panel.transform, (int)Difficulty.NORMAL, settings.SetDifficulty, "Casual", "Normal");
    }
}
