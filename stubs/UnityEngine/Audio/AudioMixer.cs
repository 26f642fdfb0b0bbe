// Stand-in for Unity's audio mixer (UnityEngine.Audio). Plain: a mixer keeps its exposed float values and named groups; nothing is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);

        /// The groups whose name contains `subPath`; a group of exactly that name is made on first ask.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            bool exact = false;
            var found = new List<AudioMixerGroup>();
            foreach (AudioMixerGroup g in groups)
            {
                if (!g.name.Contains(subPath)) continue;
                found.Add(g);
                if (g.name == subPath) exact = true;
            }
            if (!exact)
            {
                var g = new AudioMixerGroup { name = subPath, audioMixer = this };
                groups.Add(g);
                found.Insert(0, g);
            }
            return found.ToArray();
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }
}
