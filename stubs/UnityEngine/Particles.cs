// Stand-in for Unity's ParticleSystem (UnityEngine). Plain: Play/Stop/Clear only set whether it plays (nothing is drawn).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false; }
        public void Clear() { }
    }
}
