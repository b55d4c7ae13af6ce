// Stand-in for UnityEngine.Audio's AudioMixer (Unity engine, not available here): keeps its exposed float parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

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
    }
}
