using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The main-menu scene (build index 0), built the way its scene file would hold it:
// the managers, the main menu with its category tabs and panels, the sub menus, the intro
// panels and the overlays, every serialized field set and every button wired.
// The pieces are in MenuSceneMenus.cs (sub menus and settings) and MenuScenePanels.cs (intro, overlays).
public static partial class MenuScene
{
    public static void Build()
    {
        Camera camera = UI.Add<Camera>("Main Camera");
        camera.tag = "MainCamera";

        // Managers. GameEvents first: the others subscribe to it in their Awake/Start.
        UI.Add<GameEvents>("GameEvents");
        UI.Add<PersistenceManager>("PersistenceManager");
        UI.Add<SettingsData>("SettingsData");
        MusicManager();
        SoundManager soundManager = UI.SoundManager();
        AccountManager accountManager = UI.AccountManager();

        // MenuManager before the UI: its Awake marks the first tab before the tabs' own Awake.
        MenuManager menu = UI.Add<MenuManager>("MenuManager");
        menu.accountManager = accountManager;
        menu.soundManager = soundManager;
        Leaderboards(menu);

        Transform canvas = Panel("Canvas", null).transform;
        MainMenu(menu, canvas);
        menu.skinMenu = SkinMenu(canvas);
        leaderboardsMenu = LeaderboardsMenu(canvas);
        menu.creditsPanel = CreditsPanel(menu, canvas);
        // After the other menus: Escape presses the first active "Back Button", and this menu is active at load.
        menu.achievementsMenu = AchievementsMenu(canvas);
        IntroPanel(menu, canvas);
        menu.updatePanel = UpdatePanel(canvas);
        menu.japanesePanel = JapanesePanel(canvas);
        IntroMenu(menu, canvas);
        menu.fadeImage = FadeImage(canvas);
        TooltipSystem(canvas, camera);

        WireMenuButtons(menu);
    }

    static LeaderboardsMenu leaderboardsMenu;

    // ---- Managers ----

    static void MusicManager()
    {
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

    // The six boards that MenuManager.UpdateLeaderBoards sends the stored records to.
    static void Leaderboards(MenuManager menu)
    {
        Transform parent = UI.Obj("Leaderboards").transform;
        menu.highestTileLeaderboardCasual = UI.Leaderboard("HighestTile_Casual", parent);
        menu.highestTileLeaderboardNormal = UI.Leaderboard("HighestTile_Normal", parent);
        menu.highestRollLeaderboardCasual = UI.Leaderboard("HighestRoll_Casual", parent);
        menu.highestRollLeaderboardNormal = UI.Leaderboard("HighestRoll_Normal", parent);
        menu.mayhemTimedLeaderboardCasual = UI.Leaderboard("MayhemTimed_Casual", parent);
        menu.mayhemTimedLeaderboardNormal = UI.Leaderboard("MayhemTimed_Normal", parent);
    }

    // ---- Main menu: category tabs and their panels, user panel, bottom buttons ----

    static MenuButton achievementsButton, loadoutButton, challengesButton;

    static void MainMenu(MenuManager menu, Transform canvas)
    {
        GameObject mainMenu = Panel("Main Menu", canvas, true, true);
        menu.mainMenu = mainMenu;
        Transform t = mainMenu.transform;

        GameObject playPanel = Panel("Play Panel", t);
        GameObject collectionPanel = Panel("Collection Panel", t, false);
        GameObject settingsPanel = Panel("Settings Panel", t, false);
        menu.categoryPanelsOrder = new List<GameObject> { playPanel, collectionPanel, settingsPanel };

        Transform tabs = Panel("Tabs", t).transform;
        TextButton playTab = Tab("Play", tabs, playPanel);
        Tab("Collection", tabs, collectionPanel);
        Tab("Settings", tabs, settingsPanel);
        menu.activeCategoryPanel = playPanel;
        menu.activeTextButton = playTab;

        // Play: the four game modes; each starts the game scene in its mode.
        ModeButton("Standard Button", playPanel.transform, "Standard", GameMode.STANDARD, menu);
        ModeButton("Journey Button", playPanel.transform, "Journey", GameMode.JOURNEY, menu);
        ModeButton("Mayhem Button", playPanel.transform, "Mayhem", GameMode.MAYHEM, menu);
        ModeButton("Timed Button", playPanel.transform, "Timed", GameMode.MAYHEM_TIMED, menu);

        // Collection: Achievements, Loadout, Challenges (their onClickDelayed is wired once the menus exist).
        achievementsButton = MenuButton<MenuButton>("Achievements Button", collectionPanel.transform, "Achievements", true);
        loadoutButton = MenuButton<ProgressMenuButton>("Loadout Button", collectionPanel.transform, "Loadout", true);
        ProgressMenuButton loadout = (ProgressMenuButton)loadoutButton;
        loadout.menu = "Skins";
        loadout.progressText = loadoutButton.progressText;
        challengesButton = MenuButton<MenuButton>("Challenges Button", collectionPanel.transform, "Challenges", false);

        SettingsMenu(settingsPanel);

        UserPanel(menu, t);

        UI.Button("Credits Button", t, menu.OpenCreditsPanel);
        UI.Button("Community Button", t, menu.OpenDiscord);
        UI.Button("Quit Button", t, menu.Quit);
    }

    static void WireMenuButtons(MenuManager menu)
    {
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
        button.onClick.AddListener(tab.OnPointerClick);
        return tab;
    }

    static void ModeButton(string name, Transform parent, string title, GameMode gameMode, MenuManager menu)
    {
        MenuButton button = MenuButton<MenuButton>(name, parent, title, title == "Timed");
        button.isGameModeButton = true;
        button.gameMode = gameMode;
        button.stayFaded = true;
        AddDelayed(button, menu.PressStandardButton);

        // Shown (enabled) on the locked icon when the previous mode is unlocked but not won.
        TooltipTrigger tooltip = button.lockedIcon.AddComponent<TooltipTrigger>();
        tooltip.header = "Locked";
        tooltip.content = "Win the previous game mode to unlock.";
        tooltip.enabled = false;
    }

    // A MenuButton with the parts MenuButton animates; its Button's onClick calls OnButtonClick,
    // its EventTrigger the pointer enter/exit/down/up methods.
    static T MenuButton<T>(string name, Transform parent, string title, bool withProgressText) where T : MenuButton
    {
        Button button = UI.Button(name, parent);
        T menuButton = button.gameObject.AddComponent<T>();
        button.onClick.AddListener(menuButton.OnButtonClick);
        EventTrigger trigger = button.gameObject.AddComponent<EventTrigger>();
        Trigger(trigger, EventTriggerType.PointerEnter, menuButton.OnButtonEnter);
        Trigger(trigger, EventTriggerType.PointerExit, menuButton.OnButtonExit);
        Trigger(trigger, EventTriggerType.PointerDown, menuButton.OnButtonDown);
        Trigger(trigger, EventTriggerType.PointerUp, menuButton.OnButtonUp);

        menuButton.animationContainer = Panel("Animation Container", button.transform);
        Transform container = menuButton.animationContainer.transform;
        menuButton.shadow = UI.Image("Shadow", container).gameObject;
        menuButton.shadow.AddComponent<CanvasGroup>();
        menuButton.background = UI.Image("Background", container).gameObject;
        menuButton.backgroundIcons = UI.Image("Background Icons", container).gameObject;
        menuButton.transitionOverlay = UI.Image("Transition Overlay", container).gameObject;
        menuButton.transitionOverlayTween = Panel("Transition Overlay Tween", container);
        menuButton.content = Panel("Content", container);
        menuButton.title = UI.Text("Title", menuButton.content.transform, title);
        if (withProgressText)
        {
            menuButton.progressText = UI.Text("Progress", menuButton.content.transform);
        }
        menuButton.lockedIcon = UI.Image("Locked Icon", container).gameObject;
        menuButton.lockedIcon.SetActive(false);

        menuButton.pressedColor = new Color(0.8f, 0.8f, 0.8f, 1f);
        menuButton.lockedBackgroundColor = new Color(0.3f, 0.3f, 0.3f, 1f);
        menuButton.onClickDelayed = new List<UnityEvent>();
        return menuButton;
    }

    static void Trigger(EventTrigger trigger, EventTriggerType type, UnityAction action)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(data => action());
        trigger.triggers.Add(entry);
    }

    static void AddDelayed(MenuButton button, UnityAction action)
    {
        UnityEvent unityEvent = new UnityEvent();
        unityEvent.AddListener(action);
        button.onClickDelayed.Add(unityEvent);
    }

    static void UserPanel(MenuManager menu, Transform parent)
    {
        GameObject panel = Panel("User Panel", parent);
        UserPanel userPanel = panel.AddComponent<UserPanel>();
        userPanel.rankIcon = UI.Image("Rank Icon", panel.transform).gameObject;
        menu.rankText = UI.Text("Rank Text", panel.transform);

        GameObject barObject = Panel("Account Progress Bar", panel.transform);
        barObject.AddComponent<Image>();
        AccountProgressBar bar = barObject.AddComponent<AccountProgressBar>();
        bar.background = UI.Image("Background", barObject.transform);
        bar.fill = UI.Image("Fill", barObject.transform);
        bar.fill.rectTransform.offsetMax = new Vector2(-400, 0);  // the empty bar: fill inset by the bar's width
        bar.isHorizontal = true;
        bar.speed = 1f;
        bar.fullDuration = 0.5f;
        bar.levelText = UI.Text("Level Text", barObject.transform);
        bar.progressText = UI.Text("Progress Text", barObject.transform);
        bar.progressText.gameObject.AddComponent<CanvasGroup>();
        menu.accountProgressBar = bar;
    }

    // ---- Small helpers ----

    // A UI object (RectTransform), with a CanvasGroup when the scripts fade it.
    static GameObject Panel(string name, Transform parent, bool active = true, bool canvasGroup = false)
    {
        GameObject go = UI.Obj(name, parent, active);
        go.AddComponent<RectTransform>();
        if (canvasGroup) go.AddComponent<CanvasGroup>();
        return go;
    }
}
