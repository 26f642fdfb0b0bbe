/*
 * Builds the game's content in code and exposes it through static lists. RegisterResources first
 * runs the Make builders that fill these lists. It then registers each monument, achievement and
 * skin game object with Host under the resource paths where loaders look for them, e.g.
 * AchievementManager loads "Achievements". The builders must run before the registration loops,
 * which read the lists they fill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

// The game's data (what the project's asset files would hold), made in code.
public static partial class GameData
{
    public static List<Upgrade> StartingUpgrades, ShopUpgrades, CurseUpgrades, CurseEffects, BlessingEffects;
    public static List<ShopUpgrade> ShopTiers;
    public static List<RelicUpgrade> Relics;

    public static List<CostInterval> CostIntervals, CostIntervalsEasy;
    public static List<Rank> Ranks;

    public static MusicEvent StartMusic, MainMenuMusic, ChooseRelicMusic, ChoosePathMusic, LoseGameMusic,
        WinGameMusic, WinGameChooseRelicMusic, ChoosePortalMusic;
    public static List<AudioClip> SpawnClips, SmashClips;
    public static AudioMixer Mixer;
    public static GameObject MusicEntryPrefab;

    public static List<Monument> Monuments;
    public static List<Achievement> Achievements;
    public static List<MaterialSkin> MaterialSkins;
    public static List<ParticleSkin> ParticleSkins;
    public static List<SoundSkin> SoundSkins;
    public static List<Skin> AllSkins;

    /// <summary>
    /// Clips by name, filled on demand by Clip.
    /// </summary>
    static Dictionary<string, AudioClip> clips;

    public static void RegisterResources()
    {
        MakeSounds();
        MakeNumbers();
        MakeUpgrades();
        MakeMonuments();
        MakeAchievements();
        MakeSkins();

        foreach (Monument monument in Monuments)
        {
            Host.RegisterResource("Monuments", monument.gameObject);
        }
        foreach (Achievement achievement in Achievements)
        {
            Host.RegisterResource("Achievements", achievement.gameObject);
        }
        foreach (MaterialSkin skin in MaterialSkins)
        {
            Host.RegisterResource("Skins/MaterialSkins", skin.gameObject);
        }
        foreach (ParticleSkin skin in ParticleSkins)
        {
            Host.RegisterResource("Skins/ParticleSkins", skin.gameObject);
        }
        foreach (SoundSkin skin in SoundSkins)
        {
            Host.RegisterResource("Skins/SoundSkins", skin.gameObject);
        }
    }

    public static AudioClip Clip(string name)
    {
        // clips must be assigned before the first call, since TryGetValue is called on it
        // directly.
        if (!clips.TryGetValue(name, out AudioClip clip))
        {
            // An unknown name gets a one-sample, one-channel, 44100 Hz clip with that name, cached
            // so later calls return the same object.
            clip = AudioClip.Create(name, 1, 1, 44100, false);
            clips[name] = clip;
        }
        return clip;
    }

    public static RelicUpgrade GetRelic(RelicType relicType)
    {
        // First relic of the given type, or null when none matches.
        return Relics.Find(r => r.relicType == relicType);
    }
}
