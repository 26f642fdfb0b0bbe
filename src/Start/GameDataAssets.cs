/*
 * Builds the game's data objects in code: cost tables for both difficulties, eight ranks, music
 * events, sound clip lists, a mixer with four reverb groups, the music entry prefab, achievements
 * and skins. Each Make method assigns new collections to GameData's static fields, so running one
 * again replaces its earlier objects instead of adding to them. MakeSkins reads SpawnClips,
 * SmashClips and Monuments, so it needs MakeSounds and the monuments to have run first.
 * NewAchievement and the three typed skin helpers add what they make to their lists; NewSkin and
 * NewMusicEvent add nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

// Numbers, ranks, music, sounds, achievements and skins.
public static partial class GameData
{
    // The sound-skin clips: what BLOCK_SPAWN and SMASH play.
    static List<AudioClip> Clips(string prefix, int count)
    {
        List<AudioClip> list = new List<AudioClip>();
        // Counting starts at 1 and the prefix carries its own trailing space, so Clips("Spawn
        // Standard ", 3) loads "Spawn Standard 1" to "Spawn Standard 3".
        for (int i = 1; i <= count; i++)
        {
            list.Add(Clip(prefix + i));
        }
        return list;
    }

    static CostInterval Interval(int upperLimit, long costIncrement)
    {
        return new CostInterval { upperLimit = upperLimit, costIncrement = costIncrement };
    }

    static void MakeNumbers()
    {
        // The last level never ends.
        CostIntervals = new List<CostInterval>
        {
            Interval(4, 3), Interval(5, 4), Interval(6, 6), Interval(8, 12), Interval(10, 22), Interval(12, 40),
            Interval(15, 70), Interval(20, 130), Interval(25, 250), Interval(30, 450), Interval(40, 800),
            Interval(50, 1400), Interval(60, 2800), Interval(1000000, 5000)
        };
        // Same upper limits as the normal table, with each increment about two thirds as large,
        // e.g. 3400 against 5000 on the last level and 2 against 3 on the first.
        CostIntervalsEasy = new List<CostInterval>
        {
            Interval(4, 2), Interval(5, 3), Interval(6, 4), Interval(8, 8), Interval(10, 15), Interval(12, 27),
            Interval(15, 47), Interval(20, 87), Interval(25, 170), Interval(30, 300), Interval(40, 540),
            Interval(50, 950), Interval(60, 1900), Interval(1000000, 3400)
        };

        Ranks = new List<Rank>();
        string[] rankNames = { "Pebble", "Stone", "Brick", "Pillar", "Arch", "Tower", "Spire", "Wonder" };
        // levels[i] is the account level for rankNames[i] (Arch needs 12); the loop indexes levels
        // by the names' count, so both arrays must stay the same length, and the levels rise so
        // the list stays sorted by levelRequired as AccountManager's ranks expect.
        int[] levels = { 1, 3, 5, 8, 12, 16, 20, 25 };
        for (int i = 0; i < rankNames.Length; i++)
        {
            Rank rank = ScriptableObject.CreateInstance<Rank>();
            // The asset name and the shown rankName get the same text.
            rank.name = rankNames[i];
            rank.rankName = rankNames[i];
            // Emblems are looked up as "Rank " plus the name, e.g. "Rank Pebble".
            rank.emblemIcon = UI.Sprite("Rank " + rankNames[i]);
            rank.levelRequired = levels[i];
            Ranks.Add(rank);
        }
    }

    /// <summary>
    /// Only the start clip is set, e.g. "Music Main Menu" for "Main Menu"; with musicLoop left
    /// null, MusicEntry loops this clip itself, and volume stays 1.
    /// </summary>
    public static MusicEvent NewMusicEvent(string name)
    {
        MusicEvent musicEvent = ScriptableObject.CreateInstance<MusicEvent>();
        musicEvent.name = name;
        musicEvent.musicStart = Clip("Music " + name);
        return musicEvent;
    }

    static void MakeSounds()
    {
        clips = new Dictionary<string, AudioClip>();

        StartMusic = NewMusicEvent("Start");
        MainMenuMusic = NewMusicEvent("Main Menu");
        ChooseRelicMusic = NewMusicEvent("Choose Relic");
        ChoosePathMusic = NewMusicEvent("Choose Path");
        LoseGameMusic = NewMusicEvent("Lose Game");
        WinGameMusic = NewMusicEvent("Win Game");
        WinGameChooseRelicMusic = NewMusicEvent("Win Game Choose Relic");
        ChoosePortalMusic = NewMusicEvent("Choose Portal");

        SpawnClips = Clips("Spawn Standard ", 3);
        SmashClips = Clips("Smash Standard ", 2);

        Mixer = new AudioMixer();
        Mixer.name = "Mixer";
        // Groups named MusicReverbVolume1 to MusicReverbVolume4; MusicEntry sets a mixer value
        // under its group's name, so these names also serve as parameter names.
        for (int i = 1; i <= 4; i++)
            Mixer.groups.Add(new AudioMixerGroup { name = "MusicReverbVolume" + i });

        MusicEntryPrefab = Host.NewPrefab("MusicEntry");
        // Added after the AudioSource so that the source exists when MusicEntry.Awake fetches it
        // with GetComponent.
        MusicEntryPrefab.AddComponent<AudioSource>();
        MusicEntryPrefab.AddComponent<MusicEntry>();
    }

    /// <summary>
    /// condition is the tile value for HIGH_VALUE and 0 for the other types; gameMode is filled for
    /// every achievement, including those whose type ignores it.
    /// </summary>
    static Achievement NewAchievement(string achievementName, AchievementType type, GameMode gameMode, long condition,
        int reward, string description)
    {
        GameObject prefab = Host.NewPrefab(achievementName);
        Achievement achievement = prefab.AddComponent<Achievement>();
        achievement.achievementName = achievementName;
        achievement.description = description;
        achievement.reward = reward;
        achievement.type = type;
        achievement.gameMode = gameMode;
        achievement.condition = condition;
        Achievements.Add(achievement);
        return achievement;
    }

    static void MakeAchievements()
    {
        Achievements = new List<Achievement>();
        // HIGH_VALUE thresholds rise tenfold from 100 to 100000, with rewards of 100, 200, 300 and
        // 500; the "{condition}" placeholder is left in the description text here.
        NewAchievement("Getting Started", AchievementType.HIGH_VALUE, GameMode.STANDARD, 100, 100, "Get a tile worth {condition} points.");
        NewAchievement("Big Numbers", AchievementType.HIGH_VALUE, GameMode.STANDARD, 1000, 200, "Get a tile worth {condition} points.");
        NewAchievement("Huge Numbers", AchievementType.HIGH_VALUE, GameMode.STANDARD, 10000, 300, "Get a tile worth {condition} points.");
        NewAchievement("Astronomical", AchievementType.HIGH_VALUE, GameMode.STANDARD, 100000, 500, "Get a tile worth {condition} points.");
        NewAchievement("Champion", AchievementType.WIN_GAMEMODE, GameMode.STANDARD, 0, 300, "Win a Standard run.");
        NewAchievement("Journey Champion", AchievementType.WIN_GAMEMODE, GameMode.JOURNEY, 0, 400, "Win a Journey run.");
        NewAchievement("Mayhem Champion", AchievementType.WIN_GAMEMODE, GameMode.MAYHEM, 0, 500, "Win a Mayhem run.");
        NewAchievement("Timed Champion", AchievementType.WIN_GAMEMODE, GameMode.MAYHEM_TIMED, 0, 600, "Win a timed Mayhem run.");
        // Matches the City sound skin that MakeSkins creates under source "City".
        NewAchievement("Traffic Enjoyer", AchievementType.WIN_CITY_SFX, GameMode.STANDARD, 0, 200, "Win a run with the City sounds.");
    }

    /// <summary>
    /// Makes a prefab holding a skin of type T with the sprite of the same name as its icon; it
    /// joins no list, which the typed helpers below do.
    /// </summary>
    static T NewSkin<T>(string skinName, string source, bool useDarkColor = false) where T : Skin
    {
        GameObject prefab = Host.NewPrefab(skinName);
        T skin = prefab.AddComponent<T>();
        skin.skinName = skinName;
        skin.source = source;
        skin.icon = UI.Sprite(skinName);
        skin.useDarkColor = useDarkColor;
        return skin;
    }

    static MaterialSkin NewMaterialSkin(string skinName, string source, bool useDarkColor = false)
    {
        MaterialSkin skin = NewSkin<MaterialSkin>(skinName, source, useDarkColor);
        skin.material = UI.Material(skinName);
        MaterialSkins.Add(skin);
        return skin;
    }

    static ParticleSkin NewParticleSkin(string skinName, string source, SkinType skinType)
    {
        ParticleSkin skin = NewSkin<ParticleSkin>(skinName, source);
        skin.skinType = skinType;
        // Every particle skin gets a ParticleController, which SkinManager hands to the block
        // manager, but only sources without "None" get a ParticleSystem child, so "SpawnNone" has
        // nothing to play.
        skin.gameObject.AddComponent<ParticleController>();
        if (!source.Contains("None"))
        {
            UI.Add<ParticleSystem>("Particles", skin.transform);
        }
        ParticleSkins.Add(skin);
        return skin;
    }

    static SoundSkin NewSoundSkin(string skinName, string source)
    {
        SoundSkin skin = NewSkin<SoundSkin>(skinName, source);
        SoundSkins.Add(skin);
        return skin;
    }

    // A skin per UpgradeMonument (City's are the City sounds) and per rank from the second ("Tier<n>").
    static void MakeSkins()
    {
        AllSkins = new List<Skin>();
        MaterialSkins = new List<MaterialSkin>();
        ParticleSkins = new List<ParticleSkin>();
        SoundSkins = new List<SoundSkin>();

        NewMaterialSkin("Standard", "MaterialStandard");
        NewParticleSkin("Standard Smash", "SmashStandard", SkinType.SMASH);
        NewParticleSkin("No Spawn Effect", "SpawnNone", SkinType.SPAWN);
        SoundSkin standardSounds = NewSoundSkin("Standard Sounds", "SoundStandard");
        standardSounds.audioClips = SpawnClips;
        standardSounds.smashAudioClips = SmashClips;

        // Monument material skins alternate in Monuments order, the first using the light colour
        // and the second useDarkColor true, and so on.
        bool dark = false;
        foreach (Monument monument in Monuments)
        {
            if (monument is UpgradeMonument && monument.monumentName != "City")
            {
                NewMaterialSkin(monument.monumentName, monument.monumentName, dark);
                dark = !dark;
            }
        }
        SoundSkin city = NewSoundSkin("City Sounds", "City");
        city.audioClips = Clips("Spawn City ", 3);
        city.smashAudioClips = Clips("Smash City ", 2);

        // Tier2 to Tier8 cycle through spawn, material, smash and sound kinds; Obsidian is the
        // only one of them marked useDarkColor.
        NewParticleSkin("Sparkle", "Tier2", SkinType.SPAWN);
        NewMaterialSkin("Marble", "Tier3");
        NewParticleSkin("Shatter", "Tier4", SkinType.SMASH);
        SoundSkin chimes = NewSoundSkin("Chimes", "Tier5");
        chimes.audioClips = Clips("Spawn Chimes ", 3);
        chimes.smashAudioClips = Clips("Smash Chimes ", 2);
        NewParticleSkin("Embers", "Tier6", SkinType.SPAWN);
        NewMaterialSkin("Obsidian", "Tier7", true);
        NewParticleSkin("Supernova", "Tier8", SkinType.SMASH);

        // Filled last, grouped by kind in this order; each skin made above sits in exactly one
        // typed list, so it appears here once.
        AllSkins.AddRange(MaterialSkins);
        AllSkins.AddRange(ParticleSkins);
        AllSkins.AddRange(SoundSkins);
    }
}
