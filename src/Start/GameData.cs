using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

// The game's data (what the project's asset files would hold), made in code.
//
// GameData.RegisterResources() (called by Game.Register) makes every asset below ONCE per registration and registers
// the Resources folders. The assets live outside the scenes (ScriptableObjects and Host.NewPrefab prefabs), so they
// last across scene loads; the scene builders only read these members and put them into serialized fields.
//
// Members (type: which scene field it is for)
// ---- Upgrades (ScriptableObjects; see GameDataUpgrades.cs) ----
//   StartingUpgrades  List<Upgrade>       UpgradeManager.startingUpgrades: unlocked when a run starts (LIGHT/DARK TILE_ADD 1,
//                                         LIGHT/DARK TILE_CHANCE_ADD 0.5 = the normal tiles worth 1, half light half dark)
//   ShopUpgrades      List<Upgrade>       UpgradeManager.shopUpgradePool: the pool the shop offers (the kinds ShopEntry describes; shopLevel 0..3 =
//                                         the shop tier from which it is offered; LIGHT/DARK twins for GetMirrorUpgrade)
//   ShopTiers         List<ShopUpgrade>   UpgradeManager.allShopUpgrades: shop tiers 1..3 (shopLevel, cost, linkedUpgrades
//                                         unlocked when the tier is bought)
//   Relics            List<RelicUpgrade>  one per RelicType (the yellow blocks of the UpgradeMonuments offer them)
//   GetRelic(type)    RelicUpgrade        one of Relics by type
//   CurseUpgrades     List<Upgrade>       UpgradeManager.curseUpgrades (index = tier): TILE_CHANCE_ADD of tileType CURSE or
//                                         BLESSING (value = the tile chance, MAYHEM modes)
//   CurseEffects      List<Upgrade>       UpgradeManager.curseEffects: what a curse tile holds (CurseTile.upgrade; bad: negative TILE_ADD ...)
//   BlessingEffects   List<Upgrade>       UpgradeManager.blessingEffects: what a blessing tile holds (good: TILE_ADD, TILE_MULTIPLY ...)
// ---- Numbers ----
//   CostIntervals     List<CostInterval>  RollManager.costIntervals (NORMAL), Shop.costIntervals
//   CostIntervalsEasy List<CostInterval>  RollManager.costIntervalsEasy (EASY)
//   Ranks             List<Rank>          AccountManager.ranks (both scenes); Rank n+1's skin is "Tier<n+1>"
// ---- Music and sound ----
//   StartMusic, MainMenuMusic, ChooseRelicMusic, ChoosePathMusic, LoseGameMusic, WinGameMusic,
//   WinGameChooseRelicMusic, ChoosePortalMusic   MusicEvent   the MusicManager fields of the same names
//                                         (startMusicEvent, mainMenuMusicEvent, ...); each monument has its own musicEvent
//   SoundClip(Sound)  AudioClip           the clip of the AudioSource child named after the Sound (SoundManager)
//   SpawnClips, SmashClips List<AudioClip> SoundManager.audioClips / smashAudioClips (= the "SoundStandard" skin's)
//   Clip(name)        AudioClip           a named blank clip, made once per name
//   NewMusicEvent(name) MusicEvent        a new MusicEvent with a blank musicStart clip (monuments use it)
//   Mixer             AudioMixer          the one mixer: MusicManager.audioMixer, SoundManager.audioMixer, AudioSource groups
//   MusicEntryPrefab  GameObject          MusicManager.musicEntryPrefab (prefab: AudioSource + MusicEntry)
// ---- Resources (registered by RegisterResources) ----
//   Monuments         List<Monument>      "Monuments" (prefabs, see GameDataMonuments.cs): UpgradeMonuments (yellow blocks
//                                         offering relics: Temple, Garden, City, Harbor, Observatory, Library, Forge,
//                                         Citadel), the RELIC one "Portal", the SplitMonuments "Crossroads" and "Fork" (two
//                                         SplitBlocks), the last one "Ending" of rarity UNACCESSIBLE
//   StandardMonumentEntries List<MonumentEntry> MonumentManager.standardMonumentEntries (Ending at 1500)
//   MayhemMonumentEntries   List<MonumentEntry> MonumentManager.mayhemMonumentEntries (Ending at 2500)
//   JourneyMonumentEntries  List<MonumentEntry> GameModeManager.journeyMonumentEntries (Ending at 2500)
//   GetMonument(name) Monument            one of Monuments by monumentName
//   Achievements      List<Achievement>   "Achievements" (prefabs): high tile values, WIN_GAMEMODE per mode, WIN_CITY_SFX
//   MaterialSkins     List<MaterialSkin>  "Skins/MaterialSkins" (MaterialStandard, one per UpgradeMonument but City, Tier3, Tier7)
//   ParticleSkins     List<ParticleSkin>  "Skins/ParticleSkins" (SmashStandard, SpawnNone, Tier2, Tier4, Tier6, Tier8)
//   SoundSkins        List<SoundSkin>     "Skins/SoundSkins" (SoundStandard, City, Tier5)
//                                         (source = the unlock key: "Tier<n>" = reaching Rank n, a monument's name = reaching
//                                         it, "City" comes with the City monument; the loadout shows the hint from it)
//   AllSkins          List<Skin>          all of the above (SkinMenu.allSkins; one SkinEntry each in the loadout)
// ---- Shared builder for a block's parts (monument blocks here, BlockManager's block prefabs in GameScene) ----
//   AddBlockParts(Block block)            gives a Block object its parts and sets its fields: "Model" (MeshRenderer, the
//                                         `model`), "Ground" (`groundModel`), "Icon" (MeshRenderer, `iconPlane`), "Tooltip"
//                                         (TooltipTrigger + BoxCollider; none on a NormalBlock), a TextMeshPro "Value" for NormalBlock/PurpleBlock
//                                         (`valueText`), "Outline" for YellowBlock (`outline`), a BoxCollider on the block.
//   BlockPrefab<T>(name)                  a prefab (Host.NewPrefab) with a T : Block and its parts.
public static partial class GameData
{
    public static List<Upgrade> StartingUpgrades = new List<Upgrade>();
    public static List<Upgrade> ShopUpgrades = new List<Upgrade>();
    public static List<ShopUpgrade> ShopTiers = new List<ShopUpgrade>();
    public static List<RelicUpgrade> Relics = new List<RelicUpgrade>();
    public static List<Upgrade> CurseUpgrades = new List<Upgrade>();
    public static List<Upgrade> CurseEffects = new List<Upgrade>();
    public static List<Upgrade> BlessingEffects = new List<Upgrade>();

    public static List<CostInterval> CostIntervals = new List<CostInterval>();
    public static List<CostInterval> CostIntervalsEasy = new List<CostInterval>();
    public static List<Rank> Ranks = new List<Rank>();

    public static MusicEvent StartMusic, MainMenuMusic, ChooseRelicMusic, ChoosePathMusic, LoseGameMusic,
        WinGameMusic, WinGameChooseRelicMusic, ChoosePortalMusic;
    public static List<AudioClip> SpawnClips = new List<AudioClip>();
    public static List<AudioClip> SmashClips = new List<AudioClip>();
    public static AudioMixer Mixer;
    public static GameObject MusicEntryPrefab;

    public static List<Monument> Monuments = new List<Monument>();
    public static List<Achievement> Achievements = new List<Achievement>();
    public static List<MaterialSkin> MaterialSkins = new List<MaterialSkin>();
    public static List<ParticleSkin> ParticleSkins = new List<ParticleSkin>();
    public static List<SoundSkin> SoundSkins = new List<SoundSkin>();
    public static List<Skin> AllSkins = new List<Skin>();

    static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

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
        if (!clips.TryGetValue(name, out AudioClip clip))
        {
            clip = UI.Clip(name);
            clips[name] = clip;
        }
        return clip;
    }

    public static AudioClip SoundClip(Sound sound)
    {
        return Clip(sound.ToString());
    }

    public static RelicUpgrade GetRelic(RelicType relicType)
    {
        return Relics.Find(r => r.relicType == relicType);
    }

    public static Monument GetMonument(string monumentName)
    {
        return Monuments.Find(m => m.monumentName == monumentName);
    }
}
