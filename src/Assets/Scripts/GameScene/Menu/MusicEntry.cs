/*
 * Plays one MusicEvent on this object's AudioSource, routed through a reverb mixer group borrowed
 * from MusicManager and marked taken in musicGroupIsUsed at that group's index in
 * musicVolumeReverbGroups. Play starts the intro clip and schedules the switch to the loop clip.
 * StopFade fades the volume to zero, optionally raising the group's reverb, then stops the source,
 * hands the group back and clears inUse. Both methods first cancel this object's tweens, so a loop
 * switch or fade left from an earlier call does not run after a new one.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicEntry : MonoBehaviour
{
    private AudioSource audioSource;

    private AudioMixerGroup reverbGroup;

    private bool inUse;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public bool IsInUse()
    {
        return inUse;
    }

    public void Play(MusicEvent musicEvent)
    {
        LeanTween.cancel(gameObject);
        // Gives back any group still held from an earlier Play before borrowing, so a replay does
        // not leave its old group marked as taken.
        ReleaseReverbGroup();

        inUse = true;

        MusicManager musicManager = MusicManager.instance;
        reverbGroup = musicManager.GetAvailableReverbGroup();
        if (reverbGroup != null)
        {
            musicManager.musicGroupIsUsed[musicManager.musicVolumeReverbGroups.IndexOf(reverbGroup)] = true;
            // The group's mixer value is addressed by the group's own name; -80 dB starts the
            // reverb muted, and StopFade raises it toward 0.
            musicManager.audioMixer.SetFloat(reverbGroup.name, -80f);
        }
        // Null when no group is free, and the source then plays without a mixer group.
        audioSource.outputAudioMixerGroup = reverbGroup;

        audioSource.volume = musicEvent.volume;
        audioSource.clip = musicEvent.musicStart;
        // Without a loop clip the intro loops by itself; otherwise it plays once, and the delayed
        // call swaps in the loop after the intro's length, e.g. at 12 s for a 12 s intro.
        audioSource.loop = musicEvent.musicLoop == null;
        audioSource.Play();

        if (musicEvent.musicLoop != null)
        {
            LeanTween.delayedCall(gameObject, musicEvent.musicStart.length, () =>
            {
                audioSource.clip = musicEvent.musicLoop;
                audioSource.loop = true;
                audioSource.Play();
            });
        }
    }

    // reverb: the reverb of its mixer group swells while it fades.
    public void StopFade(float time, bool reverb)
    {
        LeanTween.cancel(gameObject);

        // Captured before the tween because completion calls ReleaseReverbGroup, which sets
        // reverbGroup to null.
        AudioMixerGroup group = reverbGroup;
        AudioMixer audioMixer = MusicManager.instance.audioMixer;
        float startVolume = audioSource.volume;

        // One 0..1 ratio drives volume and reverb together, e.g. from volume 0.8 at val 0.5 the
        // volume is 0.4 and the reverb -40 dB.
        LeanTween.value(gameObject, 0f, 1f, time).setOnUpdate((float val) =>
        {
            audioSource.volume = Mathf.Lerp(startVolume, 0f, val);
            if (reverb && group != null)
            {
                audioMixer.SetFloat(group.name, Mathf.Lerp(-80f, 0f, val));
            }
        }).setOnComplete(() =>
        {
            audioSource.Stop();
            ReleaseReverbGroup();
            inUse = false;
        });
    }

    private void ReleaseReverbGroup()
    {
        if (reverbGroup == null)
        {
            return;
        }

        MusicManager musicManager = MusicManager.instance;
        musicManager.musicGroupIsUsed[musicManager.musicVolumeReverbGroups.IndexOf(reverbGroup)] = false;
        reverbGroup = null;
    }
}
