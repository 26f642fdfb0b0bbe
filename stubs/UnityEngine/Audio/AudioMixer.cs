// Stand-in for Unity's audio mixer (UnityEngine.Audio). Plain: a mixer keeps its exposed float values and the groups it is given; nothing is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);

        public AudioMixerGroup[] FindMatchingGroups(string subPath) => groups.FindAll(g => g.name.Contains(subPath)).ToArray();
    }

    public class AudioMixerGroup : Object { }
}
