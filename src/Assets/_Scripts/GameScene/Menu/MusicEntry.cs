using UnityEngine;
using UnityEngine.Audio;

// One playing piece of music (MusicManager makes one per music that plays at the same time).
public class MusicEntry : MonoBehaviour
{
    private AudioSource audioSource;

    private AudioMixerGroup reverbGroup;

    private bool inUse;

    void Awake()
    {
        FindAudioSource();
    }

    private void FindAudioSource()
    {
        if (audioSource != null)
        {
            return;
        }

        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public bool IsInUse()
    {
        return inUse;
    }

    public void Play(MusicEvent musicEvent)
    {
        FindAudioSource();
        LeanTween.cancel(gameObject);
        ReleaseReverbGroup();

        inUse = true;

        MusicManager musicManager = MusicManager.instance;
        reverbGroup = musicManager.GetAvailableReverbGroup();
        if (reverbGroup != null)
        {
            musicManager.musicGroupIsUsed[musicManager.musicVolumeReverbGroups.IndexOf(reverbGroup)] = true;
            musicManager.audioMixer.SetFloat(reverbGroup.name, -80f);
        }
        audioSource.outputAudioMixerGroup = reverbGroup;

        audioSource.volume = musicEvent.volume;
        audioSource.clip = musicEvent.musicStart;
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

    // Fades the music out over time seconds, then stops it; reverb: the reverb of its mixer group swells meanwhile.
    public void StopFade(float time, bool reverb)
    {
        FindAudioSource();
        LeanTween.cancel(gameObject);

        AudioMixerGroup group = reverbGroup;
        AudioMixer audioMixer = MusicManager.instance.audioMixer;
        float startVolume = audioSource.volume;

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
        int index = musicManager.musicVolumeReverbGroups.IndexOf(reverbGroup);
        if (index >= 0)
        {
            musicManager.musicGroupIsUsed[index] = false;
        }
        reverbGroup = null;
    }
}
