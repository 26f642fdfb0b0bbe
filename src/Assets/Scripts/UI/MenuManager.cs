/*
 * Runs the main menu scene. Awake registers the shared instance, hooks the button events, seeds
 * the default loadout and pushes stored records to leaderboards once. On return from a game it
 * plays a fade-in; otherwise it flags the intro menu for Start to open. On first launch the player
 * goes through an audio panel, then a difficulty panel, and PressDifficultyButton then shows the
 * main menu. Update closes the intro on any key and otherwise handles Escape and hotkeys, while
 * OnPressTextButton slides category panels and OnPressMenuButton covers the screen with a fill
 * wipe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using Steamworks;
using LeastSquares;

/// <summary>
/// Each Awake overwrites instance, so the most recently awakened menu is the one reached through
/// MenuManager.instance, as ProgressMenuButton does.
/// </summary>
public class MenuManager : MonoBehaviour {
    public AccountManager accountManager;

    public SkinMenu skinMenu;

    public SoundManager soundManager;

    public AchievementsMenu achievementsMenu;

    public JapanesePanel japanesePanel;

    public UpdatePanel updatePanel;

    public static MenuManager instance;

    public GameObject fadeImage;

    /// <summary>
    /// OnPressMenuButton sets this when its wipe starts and ignores further presses while it is
    /// set; it clears only when the wipe-out finishes, so a stayFaded button leaves it set.
    /// </summary>
    public bool isFading = false;

    /// <summary>
    /// Compared with a pressed tab's categoryPanel to drop repeat presses, and its index in
    /// categoryPanelsOrder decides which way the slide runs.
    /// </summary>
    public GameObject activeCategoryPanel;

    /// <summary>
    /// Awake forces this tab's hovered and clicked look; OnPressTextButton resets it before
    /// pointing it at the newly pressed tab.
    /// </summary>
    public TextButton activeTextButton;

    public AccountProgressBar accountProgressBar;

    public TextMeshProUGUI rankText;

    public GameObject introPanel;

    public GameObject introDifficultyPanel;

    public GameObject introAudioPanel;

    public GameObject mainMenu;

    public GameObject continueButton;

    // List of panels in order from left to right
    public List<GameObject> categoryPanelsOrder;

    /// <summary>
    /// Keeps the end-of-swipe sound to one play during the return-from-game fade; the fill starts
    /// near 1, so the sound plays on the first update after the delay.
    /// </summary>
    private bool playedStartSwipeSound = false;

    public GameObject introMenu;

    public GameObject introBlocks;

    public GameObject introLines;

    public GameObject introText;

    public GameObject introLogo;

    public GameObject codeText;

    public GameObject introBackground;

    /// <summary>
    /// Until this is true, Update only watches for a key to close the intro; the return-from-game
    /// path sets it directly because that path never opens the intro.
    /// </summary>
    private bool introMenuClosed = false;

    /// <summary>
    /// Becomes true 3 seconds into OpenIntroMenu, so CloseIntroMenu ignores key presses made during
    /// the opening animation.
    /// </summary>
    private bool canCloseIntroMenu = false;

    public GameObject creditsPanel;

    /// <summary>
    /// Gates only the Keypad1 scene reload and the Keypad2 experience hotkeys in Update.
    /// </summary>
    public bool enableDevHotkeys = false;

    /// <summary>
    /// Awake decides whether the intro menu is needed and Start acts on it.
    /// </summary>
    private bool shouldOpenIntroMenu = false;

    public TextMeshProUGUI errorText;

    /// <summary>
    /// The casual leaderboards take the records stored under the EASY difficulty keys, and the
    /// normal ones take the NORMAL keys.
    /// </summary>
    public SteamLeaderboard highestTileLeaderboardCasual;

    public SteamLeaderboard highestTileLeaderboardNormal;

    public SteamLeaderboard highestRollLeaderboardCasual;

    public SteamLeaderboard highestRollLeaderboardNormal;
        
    public SteamLeaderboard mayhemTimedLeaderboardCasual;
    
    public SteamLeaderboard mayhemTimedLeaderboardNormal;

    public void Awake() {
        instance = this;

        // Menu and tab buttons report their presses through GameEvents, and these handlers react
        // to them.
        GameEvents.instance.OnPressMenuButton += OnPressMenuButton;
        GameEvents.instance.OnPressTextButton += OnPressTextButton;

        PlayerPrefsUtils.TryInitializeFBPP();

        // Restores normal game speed on entering the menu, whatever it was set to before.
        Time.timeScale = 1;

        // Cancels any running underline tween, then simulates a hover and a click on the default
        // tab so it starts out highlighted.
        activeTextButton.bottomLine.LeanCancel();
        activeTextButton.OnPointerEnter(null);
        activeTextButton.OnPointerClick();

        // Intro panel, shows when game started for the first time
        if (FBPP.GetInt("FirstTime") == 0) {
            introPanel.SetActive(true);
            mainMenu.SetActive(false);

            // Audio Panel
            introAudioPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
            introAudioPanel.GetComponent<CanvasGroup>().interactable = true;
            introAudioPanel.GetComponent<CanvasGroup>().alpha = 0;
            introAudioPanel.GetComponent<CanvasGroup>().LeanAlpha(1, 3.5f).setEaseInOutSine();

            // Continue Button
            continueButton.GetComponent<CanvasGroup>().blocksRaycasts = false;
            continueButton.GetComponent<CanvasGroup>().interactable = false;
            continueButton.GetComponent<CanvasGroup>().alpha = 0;
            Color continueButtonColor;
            ColorUtility.TryParseHtmlString("#2C2C2C", out continueButtonColor);
            continueButton.GetComponent<Button>().targetGraphic.color = continueButtonColor;

            continueButton.GetComponent<CanvasGroup>().LeanAlpha(1, 0.5f).setEaseInOutSine().setDelay(6).setOnComplete(() => {
                continueButton.GetComponent<CanvasGroup>().blocksRaycasts = true;
                continueButton.GetComponent<CanvasGroup>().interactable = true;
                LeanTween.value(continueButton, 1f, 0f, 1f).setEaseInOutSine().setOnUpdate((float value) => {
                    // Keeps the parsed RGB and replaces only the alpha with the tweened value.
                    continueButton.GetComponent<Button>().targetGraphic.color = new Color(continueButtonColor.r, continueButtonColor.g, continueButtonColor.b, value);
                }).setLoopPingPong();
            });
        }

        // Set default skins
        if (FBPP.GetString("SMASH") == "") {
            FBPP.SetString("SMASH", "SmashStandard");
            FBPP.SetString("SOUND", "SoundStandard");
            FBPP.SetString("SPAWN", "SpawnNone");
            FBPP.SetString("MATERIAL", "MaterialStandard");

            FBPP.SetInt("SmashStandard", 1);
            FBPP.SetInt("SoundStandard", 1);
            FBPP.SetInt("SpawnNone", 1);
            FBPP.SetInt("MaterialStandard", 1);

            FBPP.Save();
        }

        // The flag is set before the push so the push runs once per save.
        if (FBPP.GetInt("UpdatedLeaderboards") == 0)
        {
            FBPP.SetInt("UpdatedLeaderboards", 1);
            UpdateLeaderBoards();
        }

        // Returning from a game, skip the intro menu and fade the main menu in
        if (PersistenceManager.openMainMenuFromGame) {
            LeanTween.delayedCall(2.2f, () => {
                MusicManager.instance.PlayMusic(MusicManager.instance.mainMenuMusicEvent);
            });

            introMenuClosed = true;
            // Cleared so that a later load of this scene that does not come from a game opens the
            // intro menu instead.
            PersistenceManager.openMainMenuFromGame = false;
            fadeImage.SetActive(true);
            fadeImage.GetComponent<Image>().fillAmount = 1;

            LeanTween.value(fadeImage, 1.0f, 0.0f, 0.2f).setEaseInCubic().setOnUpdate((float value) => {
                if (!playedStartSwipeSound && value > 0.07f) {
                    playedStartSwipeSound = true;
                    SoundManager.instance.PlaySound(Sound.PRESS_MENU_BUTTON_END);
                }
                fadeImage.GetComponent<Image>().fillAmount = value;
            }).setDelay(0.5f).setOnComplete(() => {
                fadeImage.SetActive(false);
                isFading = false;
            });
        }
        else {
            shouldOpenIntroMenu = true;
        }

    }

    public void OpenDiscord() {
        // Opens the fixed community invite address through Application.OpenURL.
        Application.OpenURL("https://community.example/invite");
    }

    /// <summary>
    /// Submits only records that exist: tile and roll values of 0 and times left at the -1 default
    /// are skipped. Times are scaled by 1000 and rounded, so 12.3456 becomes 12346, and are clamped
    /// to 0..100000000 before the int cast.
    /// </summary>
    public void UpdateLeaderBoards() {
        HugeInteger highestTileCasual = HugeIntegerUtils.GetHugeInteger("HighestTile_" + Difficulty.EASY.ToString());
        HugeInteger highestRollCasual = HugeIntegerUtils.GetHugeInteger("HighestRoll_" + Difficulty.EASY.ToString());
        HugeInteger highestTileNormal = HugeIntegerUtils.GetHugeInteger("HighestTile_" + Difficulty.NORMAL.ToString());
        HugeInteger highestRollNormal = HugeIntegerUtils.GetHugeInteger("HighestRoll_" + Difficulty.NORMAL.ToString());
            
        float bestTimeTimedEasy = FBPP.GetFloat("MAYHEM_TIMED_EASY_BestTime", -1);
        float bestTimeTimedNormal = FBPP.GetFloat("MAYHEM_TIMED_NORMAL_BestTime", -1);
        
        if (highestTileCasual.value != 0)
        {
            highestTileLeaderboardCasual.ReplaceScore(highestTileCasual);
        }
        if (highestRollCasual.value != 0)
        {
            highestRollLeaderboardCasual.ReplaceScore(highestRollCasual);
        }
        if (highestTileNormal.value != 0)
        {
            highestTileLeaderboardNormal.ReplaceScore(highestTileNormal);
        }
        if (highestRollNormal.value != 0)
        {
            highestRollLeaderboardNormal.ReplaceScore(highestRollNormal);
        }
        if (bestTimeTimedEasy != -1)
        {
            bestTimeTimedEasy = Mathf.RoundToInt(bestTimeTimedEasy * 1000);
            bestTimeTimedEasy = Mathf.Clamp(bestTimeTimedEasy, 0, 100000000);
            mayhemTimedLeaderboardCasual.ReplaceScore((int)bestTimeTimedEasy);
        }
        if (bestTimeTimedNormal != -1)
        {
            bestTimeTimedNormal = Mathf.RoundToInt(bestTimeTimedNormal * 1000);
            bestTimeTimedNormal = Mathf.Clamp(bestTimeTimedNormal, 0, 100000000);
            mayhemTimedLeaderboardNormal.ReplaceScore((int)bestTimeTimedNormal);
        }
        FBPP.Save();
    }

    /// <summary>
    /// Shows at most one one-time panel per call. The Japanese panel wins when the Steam UI
    /// language is japanese and it has not been shown yet, so in that case the update panel waits
    /// for a later call. Each flag is set before its panel opens, and the main menu goes
    /// transparent behind the update panel.
    /// </summary>
    public void TryShowPanels() {
        // Update the first time the player uses japanese language
        if (FBPP.GetInt("FirstTimeJapanese") == 0 && SteamUtils.SteamUILanguage == "japanese") {
            FBPP.SetInt("FirstTimeJapanese", 1);
            japanesePanel.Open();
        }
        // Update the first time player opens update 1.1
        else if (FBPP.GetInt("FirstTimeUpdate_1.1") == 0) { 
            FBPP.SetInt("FirstTimeUpdate_1.1", 1);
            mainMenu.GetComponent<CanvasGroup>().alpha = 0f;
            updatePanel.Open();
        }
    }

    public void Start() {
        // A failed initialisation is caught and logged, and Start carries on with the rest of the
        // menu setup.
        try {
            SteamClient.Init(480);
        }
        catch (System.Exception e) {
            Debug.Log("Steamworks failed to initialize: " + e.Message);
        }

        // On first launch this call is left to PressDifficultyButton, after the intro chooser
        // finishes.
        if (FBPP.GetInt("FirstTime") != 0) {
            TryShowPanels();
        }

        // Seeds the account bar with the stored experience and level; the bar itself rolls surplus
        // points into levels.
        accountProgressBar.Initialize(accountManager.GetCurrentExperience(), accountManager.GetCurrentLevel());
        UpdateRankText();

        SoundManager.instance.SetMusicMasterVolume(SettingsData.musicVolume);

        // A one-shot request to land on the loadout screen, consumed here.
        if (PersistenceManager.openLoadout) {
            skinMenu.Open();
            PersistenceManager.openLoadout = false;
        }

        if (shouldOpenIntroMenu) {
            OpenIntroMenu();
        }

        FBPP.Save();
    }

    public void OpenCreditsPanel() {
        creditsPanel.SetActive(true);
        creditsPanel.GetComponent<CanvasGroup>().LeanAlpha(1, 0.35f).setEaseInOutSine();
    }

    public void CloseCreditsPanel() {
        creditsPanel.GetComponent<CanvasGroup>().LeanAlpha(0, 0.35f).setEaseInOutSine().setOnComplete(() => {
            creditsPanel.SetActive(false);
        });
    }

    /// <summary>
    /// Does nothing before the intro has run 3 seconds or once it is already closed.
    /// introMenuClosed is set before the 0.7 second fade, so Update resumes normal key handling
    /// while the intro fades out.
    /// </summary>
    public void CloseIntroMenu() {
        if (introMenuClosed || !canCloseIntroMenu) {
            return;
        }

        MusicManager.instance.PlayMusic(MusicManager.instance.mainMenuMusicEvent);

        introMenuClosed = true;
        introMenu.GetComponent<CanvasGroup>().LeanAlpha(0, 0.7f).setEaseInOutSine().setOnComplete(() => {
            introMenu.SetActive(false);
        });
    }

    /// <summary>
    /// Blocks, lines and background slowly grow. The text snaps 20 units down, rises at 2 seconds,
    /// and fades in at 3.5 seconds before pulsing between alpha 1 and 0.6. The logo grows from
    /// 1/1.1 to full size over 3 seconds while it fades in.
    /// </summary>
    public void OpenIntroMenu() {
        introMenu.SetActive(true);
        SoundManager.instance.PlaySound(Sound.START_INTRO_MENU);
        introBlocks.LeanScale(Vector3.one * 1.05f, 8).setEaseOutCirc();
        introLines.LeanScale(Vector3.one * 1.2f, 22).setEaseOutCirc();
        introBackground.LeanScale(Vector3.one * 1.05f, 4).setEaseOutCirc();
        introText.GetComponent<CanvasGroup>().alpha = 0f;
        // A duration of 0 places the text at its start offset at once.
        introText.LeanMoveLocalY(-20, 0);
        introText.LeanMoveLocalY(0, 0.5f).setEaseOutCirc().setDelay(2);
        LeanTween.delayedCall(3, () => {
            canCloseIntroMenu = true;
        });
        introText.GetComponent<CanvasGroup>().LeanAlpha(1, 1).setEaseOutCirc().setDelay(3.5f).setOnComplete(() => {
            introText.GetComponent<CanvasGroup>().LeanAlpha(0.6f, 0.7f).setEaseInOutSine().setLoopPingPong();
        });
        introLogo.LeanScale(Vector3.one / 1.1f, 0f);
        introLogo.LeanScale(Vector3.one, 3f).setEaseOutCirc();
        introLogo.GetComponent<CanvasGroup>().alpha = 0;
        introLogo.GetComponent<CanvasGroup>().LeanAlpha(1, 1.5f);
    }

    public void UpdateRankText() {
        rankText.text = accountManager.GetCurrentRank().rankName;
    }

    public void Quit() {
        Application.Quit();
    }

    public void OnApplicationQuit() {
        SteamClient.Shutdown();
    }

    /// <summary>
    /// Cancelling the audio panel's fade-in first lets the fade-out start from its current alpha.
    /// The difficulty panel appears only after the audio panel is fully gone.
    /// </summary>
    public void PressAudioButton() {
        LeanTween.cancel(introAudioPanel);

        introAudioPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        introAudioPanel.GetComponent<CanvasGroup>().interactable = false;
        introAudioPanel.GetComponent<CanvasGroup>().LeanAlpha(0, 0.5f).setEaseInOutSine().setOnComplete(() => {
            introDifficultyPanel.SetActive(true);

            introDifficultyPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
            introDifficultyPanel.GetComponent<CanvasGroup>().interactable = true;
            introDifficultyPanel.GetComponent<CanvasGroup>().alpha = 0;
            introDifficultyPanel.GetComponent<CanvasGroup>().LeanAlpha(1, 0.5f).setEaseInOutSine();
        });
    }

    /// <summary>
    /// The integer from the button is cast straight to Difficulty, so each button must pass a
    /// defined enum value.
    /// </summary>
    public void PressDifficultyButton(int difficulty) {
        LeanTween.cancel(introDifficultyPanel);

        introDifficultyPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        introDifficultyPanel.GetComponent<CanvasGroup>().interactable = false;

        PersistenceManager.SetDifficulty((Difficulty)difficulty);

        mainMenu.SetActive(true);
        introPanel.SetActive(false);
        FBPP.SetInt("FirstTime", 1);

        TryShowPanels();
    }

    /// <summary>
    /// While the intro is open, any held key attempts to close it, and nothing else in Update runs.
    /// </summary>
    public void Update() {
        if (!introMenuClosed) {
            if (Input.anyKey) {
                CloseIntroMenu();
            }

            return;
        }

        // GameObject.Find sees only active objects, so the Back Button of whichever submenu is
        // showing gets its click invoked; the return skips the hotkey checks for that frame.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            GameObject backButtonGO = GameObject.Find("Back Button");

            if (backButtonGO != null) {
                backButtonGO.GetComponentInChildren<Button>().onClick.Invoke();
                return;
            }
        }

        // Holding Keypad0 and P together erases every stored preference and saves, on each frame
        // both keys stay held.
        if (Input.GetKey(KeyCode.Keypad0) && Input.GetKey(KeyCode.P)) {
            FBPP.DeleteAll();
            FBPP.Save();
        }

        // Reload scene
        if (Input.GetKeyDown(KeyCode.Keypad1) && enableDevHotkeys) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        // Experience
        if (Input.GetKeyDown(KeyCode.Keypad2) && enableDevHotkeys) {
            FBPP.SetInt("TotalExperience", 1000000);
            FBPP.Save();
        }
    }

    /* This function will check if the button is a category button, or just a tab
     * It will then swap the active panel with the new one*/
    public void OnPressTextButton(TextButton textButton) {
        if (!textButton.isCategoryButton) {
            // It is not a category button, do nothing
            textButton.isClicked = false;
        }
        else {
            // It is a category button
            // Do not allow spam clicking, else everything will break
            if (activeCategoryPanel == textButton.categoryPanel) {
                return;
            }

            GameObject oldPanel = activeCategoryPanel;
            GameObject newPanel = textButton.categoryPanel;

            // Do not allow button spam
            if (oldPanel.LeanIsTweening() || newPanel.LeanIsTweening()) {
                return;
            }

            // Revert the clicked button back
            activeTextButton.isClicked = false;
            activeTextButton.OnPointerExit(null);

            // Correct the new one
            activeTextButton = textButton;

            // The slide direction follows categoryPanelsOrder: moving to a later panel gives dir
            // 1, so the new panel enters from x 2800 and the old one leaves to -2800. Going from
            // index 2 to index 0 gives dir -1, so the new panel starts at -2800.
            int oldPanelIndex = categoryPanelsOrder.IndexOf(oldPanel);
            int newPanelIndex = categoryPanelsOrder.IndexOf(newPanel);

            oldPanel.LeanCancel();
            newPanel.LeanCancel();

            int dir = 1;
            if (oldPanelIndex > newPanelIndex) {
                dir = -1;
            }

            // First, move the new panel to wherever it comes from
            newPanel.LeanMoveLocalX(2800 * dir, 0).setEaseInOutSine();
            newPanel.SetActive(true);

            // Move the new panel to its location
            newPanel.LeanMoveLocalX(0, 0.3f).setEaseInOutSine();

            // Move the old panel out at the same time
            oldPanel.LeanCancel();
            // The old panel is deactivated only when its 0.3 second slide ends.
            oldPanel.LeanMoveLocalX(-2800 * dir, 0.3f).setEaseInOutSine().setOnComplete(() => {
                oldPanel.SetActive(false);
            });

            // Switching at once means a second press on this tab during the slide hits the
            // same-panel check.
            activeCategoryPanel = newPanel;
            
            SoundManager.instance.PlaySound(Sound.SWIPE_MENU);
        }
    }

    /// <summary>
    /// The fill grows from 0 to 1 over 0.2 seconds to cover the screen, and then the button's
    /// delayed action runs under it. Unless the button has stayFaded, the fill origin turns and the
    /// fill shrinks back after 0.18 seconds, which clears isFading.
    /// </summary>
    public void OnPressMenuButton(MenuButton menuButton) {
        if (isFading) {
            return;
        }

        isFading = true;
        fadeImage.LeanCancel();
        fadeImage.SetActive(true);
        TooltipSystem.Hide();

        LeanTween.value(fadeImage, 0.0f, 1f, 0.2f).setEaseOutCubic().setOnUpdate((float value) => {
            fadeImage.GetComponent<Image>().fillAmount = value;
        }).setOnComplete(() => {
            menuButton.OnButtonClickDelayed();

            if (!menuButton.stayFaded) {
                /* Change the swipe transition direction
                 * This is just cosmetic, as long as the player clicks on the button,
                 * the transition direction wil be changed */
                if (fadeImage.GetComponent<Image>().fillMethod == Image.FillMethod.Radial90) {
                    // Radial90 has four corner origins, 0 to 3. Adding 2 and wrapping picks the
                    // opposite corner, so origin 3 becomes 1.
                    int origin = fadeImage.GetComponent<Image>().fillOrigin + 2;

                    if (origin > 3) {
                        origin -= 4;
                    }

                    fadeImage.GetComponent<Image>().fillOrigin = origin;
                }
                else {
                    // Any other fill method is treated as having two origins, 0 and 1, and they
                    // are swapped.
                    int origin = fadeImage.GetComponent<Image>().fillOrigin + 1;

                    if (origin > 1) {
                        origin -= 2;
                    }

                    fadeImage.GetComponent<Image>().fillOrigin = origin;
                }

                // For cosmetic purposes, do not stay faded after a large delay
                LeanTween.value(fadeImage, 1.0f, 0.0f, 0.2f).setEaseInCubic().setOnUpdate((float value) => {
                    fadeImage.GetComponent<Image>().fillAmount = value;
                }).setDelay(0.18f).setOnComplete(() => {
                    TooltipSystem.Hide();
                    isFading = false;
                    fadeImage.SetActive(false);
                });
            }
        });
    }

    public void PressStandardButton() {
        // Announces a change from the current scene to build index 1 through GameEvents, then
        // loads build index 1.
        GameEvents.instance.ChangeScene(SceneManager.GetActiveScene(), SceneManager.GetSceneByBuildIndex(1));
        SceneManager.LoadScene(1);
    }

    public void OnDisable() {
        // Flushes preferences changed in memory, such as the FirstTime flag, when the menu is
        // disabled.
        FBPP.Save();
    }
}
