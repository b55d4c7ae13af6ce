// Stand-in for UnityEngine.Audio's AudioMixerGroup (Unity engine, not available here): a named group of a mixer, routes nothing.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup(AudioMixer mixer, string name)
        {
            audioMixer = mixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get; }
    }
}
