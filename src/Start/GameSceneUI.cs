/*
 * Builds the game scene's canvas at runtime, making each object through the UI helper and handing
 * it to the UIManager or to the managers reached through gm. BuildCanvas fixes the order: HUD
 * texts, energy bar, dice, tiles bar, shop, then overlays placed straight under the canvas, end
 * menus, tutorial, settings, tooltips and the two fades. The static ui field is set at the top of
 * BuildCanvas and written by the helper builders. BuildDice leaves its roller and containers in
 * the static diceUIParts tuple, which BuildDiceSelectionPanel reads, so the dice must be built
 * first. Many button callbacks look up GameManager.instance when they fire instead of holding the
 * objects built here.
 */
using System.Collections.Generic;
using Nova;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The game scene's canvas: HUD, shop, dice, menus, tutorial, notices and fades.
public static partial class GameScene
{
    /// <summary>
    /// Set near the top of BuildCanvas; BuildDice, BuildDiceSelectionPanel and BuildTilesBar write
    /// into it, so calling them before BuildCanvas has set it would hit a null ui.
    /// </summary>
    static UIManager ui;

    static void BuildCanvas()
    {
        canvas = UI.Rect("Canvas");
        canvas.AddComponent<Canvas>();
        Transform c = canvas.transform;

        // The UIManager is made first and given to gm at once, so every later step can hang its
        // parts on it.
        ui = UI.Add<UIManager>("UIManager", c);
        gm.uiManager = ui;
        ui.curseTextColor = new Color(0.75f, 0.2f, 0.9f);
        ui.blessingTextColor = new Color(1f, 0.85f, 0.3f);

        // Children of m belong to the Main UI group and follow its CanvasGroup settings; overlays
        // later parented to c are outside the group and unaffected by them.
        CanvasGroup mainUI = UI.Group("Main UI", c);
        ui.mainUI = mainUI.gameObject;
        Transform m = mainUI.transform;

        ui.pointsTextContainer = UI.Rect("Points", m);
        ui.pointsText = UI.Text("Points Text", ui.pointsTextContainer.transform, "0");

        ui.energyObject = UI.Rect("Energy", m);
        Image energyIcon = UI.Image("Energy Icon", ui.energyObject.transform);
        energyIcon.color = new Color(0.4f, 0.9f, 1f);
        ui.energyIcon = energyIcon.gameObject;
        ui.energyText = UI.Text("Energy Text", ui.energyObject.transform, "0");

        ui.rollsLeftText = UI.Text("Rolls Left Text", m, "0");
        ui.distanceText = UI.Text("Distance Text", m, "0");
        ui.refreshCostText = UI.Text("Refresh Cost Text", m);
        ui.freeRefreshesText = UI.GroupText("Free Refreshes Text", m);
        ui.rollText = UI.GroupText("Roll Text", m);
        // The roll text is hidden with alpha 0 rather than deactivated, so its object stays active
        // while invisible; the tier notification below is treated the same way.
        ui.rollText.GetComponent<CanvasGroup>().alpha = 0f;
        // Starts with the text 15:00 and deactivated.
        ui.timerText = UI.Text("Timer Text", m, "15:00");
        ui.timerText.gameObject.SetActive(false);
        ui.tierNotificationText = UI.GroupText("Tier Notification Text", m);
        ui.tierNotificationText.GetComponent<CanvasGroup>().alpha = 0f;

        // The lambda resolves GameManager.instance at click time, not at build time.
        UI.Button("Pause Button", m, () => GameManager.instance.OpenIngameMenu());

        BuildEnergyBar(m);
        // Must come before BuildDiceSelectionPanel, which reads the diceUIParts tuple this call
        // fills.
        BuildDice(m);
        // The tiles bar before the shop: the shop's costs read the tile chances that TileEntry.Start sets.
        BuildTilesBar(m);
        BuildShop(m);

        // Only the empty bar rect is made here and handed to the relic manager.
        gm.relicManager.relicPanel = UI.Rect("Relic Bar", m);

        // Parented to the canvas rather than Main UI, so the Main UI group's alpha and
        // interactable settings do not reach these particles.
        ui.winGameParticles = UI.Add<ParticleController>("Win Game Particles", c);
        ui.openPortalParticles = UI.Add<ParticleController>("Open Portal Particles", c);

        BuildChallengeBanner(c);
        BuildDiceSelectionPanel(c);

        // Built with alpha 0 by BuildRefreshNotification.
        ui.refreshNotification = BuildRefreshNotification(c);

        BigTextAnimation bigText = UI.Add<BigTextAnimation>("Big Text Animation", c);
        bigText.background = UI.Rect("Big Text", bigText.transform, false);
        // Two texts, +ENERGY and !, under one background; the three timing values below are stored
        // on the animation as given.
        bigText.bigTexts = new List<GameObject>
        {
            UI.Text("Big Text 1", bigText.background.transform, "+ENERGY").gameObject,
            UI.Text("Big Text 2", bigText.background.transform, "!").gameObject,
        };
        bigText.appearTime = 0.3f;
        bigText.stayTime = 0.8f;
        bigText.appearDelay = 0.1f;

        // Both end menus come from the same generic builder; only the WinMenu one gets a challenge
        // text.
        ui.loseMenu = BuildFinalMenu<LoseMenu>("Lose Menu", "Lose", c, "Game over.");
        ui.winMenu = BuildFinalMenu<WinMenu>("Win Menu", "Win", c, "You made it to the end!");

        gm.tutorialManager = BuildTutorial(c);
        gm.ingameSettingsMenu = BuildSettingsMenu(c);

        // A single unlock entry is shared: the skin and achievement managers both point at this
        // one object.
        gm.skinManager.unlockEntry = BuildUnlockEntry(c);
        gm.achievementManager.unlockEntry = gm.skinManager.unlockEntry;

        // Uses the same 60 that Tip sets as each trigger's wrap limit.
        UI.TooltipSystem(c, canvasCamera, "Tooltip ", 60);

        // The two fades are made last, so as the last siblings under the canvas they draw over
        // everything built before them; the black fade starts at alpha 0 while the start fade is
        // fully opaque black.
        GameObject blackFade = UI.Rect("Black Fade", c, false);
        blackFade.AddComponent<Image>().color = Color.black;
        blackFade.AddComponent<CanvasGroup>().alpha = 0f;
        ui.blackFadeImage = blackFade;

        Image startFade = UI.Image("Start Fade", c);
        startFade.color = Color.black;
        ui.startFadeImage = startFade.gameObject;
    }

    /// <summary>
    /// Creates the energy bar, its notification text and the buy-rolls button, and hands all three
    /// to the roll manager.
    /// </summary>
    static void BuildEnergyBar(Transform parent)
    {
        RollManager rollManager = gm.rollManager;
        RollProgressBar bar = UI.ProgressBar<RollProgressBar>("Energy Bar", parent, 0.3f, 0.3f, "Energy Bar Text");
        Tip(bar.gameObject);
        rollManager.progressBar = bar;

        rollManager.notificationText = UI.Text("Energy Bar Notification Text", parent);
        // Scaled to zero so the notification text takes no space on screen until something scales
        // it up.
        rollManager.notificationText.transform.localScale = Vector3.zero;

        GameObject buyRolls = UI.Image("Buy Roll Button", parent).gameObject;
        Tip(buyRolls);
        // Pointer down and up are hooked separately instead of a click, so pressing starts a hold
        // on the buy-rolls action and releasing ends it; both pass false.
        UI.Trigger(buyRolls, (EventTriggerType.PointerDown, () => GameManager.instance.rollManager.HoldBuyRollsButton(false)),
            (EventTriggerType.PointerUp, () => GameManager.instance.rollManager.LetGoBuyRollsButton(false)));
        rollManager.buyRollsButton = buyRolls;
    }

    /// <summary>
    /// Builds one clickable 3D die inside nested UI containers, with six faces; the roller,
    /// container and container parent are kept for the selection panel.
    /// </summary>
    static void BuildDice(Transform parent)
    {
        GameObject diceUI = UI.Rect("Dice UI", parent);
        ui.diceUI = diceUI;
        GameObject diceContainerParent = UI.Rect("Dice Container Parent", diceUI.transform);
        GameObject diceContainer = UI.Rect("Dice Container", diceContainerParent.transform);
        GameObject pivot = UI.Obj("Dice Pivot", diceContainer.transform);
        // The pivot turns the die by Euler (90, -90, 0) relative to its container.
        pivot.transform.localRotation = Quaternion.Euler(90f, -90f, 0f);

        GameObject diceObject = UI.Obj("Dice", pivot.transform);
        Dice dice = diceObject.AddComponent<Dice>();
        DiceRoller roller = diceObject.AddComponent<DiceRoller>();
        diceObject.AddComponent<RotateObject>();
        diceObject.AddComponent<MeshRenderer>().material = UI.Material("Dice");
        diceObject.AddComponent<BoxCollider>();
        Button rollButton = diceObject.AddComponent<Button>();
        // Clicking the die body itself rolls through GameManager.instance.RollAll.
        rollButton.onClick.AddListener(() => GameManager.instance.RollAll());

        // The dice manager gets a list with exactly this one die.
        gm.diceManager.dices = new List<Dice> { dice };
        // Appends Dice Face 1 to Dice Face 10; the lookups at i - 1 and at 9 below assume the list
        // was empty before, as any earlier entries would shift those indexes.
        for (int i = 1; i <= 10; i++) gm.diceManager.diceFaceMaterials.Add(UI.Material("Dice Face " + i));

        for (int i = 1; i <= 6; i++)
        {
            GameObject faceObject = UI.Obj("Dice Face " + i, diceObject.transform);
            DiceFace face = faceObject.AddComponent<DiceFace>();
            face.index = i;
            face.image = UI.Obj("Face Pips", faceObject.transform);
            // Face i uses material i - 1, so face 1 shows Dice Face 1 and face 6 shows Dice Face
            // 6.
            face.image.AddComponent<MeshRenderer>().material = gm.diceManager.diceFaceMaterials[i - 1];
            face.image10 = UI.Obj("Face Ten", faceObject.transform, false);
            // Every face also carries a ten image with the tenth material, Dice Face 10.
            face.image10.AddComponent<MeshRenderer>().material = gm.diceManager.diceFaceMaterials[9];
            face.text = UI.Add<TextMeshPro>("Face Value", faceObject.transform);
            // The value text starts deactivated.
            face.text.gameObject.SetActive(false);
            face.selectionImage = UI.Obj("Face Selection", faceObject.transform, false);
            face.selectionImage.AddComponent<MeshRenderer>().material = UI.Material("Face Selection");
            Button faceButton = faceObject.AddComponent<Button>();
            // face is declared inside the loop body, so each listener captures its own face; a
            // lambda capturing the loop variable i would instead see its final value, 7.
            faceButton.onClick.AddListener(() => GameManager.instance.uiManager.diceSelectionPanel.OnClickDiceFace(face));
            roller.diceFaces.Add(face);
        }

        // Read back by BuildDiceSelectionPanel.
        diceUIParts = (roller, diceContainer, diceContainerParent);
    }

    /// <summary>
    /// Passes the dice roller and its two containers from BuildDice to BuildDiceSelectionPanel;
    /// default until BuildDice runs.
    /// </summary>
    static (DiceRoller roller, GameObject container, GameObject containerParent) diceUIParts;

    static void BuildDiceSelectionPanel(Transform parent)
    {
        // The panel starts at alpha 0 and is given the die and containers that BuildDice stored.
        CanvasGroup panelGroup = UI.Group("Dice Selection Panel", parent);
        panelGroup.alpha = 0f;
        DiceSelectionPanel panel = panelGroup.gameObject.AddComponent<DiceSelectionPanel>();
        panel.diceRoller = diceUIParts.roller;
        panel.diceContainer = diceUIParts.container;
        panel.parentDiceContainer = diceUIParts.containerParent;

        Button confirm = UI.Button("Confirm Face Button", panel.transform, () => GameManager.instance.uiManager.diceSelectionPanel.PressFinishSelectionButton());
        // The confirm button starts dimmed to alpha 0.3 and not interactable.
        CanvasGroup confirmGroup = confirm.gameObject.AddComponent<CanvasGroup>();
        confirmGroup.alpha = 0.3f;
        confirmGroup.interactable = false;
        panel.selectionButton = confirm.gameObject;
        panel.selectionButtonText = UI.Text("Confirm Face Text", confirm.transform);
        ui.diceSelectionPanel = panel;
    }

    /// <summary>
    /// Creates the shop, its background, refresh and upgrade buttons and all its entries, and hands
    /// the shop to gm.
    /// </summary>
    static void BuildShop(Transform parent)
    {
        GameObject shopObject = UI.Rect("Shop", parent);
        Shop shop = shopObject.AddComponent<Shop>();
        gm.shop = shop;
        shop.costIntervals = GameData.CostIntervals;
        shop.shopUpgradeBlinkColor = new Color(1f, 0.85f, 0.3f);

        GameObject background = UI.Rect("Shop Background", shopObject.transform);
        background.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
        // The background starts at 600 by 200; the shop also keeps a target of 800 by 200 and a
        // position of (100, 0), a shift of half the 200 added width.
        background.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 200f);
        shop.backgroundContainer = background;
        // Container and panel are the same object.
        shop.backgroundPanel = background;
        shop.newSizeDelta = new Vector2(800f, 200f);
        shop.newAnchoredPosition = new Vector2(100f, 0f);

        Button refresh = UI.Button("Refresh Button", shopObject.transform);
        Tip(refresh.gameObject);
        // Like the buy-rolls button, refresh uses separate pointer down and up triggers for hold
        // and release, so the Button is made with no click action.
        UI.Trigger(refresh.gameObject, (EventTriggerType.PointerDown, () => GameManager.instance.shop.HoldBuyRefreshButton(false)),
            (EventTriggerType.PointerUp, () => GameManager.instance.shop.LetGoBuyRefreshButton(false)));
        shop.refreshButton = refresh;
        shop.refreshIcon = UI.Image("Refresh Icon", refresh.transform).gameObject;

        Button upgradeShop = UI.Button("Upgrade Shop Button", shopObject.transform, () => GameManager.instance.shop.BuyUpgradeShop());
        Tip(upgradeShop.gameObject);
        UI.Image("Upgrade Shop Icon", upgradeShop.transform);
        shop.upgradeShopButton = upgradeShop;
        shop.upgradeShopParticleController = UI.Add<ParticleController>("Upgrade Shop Particles", shopObject.transform);

        // Five regular entries: i = 1, 2, 3 are unlocked, 4 and 5 start locked.
        for (int i = 1; i <= 5; i++)
            shop.allShopEntries.Add(BuildShopEntry<ShopEntry>("Shop Entry " + i, shopObject.transform, i <= 3));
        // The temporary entry joins allShopEntries locked, while the curse entry is kept apart in
        // curseShopEntry and is not in that list.
        shop.allShopEntries.Add(BuildShopEntry<TemporaryShopEntry>("Temporary Shop Entry", shopObject.transform, false));
        shop.curseShopEntry = BuildShopEntry<CurseShopEntry>("Curse Shop Entry", shopObject.transform, false);
    }

    /// <summary>
    /// Builds one shop entry of type T with its glow, text group and icons; the unlocked flag goes
    /// both to UI.Rect and to the entry.
    /// </summary>
    static T BuildShopEntry<T>(string name, Transform parent, bool unlocked) where T : ShopEntry
    {
        GameObject entryObject = UI.Rect(name, parent, unlocked);
        entryObject.AddComponent<Image>();
        T entry = entryObject.AddComponent<T>();
        entry.unlocked = unlocked;
        Tip(entryObject);
        // An exact type test: TemporaryShopEntry and CurseShopEntry derive from ShopEntry but get
        // no Button, so only regular entries buy on click.
        if (typeof(T) == typeof(ShopEntry))
        {
            Button button = entryObject.AddComponent<Button>();
            // The listener captures this entry, so each button buys its own offer.
            button.onClick.AddListener(() => GameManager.instance.shop.BuyUpgrade(entry));
        }

        entry.uiBlock2D = UI.Add<UIBlock2D>(name + " Glow", entryObject.transform);
        entry.uiBlock2D.Gradient.Color = new Color(0.3f, 0.3f, 0.35f);
        entry.hoverColor = new Color(0.5f, 0.5f, 0.6f);

        CanvasGroup texts = UI.Group(name + " Texts", entryObject.transform);
        // The text group starts at alpha 0.6.
        texts.alpha = 0.6f;
        entry.textsContainer = texts.gameObject;
        entry.costBackground = UI.Image("Cost Background", texts.transform).gameObject;
        entry.costText = UI.Text("Cost Text", entry.costBackground.transform);
        entry.valueText = UI.Text("Value Text", texts.transform);
        entry.probabilityText = UI.Text("Probability Text", texts.transform);
        entry.rarityText = UI.Text("Rarity Text", texts.transform);
        entry.iconImage = UI.Image("Icon", entryObject.transform);
        entry.bottomBorder = UI.Image("Bottom Border", entryObject.transform).gameObject;
        // Each entry gets all three tile icons.
        entry.darkIcon = UI.Sprite("Dark Tile Icon");
        entry.lightIcon = UI.Sprite("Light Tile Icon");
        entry.allIcon = UI.Sprite("All Tiles Icon");

        // ShopEntry copies this flash onto the canvas when the mirror relic doubles a buy.
        entry.buyPlayer = UI.Group("Buy Feedback", entryObject.transform).gameObject.AddComponent<MoreMountains.Feedbacks.MMF_Player>();
        return entry;
    }

    /// <summary>
    /// Creates one TileEntry per tile type in the array's order, which is the order of
    /// allTileEntries.
    /// </summary>
    static void BuildTilesBar(Transform parent)
    {
        GameObject barObject = UI.Rect("Tiles Bar", parent);
        TilesBar tilesBar = barObject.AddComponent<TilesBar>();
        ui.tilesBar = tilesBar;
        TileType[] types = { TileType.LIGHT, TileType.DARK, TileType.ROLL, TileType.ENERGY, TileType.REFRESH,
            TileType.MULTIPLY, TileType.CURSE, TileType.BLESSING };
        foreach (TileType type in types)
        {
            // Only LIGHT and DARK start unlocked; that flag is used for both UI.Rect and
            // isUnlocked.
            bool normal = type == TileType.LIGHT || type == TileType.DARK;
            // Keeps the first letter and lower-cases the rest, so MULTIPLY becomes Multiply,
            // giving Multiply Tile Entry and the sprite Multiply Tile Icon.
            string label = type.ToString().Substring(0, 1) + type.ToString().Substring(1).ToLower();
            GameObject entryObject = UI.Rect(label + " Tile Entry", barObject.transform, normal);
            entryObject.AddComponent<Image>().sprite = UI.Sprite(label + " Tile Icon");
            TileEntry entry = entryObject.AddComponent<TileEntry>();
            entry.tileType = type;
            entry.isUnlocked = normal;
            Tip(entryObject);
            tilesBar.allTileEntries.Add(entry);
        }
    }

    /// <summary>
    /// The banner is built with a false flag, and its particles go under the parent, not inside the
    /// banner.
    /// </summary>
    static void BuildChallengeBanner(Transform parent)
    {
        ChallengeManager challenge = gm.challengeManager;
        CanvasGroup banner = UI.Group("Challenge Banner", parent, false);
        challenge.enteredChallengeObject = banner.gameObject;
        challenge.enteredChallengeText = UI.Text("Challenge Text", banner.transform);
        challenge.enteredChallengeParticleController = UI.Add<ParticleController>("Challenge Particles", parent);
    }

    static RefreshNotification BuildRefreshNotification(Transform parent)
    {
        // Starts at alpha 0 with fixed text; the component is added last and returned.
        CanvasGroup group = UI.Group("Refresh Notification", parent);
        group.alpha = 0f;
        UI.Text("Refresh Notification Text", group.transform, "Out of rolls? Refresh the shop to earn energy!");
        return group.gameObject.AddComponent<RefreshNotification>();
    }

    /// <summary>
    /// Builds a win or lose menu of type T; prefix names every child so the two menus' objects stay
    /// apart.
    /// </summary>
    static T BuildFinalMenu<T>(string name, string prefix, Transform parent, string title) where T : FinalMenu
    {
        T menu = UI.Group(name, parent, false).gameObject.AddComponent<T>();
        Transform t = menu.transform;

        menu.blurBackground = UI.Add<UIBlock2D>(prefix + " Blur", t, false);
        // The blur starts as fully transparent black.
        menu.blurBackground.Color = new Color(0f, 0f, 0f, 0f);
        menu.title = UI.GroupText(prefix + " Title", t, title);
        menu.subTitle = UI.GroupText(prefix + " Subtitle", t);
        // Exact type test, so the LoseMenu built by this method never gets a challenge text.
        if (typeof(T) == typeof(WinMenu)) menu.challengeText = UI.GroupText(prefix + " Challenge Text", t);

        menu.rankText = UI.Text(prefix + " Rank Text", t);
        menu.rankImage = UI.Image(prefix + " Rank Icon", t);
        menu.levelText = UI.Text(prefix + " Level Text", t);

        // The XP bar gets its own CanvasGroup on top of what UI.ProgressBar builds.
        EndingProgressBar xpBar = UI.ProgressBar<EndingProgressBar>(prefix + " XP Bar", t, 1f, 0.3f, prefix + " XP Text");
        xpBar.gameObject.AddComponent<CanvasGroup>();
        menu.endingProgressBar = xpBar;

        menu.tabText = UI.GroupText(prefix + " Tab Text", t, "Press X to start a new run, Escape for the main menu");
        menu.levelUpParticles = UI.Add<ParticleController>(prefix + " Level Up Particles", t);
        menu.rankUpParticles = UI.Add<ParticleController>(prefix + " Rank Up Particles", t);

        // The rank-up overlay starts at alpha 0.
        CanvasGroup overlay = UI.Group(prefix + " Rank Up Overlay", t);
        overlay.alpha = 0f;
        menu.rankUpEmblemOverlay = overlay.gameObject;
        menu.rankUpEmblemIcon = UI.Image(prefix + " Rank Up Emblem", overlay.transform).gameObject;

        // Buttons start hidden, not interactable and not blocking raycasts, so none of the three
        // can be clicked until those group settings change.
        CanvasGroup buttons = UI.Group(prefix + " Buttons", t);
        buttons.alpha = 0f;
        buttons.interactable = false;
        buttons.blocksRaycasts = false;
        menu.buttonsContainer = buttons.gameObject;
        // These lambdas call the menu built here directly rather than going through
        // GameManager.instance.
        UI.Button("Restart Button", buttons.transform, () => menu.StartNewRun());
        UI.Button("Main Menu Button", buttons.transform, () => menu.OpenMainMenu(false));
        UI.Button("Loadout Button", buttons.transform, () => menu.OpenMainMenu(true));
        return menu;
    }

    /// <summary>
    /// Builds the tutorial: a hidden, non-blocking group holding a raycast blocker and four text
    /// panels.
    /// </summary>
    static TutorialManager BuildTutorial(Transform parent)
    {
        CanvasGroup group = UI.Group("Tutorial", parent);
        group.alpha = 0f;
        group.interactable = false;
        group.blocksRaycasts = false;
        TutorialManager tutorial = group.gameObject.AddComponent<TutorialManager>();

        GameObject blocker = UI.Rect("Tutorial Raycast Blocker", tutorial.transform, false);
        // The blocker is black at 0.3 alpha.
        blocker.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.3f);
        tutorial.raycastBlocker = blocker;

        // Panels 2 and 4 are made with canContinue true; panels 1 and 3 false.
        tutorial.tutorialPanels = new List<TutorialPanel>
        {
            TutorialPanelObject("Tutorial Panel 1", tutorial.transform,
                "Press Space or click the dice to roll. Each tile you cover gives its points.", false),
            TutorialPanelObject("Tutorial Panel 2", tutorial.transform,
                "Points fill the energy bar. Each fill gives energy: buy rolls with it (B) or refresh the shop (R).", true),
            TutorialPanelObject("Tutorial Panel 3", tutorial.transform,
                "Spend your points in the shop: click an offer to buy it.", false),
            TutorialPanelObject("Tutorial Panel 4", tutorial.transform,
                "Reach the monuments and choose their relics. Good luck!", true),
        };
        return tutorial;
    }

    /// <summary>
    /// Builds one tutorial panel with its text, a continue button and a continue icon.
    /// </summary>
    static TutorialPanel TutorialPanelObject(string name, Transform parent, string text, bool canContinue)
    {
        TutorialPanel panel = UI.Group(name, parent).gameObject.AddComponent<TutorialPanel>();
        panel.canContinue = canContinue;
        UI.Text(name + " Text", panel.transform, text);

        // Panels that can continue all share the button name Continue Button; the others get their
        // own panel name plus Continue.
        Button continueButton = UI.Button(canContinue ? "Continue Button" : name + " Continue", panel.transform, () => panel.PressContinue());
        CanvasGroup continueGroup = continueButton.gameObject.AddComponent<CanvasGroup>();
        // Whatever canContinue is, the button starts not interactable and not blocking raycasts.
        continueGroup.interactable = false;
        continueGroup.blocksRaycasts = false;
        panel.continueButton = continueButton;
        CanvasGroup icon = UI.Group(name + " Continue Icon", continueButton.transform);
        icon.gameObject.AddComponent<Image>();
        panel.continueIcon = icon.gameObject;
        return panel;
    }

    /// <summary>
    /// Builds the pause menu: a blur, a hidden settings panel filled by UI.SettingsControls, and
    /// five buttons.
    /// </summary>
    static IngameSettingsMenu BuildSettingsMenu(Transform parent)
    {
        GameObject menuObject = UI.Rect("Ingame Settings Menu", parent);
        IngameSettingsMenu menu = menuObject.AddComponent<IngameSettingsMenu>();
        menu.blurBackground = UI.Add<UIBlock2D>("Pause Blur", menuObject.transform, false);

        // The panel starts hidden, not interactable and not blocking raycasts.
        CanvasGroup panel = UI.Group("Pause Menu", menuObject.transform);
        panel.alpha = 0f;
        panel.interactable = false;
        panel.blocksRaycasts = false;
        menu.settingsPanel = panel.gameObject;
        Transform p = panel.transform;

        UI.SettingsControls(menu, p);

        GameObject buttons = UI.Rect("Pause Buttons", p);
        UI.Button("Resume Button", buttons.transform, () => GameManager.instance.CloseIngameMenu());
        // Unlike the end menus, these buttons go through GameManager.instance.uiManager; Main Menu
        // passes false and Loadout passes true to the same OpenMainMenu.
        UI.Button("Restart Button", buttons.transform, () => GameManager.instance.uiManager.StartNewRun());
        UI.Button("Main Menu Button", buttons.transform, () => GameManager.instance.uiManager.OpenMainMenu(false));
        UI.Button("Loadout Button", buttons.transform, () => GameManager.instance.uiManager.OpenMainMenu(true));
        UI.Button("Surrender Button", buttons.transform, () => GameManager.instance.PressSurrenderButton());
        return menu;
    }

    /// <summary>
    /// Builds the shared unlock popup with a skin container and an achievement container.
    /// </summary>
    static UnlockEntry BuildUnlockEntry(Transform parent)
    {
        GameObject entryObject = UI.Rect("Unlock Entry", parent, false);
        UnlockEntry entry = entryObject.AddComponent<UnlockEntry>();
        Transform t = entryObject.transform;

        GameObject skin = UI.Rect("Skin Container", t);
        // Both containers start at a local position of (700, 0, 0).
        skin.transform.localPosition = new Vector3(700f, 0f, 0f);
        entry.skinContainer = skin;
        UI.Text("Skin Unlocked Title", skin.transform, "New skin unlocked!");
        entry.skinDescription = UI.Text("Skin Description", skin.transform);
        entry.icon = UI.Image("Skin Icon", skin.transform);
        entry.backgroundIcon = UI.Image("Skin Background Icon", skin.transform).gameObject;
        entry.raysIcon = UI.Image("Skin Rays Icon", skin.transform).gameObject;
        entry.soundIcon = UI.Image("Skin Sound Icon", skin.transform).gameObject;
        // The icon plane and cube use mesh renderers rather than UI images.
        entry.iconPlane = UI.Obj("Skin Icon Plane", skin.transform);
        entry.iconPlane.AddComponent<MeshRenderer>();
        entry.cubeHolder = UI.Obj("Skin Cube Holder", skin.transform);
        entry.cubeRenderer = UI.Add<MeshRenderer>("Skin Cube", entry.cubeHolder.transform);

        GameObject achievement = UI.Rect("Achievement Container", t);
        achievement.transform.localPosition = new Vector3(700f, 0f, 0f);
        achievement.AddComponent<Image>();
        entry.achievementContainer = achievement;
        entry.achievementTitle = UI.Text("Achievement Title", achievement.transform);
        entry.achievementDescription = UI.Text("Achievement Description", achievement.transform);
        return entry;
    }

    /// <summary>
    /// Adds a TooltipTrigger with a wrap limit of 60.
    /// </summary>
    static void Tip(GameObject go)
    {
        go.AddComponent<TooltipTrigger>().chararacterWrapLimit = 60;
    }
}
