/*
 * Drives the main menu scene through host commands and checks which panels are active, what their
 * texts read and which saved values change. Each test gets a fresh save folder from Play.
 * StartMenu seeds a returning player and passes the intro, while a bare Start plays a first launch
 * with nothing saved. Restart runs the program again on the same save folder, so a test calls it
 * after clicks or Saved values to check what is kept across starts. Each click or key is followed
 * by a wait so that slides and fades finish before Shown or Text read the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu (scene 0).
public class MenuTests : Play
{
    [Fact]
    public void FirstStartGoesFromIntroToDifficultyToMainMenuAndShowsTheUpdateOnce()
    {
        // Nothing is saved yet, so this is a first launch: the intro menu shows and, after Space,
        // the audio panel comes before any main menu.
        Start();
        Assert.True(Shown("Intro Menu"));
        Run("wait 3.1", "key Space", "wait 1");
        Assert.False(Shown("Intro Menu"));
        Assert.True(Shown("Audio Panel"));
        Assert.False(Shown("Main Menu"));

        Run("wait 3", "click Continue Button", "wait 0.7");
        Assert.True(Shown("Difficulty Panel"));
        // Choosing Casual ends the first-launch setup: it writes FirstTime and the chosen
        // difficulty, and only then does the main menu appear.
        Run("click Casual Button");
        Assert.True(Shown("Main Menu"));
        Assert.False(Shown("Intro Panel"));
        Assert.Equal(1, Int("FirstTime"));
        Assert.Equal((int)Difficulty.CASUAL, Int("Difficulty"));

        // The update panel is part of that first launch; the Restart below shows it does not come
        // back once closed.
        Assert.True(Shown("Update Panel"));
        Run("click Update Panel/Close Button", "wait 0.5");
        Assert.False(Shown("Update Panel"));

        Run("click Standard Button", "wait 1.2");
        // Under CASUAL difficulty a Standard run is expected to begin with 60 rolls, and entering
        // the game must not overwrite the saved difficulty.
        Assert.Equal(60, GM.GetRollsLeft());
        Assert.Equal((int)Difficulty.CASUAL, Int("Difficulty"));

        // The save folder now holds FirstTime, so the same Space press leads straight to the main
        // menu with neither the intro panel nor the update panel.
        Restart();
        Run("wait 3.1", "key Space", "wait 1");
        Assert.True(Shown("Main Menu"));
        Assert.False(Shown("Intro Panel"));
        Assert.False(Shown("Update Panel"));
    }

    [Fact]
    public void TabsSlideTheirPanelsAndEscapePressesTheBackButton()
    {
        StartMenu();
        // Run returns everything printed during its commands, so the swipe sound can be checked in
        // the captured text.
        string sounds = Run("click Collection Tab", "wait 0.4");
        Assert.True(Shown("Collection Panel"));
        Assert.False(Shown("Play Panel"));
        Assert.Contains("[sound] SWIPE_MENU", sounds);
        Run("click Play Tab", "wait 0.4");
        Assert.True(Shown("Play Panel"));
        Assert.False(Shown("Collection Panel"));

        // Escape on the bare menu must leave the menu usable for the next clicks; inside the
        // Loadout menu the later Escape closes it as its Back button would.
        Run("key Escape", "click Collection Tab", "wait 0.4", "click Loadout Button", "wait 0.6");
        Assert.True(Shown("Loadout Menu"));
        Run("key Escape", "wait 0.1");
        Assert.False(Shown("Loadout Menu"));
    }

    [Fact]
    public void AModeButtonStartsTheGameInItsModeAndALockedOneDoesNothing()
    {
        // Only STANDARD is saved as won. Journey is therefore open, Mayhem is the next mode to win
        // and Timed lies beyond it.
        StartMenu(("STANDARD", 1));
        // FindActive returns null when the lock icon is inactive, so a null result means the mode
        // is unlocked.
        TooltipTrigger Lock(string mode) => Host.FindActive(mode + " Button/Animation Container/Locked Icon")?.GetComponent<TooltipTrigger>();
        Assert.Null(Lock("Journey"));
        // Only the next mode to win has its lock tooltip enabled; later locks such as Timed keep
        // theirs disabled.
        Assert.True(Lock("Mayhem").enabled); // the next one to win: says how
        Assert.False(Lock("Timed").enabled);
        Run("click Mayhem Button", "wait 1");
        // Clicking a locked mode leaves the scene on MainMenu.
        Assert.Equal("MainMenu", SceneName);

        Run("click Journey Button", "wait 1.2");
        Assert.Equal("Game", SceneName);
        Assert.Equal(GameMode.JOURNEY, PersistenceManager.currentGameMode);
        // Journey sets the current game mode and starts at the Garden monument.
        Assert.Equal("Garden", GM.monumentManager.GetCurrentMonument().monumentName);
    }

    [Fact]
    public void AchievementsShowCountWinsAndHideLockedOnes()
    {
        // One achievement flag plus the Wins count. Progress reads "1/" and the total achievement
        // count, both in the menu and on its button.
        StartMenu(("Champion", 1), ("Wins", 3));
        Run("click Collection Tab", "wait 0.4", "click Achievements Button", "wait 0.6");
        int all = GameData.Achievements.Count;
        Assert.Equal("1/" + all, Text("Achievements Menu/Progress Text"));
        Assert.Equal("Wins  3", Text("Achievements Menu/Wins Text"));
        Assert.Equal("1/" + all, Text("Achievements Button/Animation Container/Content/Progress"));

        var entries = MenuManager.instance.achievementsMenu.achievementEntries;
        AchievementEntry champion = entries.Single(e => e.achievement.achievementName == "Champion");
        Assert.Equal("Champion", champion.titleText.text);
        AchievementEntry mayhem = entries.Single(e => e.achievement.achievementName == "Mayhem Champion");
        // A locked achievement hides its title behind "??" and leaves its description empty.
        Assert.Equal("??", mayhem.titleText.text);
        Assert.Equal("", mayhem.descriptionText.text);
    }

    [Fact]
    public void LoadoutListsSkinsWithHintsAndTheChosenSoundSkinIsPlayedInTheGame()
    {
        StartMenu(("City", 1)); // the City monument's skin: the "City Sounds"
        // Skins whose source contains "standard" or "none", in any case, are left out of the
        // count. With only City saved, the button reads 1 out of the remaining skins.
        int counted = GameData.AllSkins.Count(s => !s.source.ToLower().Contains("standard") && !s.source.ToLower().Contains("none"));
        Run("click Collection Tab", "wait 0.4");
        Assert.Equal("1/" + counted, Text("Loadout Button/Animation Container/Content/Progress"));
        Run("click Loadout Button", "wait 0.6");
        var entries = MenuManager.instance.skinMenu.skinEntries;
        Assert.Equal(GameData.AllSkins.Count, entries.Count);
        // A locked skin's entry carries its unlock hint as tooltip content.
        Assert.Equal("Unlocked by reaching Rank 2.", entries.Single(e => e.skin.source == "Tier2").tooltipTrigger.content);
        Assert.True(entries.Single(e => e.skin.source == "SoundStandard").isSelected);

        // Selecting the City entry stores its source under SOUND and moves the selection away from
        // SoundStandard.
        Run("click " + PathOf(entries.Single(e => e.skin.source == "City").gameObject), "wait 0.3");
        Assert.Equal("City", FBPP.GetString("SOUND"));
        Assert.True(entries.Single(e => e.skin.source == "City").isSelected);
        Assert.False(entries.Single(e => e.skin.source == "SoundStandard").isSelected);
        // Clicking the locked Tier2 entry leaves SPAWN at SpawnNone rather than selecting that
        // skin.
        Run("click " + PathOf(entries.Single(e => e.skin.source == "Tier2").gameObject));
        Assert.Equal("SpawnNone", FBPP.GetString("SPAWN"));

        Run("click Loadout Menu/Back Button", "click Play Tab", "wait 0.4", "click Standard Button", "wait 1.5");
        SoundSkin city = GameData.SoundSkins.Single(s => s.source == "City");
        // In the game the sound manager uses the City clip list. A roll prints "[sound]" lines,
        // and at least one of them must name a City clip.
        Assert.Equal(city.audioClips, GM.soundManager.audioClips);
        string played = Run("key Space", "wait 1.5");
        Assert.Contains(city.audioClips, c => played.Contains("[sound] " + c.name));

        // After a new start the City entry is still the selected one, read back from the save
        // folder.
        Restart();
        Run("wait 3.1", "key Space", "wait 0.8", "click Collection Tab", "wait 0.4", "click Loadout Button", "wait 0.6");
        Assert.True(MenuManager.instance.skinMenu.skinEntries.Single(e => e.skin.source == "City").isSelected);
        Run("click Loadout Menu/Back Button", "wait 0.6");
        Assert.False(Shown("Loadout Menu"));
    }

    [Fact]
    public void LeaderboardsLockMayhemAndChallengeUntilWonAndTheChallengePanelOpensAndCloses()
    {
        // Without JOURNEY and MAYHEM won, the Mayhem Timed board reads Locked and the challenge
        // button cannot be clicked, so the panel stays closed.
        StartMenu();
        Run("click Collection Tab", "wait 0.4", "click Challenges Button", "wait 0.6");
        Assert.Equal("Locked", Text("Mayhem Timed Title"));
        Assert.False(Host.FindActive("Challenge Button").GetComponent<Button>().interactable);
        Run("click Challenge Button");
        Assert.False(Shown("Challenge Panel"));

        // Written straight into the save folder, these values take effect only at the next start,
        // hence the Restart.
        Saved(("JOURNEY", 1), ("MAYHEM", 1));
        Restart();
        Run("wait 3.1", "key Space", "wait 0.8", "click Collection Tab", "wait 0.4", "click Challenges Button", "wait 0.6");
        Assert.NotEqual("Locked", Text("Mayhem Timed Title"));
        Assert.True(Shown("Mayhem Timed Board"));
        Run("click Challenge Button");
        Assert.True(Shown("Challenge Panel"));
        // Opening the challenge panel records OpenedChallenge1.
        Assert.Equal(1, Int("OpenedChallenge1"));
        Run("click Challenge Panel/Back Button", "wait 0.5");
        Assert.False(Shown("Challenge Panel"));
        // Refresh prints the names of the boards it asks for. Each ends in _Normal because
        // StartMenu saves NORMAL difficulty.
        string asked = Run("click Refresh Button");
        foreach (string board in new[] { "HighestRoll_Normal", "HighestTile_Normal", "MayhemTimed_Normal", "Challenge_Normal" })
            Assert.Contains(board, asked);
    }

    [Fact]
    public void SettingsTakeEffectAndAreThereAgainAtTheNextStart()
    {
        StartMenu();
        // Each "set" line changes a settings control by its object name, with the new value.
        Run("click Settings Tab", "wait 0.4",
            "set Music Volume 0.25", "set Effects Volume 0.5", "set Screen Shake false", "set Display Mode 2",
            "set Difficulty 0", "set VSync false", "set Quality 1", "set Brightness 0.8", "set Resolution 0");
        GameData.Mixer.GetFloat("MusicMasterVolume", out float music);
        // The slider's linear value is stored in the mixer in decibels, 20·log10(v): 0.25 gives
        // about −12.04 and 0.5 about −6.02.
        Assert.Equal(Mathf.Log10(0.25f) * 20, music, 3);
        GameData.Mixer.GetFloat("EffectsMasterVolume", out float effects);
        Assert.Equal(Mathf.Log10(0.5f) * 20, effects, 3);
        // Display Mode 2 maps to Windowed, Difficulty 0 to EASY and Resolution 0 to a 1280-wide
        // screen (720 high, checked after the restart).
        Assert.Equal(FullScreenMode.Windowed, UnityEngine.Screen.fullScreenMode);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(Difficulty.EASY, PersistenceManager.GetDifficulty());
        Assert.Equal(1280, UnityEngine.Screen.width);

        Run("click Quit Button", "quit");
        Restart();
        // After the new start every control shows its saved value, and the engine settings (vsync,
        // quality, mixer volume, screen height) are applied again without opening anything.
        Run("wait 3.1", "key Space", "wait 0.8", "click Settings Tab", "wait 0.4");
        Assert.Equal(0.25f, Host.FindActive("Music Volume").GetComponent<Slider>().value, 3);
        Assert.Equal(0.5f, Host.FindActive("Effects Volume").GetComponent<Slider>().value, 3);
        Assert.False(Host.FindActive("Screen Shake").GetComponent<Toggle>().isOn);
        Assert.Equal(2, Host.FindActive("Display Mode").GetComponent<TMPro.TMP_Dropdown>().value);
        Assert.Equal((int)Difficulty.EASY, Host.FindActive("Difficulty").GetComponent<TMPro.TMP_Dropdown>().value);
        Assert.Equal(0, Host.FindActive("Resolution").GetComponent<TMPro.TMP_Dropdown>().value);
        Assert.Equal(720, UnityEngine.Screen.height);
        Assert.False(SettingsData.vsync);
        Assert.Equal(1, SettingsData.qualityIndex);
        Assert.Equal(0.8f, SettingsData.brightness, 3);
        Assert.False(Host.FindActive("VSync").GetComponent<Toggle>().isOn);
        Assert.Equal(1, Host.FindActive("Quality").GetComponent<TMPro.TMP_Dropdown>().value);
        Assert.Equal(0.8f, Host.FindActive("Brightness").GetComponent<Slider>().value, 3);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        GameData.Mixer.GetFloat("MusicMasterVolume", out music);
        Assert.Equal(Mathf.Log10(0.25f) * 20, music, 3);

        // The pause menu, opened with Escape in the game scene, has controls of the same names.
        // Changes made there persist the same way; Display Mode 1 maps to FullScreenWindow.
        Run("click Play Tab", "wait 0.4", "click Standard Button", "wait 1.2", // and those of the pause menu
            "key Escape", "set Music Volume 0.4", "set Screen Shake true", "set Display Mode 1", "key Escape");
        Restart();
        Run("wait 3.1", "key Space", "wait 0.8", "click Settings Tab", "wait 0.4");
        Assert.Equal(0.4f, Host.FindActive("Music Volume").GetComponent<Slider>().value, 3);
        Assert.True(Host.FindActive("Screen Shake").GetComponent<Toggle>().isOn);
        Assert.Equal(1, Host.FindActive("Display Mode").GetComponent<TMPro.TMP_Dropdown>().value);
        Assert.Equal(FullScreenMode.FullScreenWindow, UnityEngine.Screen.fullScreenMode);
    }

    [Fact]
    public void AccountShowsLevelXpOfNextLevelNextRankAndRank()
    {
        StartMenu(("TotalExperience", 500)); // 200 (to lvl 2) + 250 (to lvl 3) + 50
        // First and Last pick the right ranks only if GameData.Ranks is in rising levelRequired
        // order. Level 3 needs 300 XP to go up, so the 50 XP left over reads "50/300".
        Rank next = GameData.Ranks.First(r => r.levelRequired > 3);
        Rank current = GameData.Ranks.Last(r => r.levelRequired <= 3);
        Assert.Equal("50/300\nNext Rank at Lvl. " + next.levelRequired, Text("Account Progress Bar/Progress Text"));
        Assert.Equal("Lvl. 3", Text("Account Progress Bar/Level Text"));
        Assert.Equal(current.rankName, Text("User Panel/Rank Text"));
        Assert.Same(current.emblemIcon, Host.FindActive("User Panel/Rank Icon").GetComponent<Image>().sprite);

        // Enough experience for the top rank. The rank text is the last rank, and the progress
        // text drops the next-rank line.
        Saved(("TotalExperience", 200000));
        Restart();
        Run("wait 3.1", "key Space", "wait 0.8");
        Assert.Equal(GameData.Ranks.Last().rankName, Text("User Panel/Rank Text"));
        Assert.DoesNotContain("Next Rank", Text("Account Progress Bar/Progress Text")); // the top rank has no next
    }

    [Fact]
    public void CreditsOpenAndCloseTheLinkPrintsItsAddressAndQuitEnds()
    {
        StartMenu();
        Run("click Credits Button", "wait 0.4");
        Assert.True(Shown("Credits Panel"));
        Run("click Credits Panel/Back Button", "wait 0.5");
        Assert.False(Shown("Credits Panel"));
        // Only the printed "[url]" prefix and scheme are checked, not the address.
        Assert.Contains("[url] https://", Run("click Community Button"));
        Run("click Quit Button");
        // Quit does not end the test process; it sets Host.QuitRequested.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void AJapaneseSteamLanguageShowsTheJapanesePanelOnce()
    {
        // LANG is set before the start reads it. Play's constructor sets it back to English for
        // the next test.
        System.Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
        StartMenu();
        Assert.True(Shown("Japanese Panel"));
        // Showing the panel records FirstTimeJapanese, which is why the Restart below does not
        // show it again.
        Assert.Equal(1, Int("FirstTimeJapanese"));
        Run("click Japanese Panel/Close Button", "wait 0.5");
        Assert.False(Shown("Japanese Panel"));
        // Open after a finished fade-out must bring the panel back to full alpha. Closing and
        // waiting 0.5 lets that fade end before Restart.
        MenuManager.instance.japanesePanel.Open(); // shown again after its fade out
        Assert.Equal(1f, MenuManager.instance.japanesePanel.GetComponent<CanvasGroup>().alpha);
        MenuManager.instance.japanesePanel.Close();
        Run("wait 0.5");
        Restart();
        Run("wait 3.1", "key Space", "wait 0.8");
        Assert.False(Shown("Japanese Panel"));
    }

    [Fact]
    public void HoldingKeypad0AndPWipesTheSavedProgress()
    {
        StartMenu(("TotalExperience", 900), ("Wins", 2));
        // Holding both keys for 0.2 seconds wipes the saved keys, so GetInt falls back to its
        // default of 0.
        Run("hold Keypad0+P 0.2");
        Assert.Equal(0, Int("TotalExperience"));
        Assert.Equal(0, Int("Wins"));
    }

    [Fact]
    public void TheFirstStartSendsTheStoredRecordsToTheLeaderboards()
    {
        // Records already stored but without FirstTime, so this counts as a first start. With the
        // upper half 0 the tile board receives 1234. The best time of 600.5 seconds is sent as
        // 600500, in thousandths, and the EASY key goes to the Casual board.
        Saved(("HighestTile_NORMAL_LOWER", 1234), ("HighestTile_NORMAL_UPPER", 0), ("MAYHEM_TIMED_EASY_BestTime", 600.5f));
        string sent = Start();
        Assert.Contains("[leaderboard] HighestTile_Normal 1234", sent);
        Assert.Contains("[leaderboard] MayhemTimed_Casual 600500", sent);
        // No highest-roll record is saved, so that board is not sent at all.
        Assert.DoesNotContain("HighestRoll_Normal", sent);
        // The second start is no longer a first start, so nothing is sent.
        Assert.DoesNotContain("[leaderboard]", Restart());
    }
}
