// Stand-in for Unity's ParticleSystem (UnityEngine). Plain: nothing is drawn, so Play and Clear have nothing to do.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play(bool withChildren = true) { }
        public void Clear() { }
    }
}
