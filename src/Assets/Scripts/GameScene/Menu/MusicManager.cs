/*
 * Keeps one music controller alive across scene loads and changes or cross-fades the music in
 * response to game events. PlayMusic takes an idle MusicEntry from a pool, creating one from the
 * prefab if every entry is busy, and makes it mainMusicEntry. StopFadeMusic fades that entry out
 * and clears it. Both methods cancel every pending LeanTween call on this object, so the most
 * recent music request replaces any track change that was scheduled earlier. OnChangeScene removes
 * the event handlers and blocks PlayMusic, and OnSceneWasChanged adds the handlers back 0.1 s
 * after the next scene loads. Several handlers also set the exposed low-pass parameters on the
 * mixer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// The entry that counts as the current track. PlayMusic sets it, and StopFadeMusic fades it
    /// and sets it back to null.
    /// </summary>
    public MusicEntry mainMusicEntry;
    public GameObject musicEntryPrefab;
    public MusicEvent startMusicEvent;
    public MusicEvent mainMenuMusicEvent;
    public MusicEvent chooseRelicMusicEvent;
    public MusicEvent choosePathMusicEvent;
    public MusicEvent loseGameMusicEvent;
    public MusicEvent winGameMusicEvent;
    public MusicEvent winGameChooseRelicMusicEvent;
    public MusicEvent choosePortalMusicEvent;
    /// <summary>
    /// Pool of entries, each created as a child of this object. The pool only grows, because an
    /// idle entry is always reused before a new one is made.
    /// </summary>
    public List<MusicEntry> musicEntries = new List<MusicEntry>();
    public List<AudioMixerGroup> musicVolumeReverbGroups;
    /// <summary>
    /// Parallel to musicVolumeReverbGroups: index i tells whether group i is taken. Awake adds one
    /// false for each group.
    /// </summary>
    public List<bool> musicGroupIsUsed;

    /// <summary>
    /// Set by OnChangeScene and cleared when the next scene has loaded. While it is true, PlayMusic
    /// returns without playing, so a delayed music call that fires during the transition is
    /// dropped.
    /// </summary>
    bool sceneTransitioning = false;

    public AudioMixer audioMixer;
    public static MusicManager instance;
    public void Awake()
    {
        // Singleton guard. A second copy destroys itself and returns before it subscribes to
        // sceneLoaded, so only the first instance survives scene loads and reacts to them.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        // Nothing in this class removes this subscription, so the surviving instance keeps the
        // handler for its whole lifetime.
        SceneManager.sceneLoaded += OnSceneWasChanged;

        // Each lookup takes the first group whose name matches, and indexing [0] throws if the
        // mixer has no such group.
        musicVolumeReverbGroups = new List<AudioMixerGroup>
        {
            audioMixer.FindMatchingGroups("MusicReverbVolume1")[0],
            audioMixer.FindMatchingGroups("MusicReverbVolume2")[0],
            audioMixer.FindMatchingGroups("MusicReverbVolume3")[0],
            audioMixer.FindMatchingGroups("MusicReverbVolume4")[0]
        };

        musicGroupIsUsed = new List<bool>();
        for (int i = 0; i < musicVolumeReverbGroups.Count; i++)
        {
            musicGroupIsUsed.Add(false);
        }
    }

    public void Start()
    {
        // These subscriptions cover the first scene only; later scenes get theirs in
        // OnSceneWasChanged. The dice-selection handlers are added only there, so they are not
        // active until a scene change has happened.
        GameEvents.instance.OnSpawnBlocksFinished += OnSpawnBlocksFinished;
        GameEvents.instance.OnBlockActivated += OnBlockActivated;
        GameEvents.instance.OnLoseGame += OnLoseGame;
        GameEvents.instance.OnChangeScene += OnChangeScene;
    }

    /// <summary>
    /// Scans in list order and returns the first group whose flag is false, or null when every flag
    /// is true.
    /// </summary>
    public AudioMixerGroup GetAvailableReverbGroup()
    {
        for (int i = 0; i < musicVolumeReverbGroups.Count; i++)
        {
            if (musicGroupIsUsed[i] == false)
            {
                return musicVolumeReverbGroups[i];
            }
        }

        return null;
    }

    /// <summary>
    /// The first entry that reports it is not in use is returned. A new entry is instantiated only
    /// when all pooled entries are busy, for example while an old entry is still fading out.
    /// </summary>
    public MusicEntry GetAvailableMusicEntry()
    {
        foreach (MusicEntry entry in musicEntries)
        {
            if (entry.IsInUse() == false)
            {
                return entry;
            }
        }

        MusicEntry newEntry = Instantiate(musicEntryPrefab, transform).GetComponent<MusicEntry>();
        musicEntries.Add(newEntry);

        return newEntry;
    }

    public void StopFadeMusic(float time, bool reverb)
    {
        // Cancelling all tweens on this object also drops any delayed PlayMusic or sound call that
        // the event handlers scheduled, so a newer stop overrides an older scheduled track.
        LeanTween.cancel(gameObject);
        if (mainMusicEntry == null) return;
        mainMusicEntry.StopFade(time, reverb);
        mainMusicEntry = null;
    }

    public void PlayMusic(MusicEvent musicEvent)
    {
        if (sceneTransitioning)
        {
            return;
        }

        if (musicEvent == null)
        {
            Debug.LogError("! Galretro: musicEvent is null. Can't play.");
            return;
        }

        if (musicEvent.musicStart == null)
        {
            Debug.LogError("! Galretro: musicStart of this musicEvent is null. Can't play.");
            return;
        }

        // Same cancel as in StopFadeMusic: starting a track discards any delayed track change that
        // is still pending.
        LeanTween.cancel(gameObject);

        MusicEntry entry = GetAvailableMusicEntry();

        // The previous main entry is not stopped here. Callers fade it first with StopFadeMusic;
        // if they don't, it keeps playing beside the new one.
        mainMusicEntry = entry;

        entry.Play(musicEvent);
    }

    public void OnStartDiceFaceSelection(Upgrade upgrade)
    {
        // The low cutoff muffles the music while a dice face is being chosen. The 22000 cutoff
        // below leaves the music effectively unfiltered.
        audioMixer.SetFloat("MusicLowPassDice", 500);
    }

    public void OnFinishDiceFaceSelection()
    {
        audioMixer.SetFloat("MusicLowPassDice", 22000);
    }

    public void OnBlockActivated(Block block)
    {
        if (block is YellowBlock)
        {
            YellowBlock yellowBlock = (YellowBlock)block;

            // This is read before the rarity check, so nextMonuments must hold at least one entry
            // whenever a yellow block is activated.
            Monument nextMonument = GameManager.instance.monumentManager.nextMonuments[0];

            // Win path: fade out over 1 s and play the win sound now, then the unlock sound at
            // 5.05 s and the win music at 6 s. Any PlayMusic or StopFadeMusic call in that window
            // cancels both delayed calls.
            if (yellowBlock.monument.rarity == Rarity.UNACCESSIBLE)
            {
                StopFadeMusic(1f, true);
                LeanTween.delayedCall(gameObject, 5.05f, () =>
                {
                    GameManager.instance.soundManager.PlaySound(Sound.NEW_GAMEMODE_UNLOCKED);
                });
                LeanTween.delayedCall(gameObject, 6f, () =>
                {
                    PlayMusic(winGameMusicEvent);
                });
                GameManager.instance.soundManager.PlaySound(Sound.WIN_GAME);
            }
            else if (nextMonument is UpgradeMonument)
            {
                UpgradeMonument nextUpgradeMonument = (UpgradeMonument)nextMonument;

                StopFadeMusic(1f, true);
                // Choosing a relic plays the portal sound and waits 2 s before starting the next
                // monument's music; other choices switch the music at once.
                if (yellowBlock.monument.rarity == Rarity.RELIC)
                {
                    GameManager.instance.soundManager.PlaySound(Sound.OPEN_PORTAL);
                    LeanTween.delayedCall(gameObject, 2f, () =>
                    {
                        PlayMusic(nextUpgradeMonument.musicEvent);
                    });
                }
                else
                {
                    PlayMusic(nextUpgradeMonument.musicEvent);
                }
            }

            // Runs for every yellow block, the win case included. It reopens the low-pass that
            // OnSpawnBlocksFinished lowers to 500 for ordinary relic choices.
            GameManager.instance.soundManager.PlaySound(Sound.CONFIRM_RELIC);
            audioMixer.SetFloat("MusicLowPass", 22000);
        }
        if (block is SplitBlock)
        {
            SplitBlock splitBlock = (SplitBlock)block;
            StopFadeMusic(1f, true);

            // Throws if the split block's monument is not an UpgradeMonument.
            MusicEvent nextMusicEvent = ((UpgradeMonument)splitBlock.monument).musicEvent;
            // A zero delay hands the call to LeanTween's next update instead of running it inline.
            LeanTween.delayedCall(gameObject, 0f, () =>
            {
                PlayMusic(nextMusicEvent);
            });
            GameManager.instance.soundManager.PlaySound(Sound.CONFIRM_PATH);
            audioMixer.SetFloat("MusicLowPass", 22000);
        }
    }

    /// <summary>
    /// Only the last block in the list decides the music, so blocks must not be empty. The
    /// unaccessible rarity plays the win-relic music, relic rarity plays the portal music and any
    /// other yellow block only muffles the current track. A split block plays the path music.
    /// </summary>
    public void OnSpawnBlocksFinished(List<Block> blocks, Block lastBlock, bool isGenerating)
    {
        if (blocks[blocks.Count - 1].canBeChosen)
        {
            if (blocks[blocks.Count - 1] is YellowBlock)
            {
                YellowBlock yellowBlock = (YellowBlock)blocks[blocks.Count - 1];

                GameManager.instance.soundManager.PlaySound(Sound.CHOOSE_RELIC);
                if (yellowBlock.monument.rarity == Rarity.UNACCESSIBLE)
                {
                    StopFadeMusic(1f, true);
                    PlayMusic(winGameChooseRelicMusicEvent);
                }
                else if (yellowBlock.monument.rarity == Rarity.RELIC)
                {
                    StopFadeMusic(1f, true);
                    PlayMusic(choosePortalMusicEvent);
                }
                else
                {
                    audioMixer.SetFloat("MusicLowPass", 500);
                }
            }
            else if (blocks[blocks.Count - 1] is SplitBlock)
            {
                StopFadeMusic(1f, true);
                GameManager.instance.soundManager.PlaySound(Sound.CHOOSE_PATH);
                PlayMusic(choosePathMusicEvent);
            }
        }
    }

    public void OnLoseGame(bool isSurrender)
    {
        // Fades out over 1.5 s and starts the lose music at 2 s, leaving 0.5 s of silence.
        StopFadeMusic(1.5f, true);
        LeanTween.delayedCall(gameObject, 2f, () =>
        {
            PlayMusic(loseGameMusicEvent);
        });
    }

    /// <summary>
    /// Removes every handler, the dice handlers included, so none of them runs until
    /// OnSceneWasChanged adds them back. Music requests are blocked until then.
    /// </summary>
    public void OnChangeScene(Scene newScene, Scene oldScene)
    {
        GameEvents.instance.OnSpawnBlocksFinished -= OnSpawnBlocksFinished;
        GameEvents.instance.OnBlockActivated -= OnBlockActivated;
        GameEvents.instance.OnLoseGame -= OnLoseGame;
        GameEvents.instance.OnChangeScene -= OnChangeScene;
        GameEvents.instance.OnStartDiceFaceSelection -= OnStartDiceFaceSelection;
        GameEvents.instance.OnFinishDiceFaceSelection -= OnFinishDiceFaceSelection;

        sceneTransitioning = true;
    }

    /// <summary>
    /// Unblocks music at once but waits 0.1 s before touching GameEvents.instance. It then
    /// resubscribes, resets all three low-pass cutoffs to 22000 and fades out whatever was playing.
    /// </summary>
    public void OnSceneWasChanged(Scene scene, LoadSceneMode mode)
    {
        sceneTransitioning = false;

        LeanTween.delayedCall(gameObject, 0.1f, () =>
        {
            GameEvents.instance.OnSpawnBlocksFinished += OnSpawnBlocksFinished;
            GameEvents.instance.OnBlockActivated += OnBlockActivated;
            GameEvents.instance.OnLoseGame += OnLoseGame;
            GameEvents.instance.OnChangeScene += OnChangeScene;
            GameEvents.instance.OnStartDiceFaceSelection += OnStartDiceFaceSelection;
            GameEvents.instance.OnFinishDiceFaceSelection += OnFinishDiceFaceSelection;
            audioMixer.SetFloat("MusicLowPassSettings", 22000);
            audioMixer.SetFloat("MusicLowPassDice", 22000);
            audioMixer.SetFloat("MusicLowPass", 22000);
            StopFadeMusic(1f, true);

            // Only the scene with build index 1 gets the start music, 1 s after resubscribing,
            // which is about 1.1 s after the load.
            if (scene.buildIndex == 1)
            {
                LeanTween.delayedCall(gameObject, 1f, () =>
                {
                    PlayMusic(startMusicEvent);
                });
            }
        });
    }
}
