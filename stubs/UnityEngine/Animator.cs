// Stand-in for UnityEngine's Animator (Unity engine, not available here): keeps the parameters set on it; animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out float value) ? value : 0f;
        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;

        // No state machine consumes it here: a trigger stays set (GetBool reads it, as Unity does for a trigger).
        public void SetTrigger(string name) => _bools[name] = true;
    }
}
