// Stand-in for UnityEngine's AudioSource (Unity engine, not available here): plays its clip silently for the clip's
// length in unscaled time times pitch (looping if set), pauses, and stops when disabled; time is counted lazily.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private float m_SpatialBlend;

        private bool _playing;
        private bool _paused;
        private float _time;
        private float _stamp;

        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }

        public float pitch
        {
            get => m_Pitch;
            set { Advance(); m_Pitch = value; }
        }

        public bool isPlaying
        {
            get { Advance(); return _playing && !_paused; }
        }

        public void Play()
        {
            if (isActiveAndEnabled)
                StartClip();
            else
                Debug.LogWarning("Can not play a disabled audio source");
        }

        private void StartClip()
        {
            if (m_audioClip == null)
                return;
            if (_playing && _paused)
            {
                UnPause();
                return;
            }
            _playing = true;
            _paused = false;
            _time = 0f;
            _stamp = Time.unscaledTime;
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
            _time = 0f;
        }

        public void Pause()
        {
            Advance();
            if (_playing)
                _paused = true;
        }

        public void UnPause()
        {
            if (!_paused)
                return;
            _paused = false;
            _stamp = Time.unscaledTime;
        }

        private void Advance()
        {
            float now = Time.unscaledTime;
            if (!_playing || _paused)
            {
                _stamp = now;
                return;
            }
            // Negative pitch counts as paused time here; Unity plays the clip backwards.
            _time += (now - _stamp) * Mathf.Max(m_Pitch, 0f);
            _stamp = now;
            float length = m_audioClip != null ? m_audioClip.length : 0f;
            if (_time < length)
                return;
            if (m_Loop && length > 0f)
                _time %= length;
            else
                Stop();
        }

        internal override void OnEngineEnable()
        {
            if (m_PlayOnAwake)
                StartClip();
        }

        internal override void OnEngineDisable()
        {
            Stop();
        }
    }
}
