// Stand-in for UnityEngine.Audio's AudioMixer (Unity engine, not available here): keeps its exposed float parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();
        private readonly Dictionary<string, AudioMixerGroup> _groups = new Dictionary<string, AudioMixerGroup>();

        // Exists only for the example: Unity makes mixers as assets. Each exposed parameter starts at 0 dB.
        public AudioMixer(string name, params string[] exposedParameters)
        {
            this.name = name;
            foreach (string parameter in exposedParameters)
                _parameters[parameter] = 0f;
        }

        public bool GetFloat(string name, out float value)
        {
            return _parameters.TryGetValue(name, out value);
        }

        public bool SetFloat(string name, float value)
        {
            if (!_parameters.ContainsKey(name))
                return false;
            _parameters[name] = value;
            return true;
        }

        // The stand-in has no group layout: each path names one group of this mixer.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!_groups.TryGetValue(subPath, out AudioMixerGroup group))
                _groups[subPath] = group = new AudioMixerGroup(this, subPath);
            return new[] { group };
        }
    }
}
