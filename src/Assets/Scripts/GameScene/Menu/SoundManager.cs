/*
 * Plays sound effects through child AudioSources and turns 0..1 volume values into decibel mixer
 * parameters. Awake collects the child sources. PlaySound finds the source whose GameObject name
 * equals the Sound enum name and plays a clip on it as a one-shot. For two sounds, the clip is
 * drawn at random from pools that UpdateAudioClips fills from the selected sound skin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
    public AudioMixer audioMixer;

    public List<AudioSource> audioSources = new List<AudioSource>();
    public List<AudioClip> audioClips = new List<AudioClip>();
    public List<AudioClip> smashAudioClips = new List<AudioClip>();
    public static SoundManager instance;

    /// <summary>
    /// Uses 20*log10(v): 1 gives 0 dB, 0.5 about -6 dB and 0.1 gives -20 dB. Zero is handled
    /// separately with -80 dB because Log10(0) is negative infinity. The three setters below work
    /// the same way.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        if (volume == 0)
        {
            audioMixer.SetFloat("MusicVolume", -80f);
        }
        else
        {
            audioMixer.SetFloat("MusicVolume", Mathf.Log10(volume) * 20);
        }
    }

    public void SetMusicMasterVolume(float volume)
    {
        if (volume == 0)
        {
            audioMixer.SetFloat("MusicMasterVolume", -80f);
        }
        else
        {
            audioMixer.SetFloat("MusicMasterVolume", Mathf.Log10(volume) * 20);
        }
    }

    public void SetEffectsVolume(float volume)
    {
        if (volume == 0)
        {
            audioMixer.SetFloat("EffectsVolume", -80f);
        }
        else
        {
            audioMixer.SetFloat("EffectsVolume", Mathf.Log10(volume) * 20);
        }
    }

    public void SetEffectsMasterVolume(float volume)
    {
        if (volume == 0)
        {
            audioMixer.SetFloat("EffectsMasterVolume", -80f);
        }
        else
        {
            audioMixer.SetFloat("EffectsMasterVolume", Mathf.Log10(volume) * 20);
        }
    }


    public void Awake()
    {
        // Every Awake overwrites the static reference, so instance points to the SoundManager that
        // woke last.
        instance = this;

        audioSources = new List<AudioSource>();

        foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
        {
            audioSources.Add(source);
        }
    }

    public void UpdateAudioClips()
    {
        // The selected sound skin replaces both random pools. PlaySound reads them on each call,
        // so the new clips apply from the next sound on.
        SoundSkin soundSkin = (SoundSkin)MenuManager.instance.skinMenu.GetSelectedSkin(SkinType.SOUND);
        audioClips = soundSkin.audioClips;
        smashAudioClips = soundSkin.smashAudioClips;
    }

    public void PlaySound(Sound sound)
    {
        AudioSource source = GetAudioSource(sound);

        if (source == null)
        {
            Debug.LogError("! AudioSource not found: " + sound);
            return;
        }

        AudioClip clip = source.clip;

        // SMASH and BLOCK_SPAWN draw a random clip from the skin pools, which must not be empty.
        // The integer Range excludes its upper bound, so every index can be picked. All other
        // sounds use the clip assigned to their source.
        if (sound == Sound.SMASH)
        {
            clip = smashAudioClips[UnityEngine.Random.Range(0, smashAudioClips.Count)];
        }
        else if (sound == Sound.BLOCK_SPAWN)
        {
            clip = audioClips[UnityEngine.Random.Range(0, audioClips.Count)];
        }
        source.PlayOneShot(clip);
    }

    /// <summary>
    /// Enum.Parse is case-sensitive and throws on a name that isn't in Sound. This overload never
    /// randomizes and always plays the source's assigned clip.
    /// </summary>
    public void PlaySound(string soundString)
    {
        Sound sound = (Sound)Enum.Parse(typeof(Sound), soundString);
        AudioSource source = GetAudioSource(sound);
        AudioClip clip = source.clip;
        source.PlayOneShot(clip);
    }

    /// <summary>
    /// Compares the exact GameObject name with the enum name; the first matching child wins, and
    /// null is returned if none matches.
    /// </summary>
    public AudioSource GetAudioSource(Sound sound)
    {
        foreach (AudioSource source in audioSources)
        {
            if (source.name == sound.ToString())
            {
                return source;
            }
        }

        return null;
    }
}
