/*
 * Builds the main-menu scene in code: camera, persistent managers, a MenuManager holding six
 * leaderboards, then the canvas menus and the tooltip system. Some menu buttons need menus that
 * are built later, so MainMenu keeps those buttons in static fields and WireMenuButtons hooks them
 * up once the menus exist. Every menu-style button comes from the shared MenuButton builder, which
 * binds its Button and EventTrigger events to the component's own handlers. Actions meant to run
 * after a button's click animation are queued through AddDelayed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The main-menu scene (build index 0), built the way its scene file would hold it.
public static partial class MenuScene
{
    /// <summary>
    /// Must run top to bottom: WireMenuButtons at the end reads menus assigned earlier in this
    /// method.
    /// </summary>
    public static void Build()
    {
        Camera camera = UI.Add<Camera>("Main Camera");
        camera.tag = "MainCamera";

        // Awake order is creation order: GameEvents first, MenuManager before the tabs.
        UI.Add<GameEvents>("GameEvents");
        UI.Add<PersistenceManager>("PersistenceManager");
        UI.Add<SettingsData>("SettingsData");
        MusicManager();
        SoundManager soundManager = UI.SoundManager();
        AccountManager accountManager = UI.AccountManager();

        MenuManager menu = UI.Add<MenuManager>("MenuManager");
        menu.accountManager = accountManager;
        menu.soundManager = soundManager;
        // Read by position: pairs for highest tile, highest roll and mayhem timed, with casual
        // before normal in each pair; if UI.Leaderboards returns fewer than six, these reads throw
        // IndexOutOfRangeException.
        LeastSquares.SteamLeaderboard[] boards = UI.Leaderboards();
        menu.highestTileLeaderboardCasual = boards[0];
        menu.highestTileLeaderboardNormal = boards[1];
        menu.highestRollLeaderboardCasual = boards[2];
        menu.highestRollLeaderboardNormal = boards[3];
        menu.mayhemTimedLeaderboardCasual = boards[4];
        menu.mayhemTimedLeaderboardNormal = boards[5];

        Transform canvas = UI.Rect("Canvas").transform;
        MainMenu(menu, canvas);
        menu.skinMenu = SkinMenu(canvas);
        // Kept in a static field, not on menu; WireMenuButtons reads it for the Challenges button.
        leaderboardsMenu = LeaderboardsMenu(canvas, boards);
        menu.creditsPanel = CreditsPanel(menu, canvas);
        menu.achievementsMenu = AchievementsMenu(canvas);
        IntroPanel(menu, canvas);
        menu.updatePanel = UpdatePanel(canvas);
        menu.japanesePanel = JapanesePanel(canvas);
        IntroMenu(menu, canvas);
        menu.fadeImage = FadeImage(canvas);
        // Uses an empty prefix and 40, where the game scene uses Tooltip and 60.
        UI.TooltipSystem(canvas, camera, "", 40);

        // Last, because it reads menu.achievementsMenu, menu.skinMenu and leaderboardsMenu, which
        // would be null any earlier.
        WireMenuButtons(menu);
    }

    static LeaderboardsMenu leaderboardsMenu;

    static void MusicManager()
    {
        // Copies the mixer, the music entry prefab and each music event from GameData onto the
        // manager.
        MusicManager music = UI.Add<MusicManager>("MusicManager");
        music.audioMixer = GameData.Mixer;
        music.musicEntryPrefab = GameData.MusicEntryPrefab;
        music.startMusicEvent = GameData.StartMusic;
        music.mainMenuMusicEvent = GameData.MainMenuMusic;
        music.chooseRelicMusicEvent = GameData.ChooseRelicMusic;
        music.choosePathMusicEvent = GameData.ChoosePathMusic;
        music.loseGameMusicEvent = GameData.LoseGameMusic;
        music.winGameMusicEvent = GameData.WinGameMusic;
        music.winGameChooseRelicMusicEvent = GameData.WinGameChooseRelicMusic;
        music.choosePortalMusicEvent = GameData.ChoosePortalMusic;
    }

    /// <summary>
    /// Set in MainMenu and read by WireMenuButtons.
    /// </summary>
    static MenuButton achievementsButton, loadoutButton, challengesButton;

    static void MainMenu(MenuManager menu, Transform canvas)
    {
        GameObject mainMenu = UI.Group("Main Menu", canvas).gameObject;
        menu.mainMenu = mainMenu;
        Transform t = mainMenu.transform;

        GameObject playPanel = UI.Rect("Play Panel", t);
        GameObject collectionPanel = UI.Rect("Collection Panel", t, false);
        GameObject settingsPanel = UI.Rect("Settings Panel", t, false);
        // Order matches the order in which the tabs are made below.
        menu.categoryPanelsOrder = new List<GameObject> { playPanel, collectionPanel, settingsPanel };

        Transform tabs = UI.Rect("Tabs", t).transform;
        TextButton playTab = Tab("Play", tabs, playPanel);
        Tab("Collection", tabs, collectionPanel);
        Tab("Settings", tabs, settingsPanel);
        // The Play tab and panel start as the active ones.
        menu.activeCategoryPanel = playPanel;
        menu.activeTextButton = playTab;

        ModeButton("Standard Button", playPanel.transform, "Standard", GameMode.STANDARD, menu);
        ModeButton("Journey Button", playPanel.transform, "Journey", GameMode.JOURNEY, menu);
        ModeButton("Mayhem Button", playPanel.transform, "Mayhem", GameMode.MAYHEM, menu);
        // Only the Timed button gets a progress text, since ModeButton asks for one only when the
        // title is Timed.
        ModeButton("Timed Button", playPanel.transform, "Timed", GameMode.MAYHEM_TIMED, menu);

        // Their onClickDelayed is wired once the menus exist (WireMenuButtons).
        achievementsButton = MenuButton<MenuButton>("Achievements Button", collectionPanel.transform, "Achievements", true);
        loadoutButton = MenuButton<ProgressMenuButton>("Loadout Button", collectionPanel.transform, "Loadout", true);
        // The cast holds because MenuButton was asked for a ProgressMenuButton; loadout and
        // loadoutButton point at the same component.
        ProgressMenuButton loadout = (ProgressMenuButton)loadoutButton;
        loadout.menu = "Skins";
        // Reads progressText through the MenuButton-typed variable and writes it through the
        // ProgressMenuButton-typed one.
        loadout.progressText = loadoutButton.progressText;
        challengesButton = MenuButton<MenuButton>("Challenges Button", collectionPanel.transform, "Challenges", false);

        SettingsMenu(settingsPanel);

        UserPanel(menu, t);

        // These three pass MenuManager methods as method groups bound to menu.
        UI.Button("Credits Button", t, menu.OpenCreditsPanel);
        UI.Button("Community Button", t, menu.OpenDiscord);
        UI.Button("Quit Button", t, menu.Quit);
    }

    static void WireMenuButtons(MenuManager menu)
    {
        // Each action is bound through the menu object at this point, so the menus must already
        // exist.
        AddDelayed(achievementsButton, menu.achievementsMenu.Open);
        AddDelayed(loadoutButton, menu.skinMenu.Open);
        AddDelayed(challengesButton, leaderboardsMenu.Open);
    }

    // A category tab: clicking it slides its panel in (MenuManager.OnPressTextButton).
    static TextButton Tab(string title, Transform parent, GameObject panel)
    {
        Button button = UI.Button(title + " Tab", parent);
        button.gameObject.AddComponent<CanvasGroup>();
        TextButton tab = button.gameObject.AddComponent<TextButton>();
        UI.Text("Text", button.transform, title);
        tab.bottomLine = UI.Image("Bottom Line", button.transform).gameObject;
        tab.isCategoryButton = true;
        tab.categoryPanel = panel;
        // The tab's own handler is used as the click listener; the added CanvasGroup is on the
        // button object.
        button.onClick.AddListener(tab.OnPointerClick);
        return tab;
    }

    static void ModeButton(string name, Transform parent, string title, GameMode gameMode, MenuManager menu)
    {
        // All four mode buttons queue the same PressStandardButton; they differ only in the
        // gameMode they carry.
        MenuButton button = MenuButton<MenuButton>(name, parent, title, title == "Timed");
        button.isGameModeButton = true;
        button.gameMode = gameMode;
        // The button keeps its faded look.
        button.stayFaded = true;
        AddDelayed(button, menu.PressStandardButton);

        // Enabled when the previous mode is unlocked but not won.
        TooltipTrigger tooltip = button.lockedIcon.AddComponent<TooltipTrigger>();
        tooltip.header = "Locked";
        tooltip.content = "Win the previous game mode to unlock.";
        // Starts disabled.
        tooltip.enabled = false;
    }

    // A MenuButton with the parts it animates; its Button and EventTrigger call its handlers.
    static T MenuButton<T>(string name, Transform parent, string title, bool withProgressText) where T : MenuButton
    {
        Button button = UI.Button(name, parent);
        T menuButton = button.gameObject.AddComponent<T>();
        // Handlers are method groups bound to the new component; building it as T means a
        // ProgressMenuButton is added as its real type.
        button.onClick.AddListener(menuButton.OnButtonClick);
        UI.Trigger(button.gameObject, (EventTriggerType.PointerEnter, menuButton.OnButtonEnter), (EventTriggerType.PointerExit, menuButton.OnButtonExit),
            (EventTriggerType.PointerDown, menuButton.OnButtonDown), (EventTriggerType.PointerUp, menuButton.OnButtonUp));

        menuButton.animationContainer = UI.Rect("Animation Container", button.transform);
        Transform container = menuButton.animationContainer.transform;
        // Children are added in drawing order, so later siblings such as the content and the
        // locked icon draw over the shadow and background.
        menuButton.shadow = UI.Image("Shadow", container).gameObject;
        menuButton.shadow.AddComponent<CanvasGroup>();
        menuButton.background = UI.Image("Background", container).gameObject;
        menuButton.backgroundIcons = UI.Image("Background Icons", container).gameObject;
        menuButton.transitionOverlay = UI.Image("Transition Overlay", container).gameObject;
        menuButton.transitionOverlayTween = UI.Rect("Transition Overlay Tween", container);
        menuButton.content = UI.Rect("Content", container);
        menuButton.title = UI.Text("Title", menuButton.content.transform, title);
        if (withProgressText)
        {
            // When withProgressText is false, progressText is left unset.
            menuButton.progressText = UI.Text("Progress", menuButton.content.transform);
        }
        menuButton.lockedIcon = UI.Image("Locked Icon", container).gameObject;
        // The locked icon starts inactive.
        menuButton.lockedIcon.SetActive(false);

        menuButton.pressedColor = new Color(0.8f, 0.8f, 0.8f, 1f);
        menuButton.lockedBackgroundColor = new Color(0.3f, 0.3f, 0.3f, 1f);
        return menuButton;
    }

    static void AddDelayed(MenuButton button, UnityAction action)
    {
        // Each call wraps one action in a new UnityEvent and appends it, so two calls on a button
        // give two queued events.
        UnityEvent unityEvent = new UnityEvent();
        unityEvent.AddListener(action);
        button.onClickDelayed.Add(unityEvent);
    }

    static void UserPanel(MenuManager menu, Transform parent)
    {
        GameObject panel = UI.Rect("User Panel", parent);
        UserPanel userPanel = panel.AddComponent<UserPanel>();
        // The rank icon goes on the UserPanel, while the rank text and progress bar go on the
        // MenuManager.
        userPanel.rankIcon = UI.Image("Rank Icon", panel.transform).gameObject;
        menu.rankText = UI.Text("Rank Text", panel.transform);

        AccountProgressBar bar = UI.ProgressBar<AccountProgressBar>("Account Progress Bar", panel.transform, 1f, 0.5f, "Progress Text", "Level Text");
        bar.gameObject.AddComponent<Image>();
        // The bar gets an Image of its own, and its progress text gets a CanvasGroup.
        bar.progressText.gameObject.AddComponent<CanvasGroup>();
        menu.accountProgressBar = bar;
    }
}
