// Stand-in for Unity's AudioSource and AudioClip (UnityEngine). Plain: nothing is heard; playing prints "[sound] <clip name>".
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        [NoClone] bool playing;

        void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }

        /// <summary>
        /// Only prints the clip name; no clip ever ends, so playing holds until Stop, unlike Unity.
        /// </summary>
        public void Play() { playing = true; Print(clip); }
        public void PlayOneShot(AudioClip c) => Print(c);
        public void Stop() => playing = false;
        static void Print(AudioClip c) => Console.WriteLine("[sound] " + (c != null ? c.name : ""));
    }
}
