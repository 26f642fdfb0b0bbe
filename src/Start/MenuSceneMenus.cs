/*
 * Builds the main menu's achievements, loadout and leaderboards menus and its settings panel in
 * code. Each builder calls the UI helpers to create the objects, then fills the fields of the
 * menu's component. The three menu builders take the canvas, create their root inactive and return
 * the component. SkinMenu calls SkinEntry once per skin, and LeaderboardsMenu calls Board once per
 * bound leaderboard. LeaderboardsMenu picks boards by fixed index, so the array it gets must keep
 * the order UI.Leaderboards builds.
 */
using UnityEngine;
using UnityEngine.UI;

// The main menu's sub menus and the settings panel.
public static partial class MenuScene
{
    // Inactive until opened: the Achievements button's Start reads its progress, which fills the entries.
    static AchievementsMenu AchievementsMenu(Transform canvas)
    {
        GameObject menuObject = UI.Rect("Achievements Menu", canvas, false);
        AchievementsMenu menu = menuObject.AddComponent<AchievementsMenu>();
        Transform t = menuObject.transform;
        menu.progressText = UI.Text("Progress Text", t);
        menu.winsText = UI.Text("Wins Text", t);

        Transform list = UI.Rect("Entries", t).transform;
        // One entry per item of GameData.Achievements, numbered from 1: with three achievements
        // the entries are Achievement Entry 1, 2 and 3. The entries themselves are active and show
        // once the menu does.
        for (int i = 0; i < GameData.Achievements.Count; i++)
        {
            AchievementEntry entry = UI.Rect("Achievement Entry " + (i + 1), list).AddComponent<AchievementEntry>();
            entry.titleText = UI.Text("Title", entry.transform);
            entry.descriptionText = UI.Text("Description", entry.transform);
            entry.rewardText = UI.Text("Reward", entry.transform);
            entry.unlockedBackground = UI.Image("Unlocked Background", entry.transform).gameObject;
            entry.unlockedBackground.AddComponent<CanvasGroup>();
        }

        UI.Button("Back Button", t, menu.Close);
        return menu;
    }

    static SkinMenu SkinMenu(Transform canvas)
    {
        GameObject menuObject = UI.Rect("Loadout Menu", canvas, false);
        SkinMenu menu = menuObject.AddComponent<SkinMenu>();
        Transform list = UI.Rect("Skins", menuObject.transform).transform;
        foreach (Skin skin in GameData.AllSkins)
        {
            SkinEntry(skin, list);
        }
        UI.Button("Back Button", menuObject.transform, menu.Close);
        return menu;
    }

    static void SkinEntry(Skin skin, Transform parent)
    {
        // The button and its sprite are both named after the skin, so two skins with the same
        // skinName give two objects of the same name.
        Button button = UI.Button(skin.skinName, parent);
        SkinEntry entry = button.gameObject.AddComponent<SkinEntry>();
        // The lambda runs only on click, so it sees the skin assigned on the next line even though
        // it is wired first.
        button.onClick.AddListener(() => entry.Select(true));
        entry.skin = skin;
        Transform t = button.transform;

        entry.tooltipTrigger = button.gameObject.AddComponent<TooltipTrigger>();
        // Off at first, so hovering the entry shows no tooltip until something enables this
        // trigger.
        entry.tooltipTrigger.enabled = false;

        entry.background = UI.Image("Background", t).gameObject;
        entry.icon = UI.Image("Icon", t);
        entry.icon.sprite = skin.icon;
        entry.selectedImage = UI.Image("Selected Image", t).gameObject;
        // The selected highlight stays active but is drawn at alpha 0, so it is hidden until its
        // CanvasGroup alpha is raised.
        entry.selectedImage.AddComponent<CanvasGroup>().alpha = 0;

        // The cube, icon plane and VFX holder are plain GameObjects under the button, not
        // RectTransforms. UI.Material makes a new material on each call, so every entry's cube and
        // plane have materials of their own.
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

    static LeaderboardsMenu LeaderboardsMenu(Transform canvas, LeastSquares.SteamLeaderboard[] boards)
    {
        LeaderboardsMenu menu = UI.Group("Leaderboards Menu", canvas, false).gameObject.AddComponent<LeaderboardsMenu>();
        Transform t = menu.transform;

        // Indexes follow UI.Leaderboards: 1 is HighestTile_Normal, 3 HighestRoll_Normal, 5
        // MayhemTimed_Normal and 6 Challenge_Normal. The casual boards 0, 2 and 4 are not bound
        // here, and an array shorter than seven throws IndexOutOfRangeException.
        menu.highestRollLeaderboardNormal = Board("Highest Roll Board", t, boards[3]);
        menu.highestTileLeaderboardNormal = Board("Highest Tile Board", t, boards[1]);
        menu.mayhemTimedTitle = UI.Text("Mayhem Timed Title", t, "Mayhem Timed");
        menu.mayhemTimedLeaderboardNormal = Board("Mayhem Timed Board", t, boards[5]);
        menu.mayhemTimedLockedImage = UI.Image("Mayhem Timed Locked", t).gameObject;
        menu.mayhemTimedLockedImage.AddComponent<TooltipTrigger>();
        menu.mayhemTimedLockedImage.SetActive(false);

        Button challengeButton = UI.Button("Challenge Button", t, menu.OpenChallengePanel);
        TooltipTrigger challengeTooltip = challengeButton.gameObject.AddComponent<TooltipTrigger>();
        challengeTooltip.header = "Locked";
        challengeTooltip.content = "Win JOURNEY to unlock the challenge.";
        // The header and text are set now, but the trigger is off, so nothing shows until it is
        // enabled.
        challengeTooltip.enabled = false;
        menu.openChallengeButton = challengeButton.gameObject;

        GameObject challengePanel = UI.Group("Challenge Panel", t, false).gameObject;
        menu.challengePanel = challengePanel;
        UI.Text("Title", challengePanel.transform, "Challenge");
        menu.challengeLeaderboardNormal = Board("Challenge Board", challengePanel.transform, boards[6]);
        // Before the menu's own Back Button: Escape presses the first active one.
        UI.Button("Back Button", challengePanel.transform, menu.CloseChallengePanel);

        UI.Button("Refresh Button", t, menu.RefreshLeaderboards);
        UI.Button("Back Button", t, menu.Close);
        return menu;
    }

    static LeastSquares.LeaderboardUI Board(string name, Transform parent, LeastSquares.SteamLeaderboard leaderboard)
    {
        LeastSquares.LeaderboardUI board = UI.Rect(name, parent).AddComponent<LeastSquares.LeaderboardUI>();
        board.leaderboard = leaderboard;
        return board;
    }

    // The difficulty holds Normal, SettingsData's default.
    static void SettingsMenu(GameObject panel)
    {
        SettingsMenu settings = panel.AddComponent<SettingsMenu>();
        UI.SettingsControls(settings, panel.transform);
        // Added after SettingsControls, so difficulty is the panel's last control. The value is an
        // option index, so (int)Difficulty.NORMAL has to equal the position of "Normal" in Casual,
        // Normal.
        settings.difficultyDropdown = UI.Dropdown("Difficulty", panel.transform, (int)Difficulty.NORMAL, settings.SetDifficulty, "Casual", "Normal");
    }
}
