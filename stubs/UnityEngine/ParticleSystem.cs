// Stand-in for UnityEngine's ParticleSystem (Unity engine, not available here): once played it is playing for
// main.duration seconds of scaled time, or until stopped if main.loop; it stops when deactivated. No particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Looping = true;

        private bool _playing;
        private float _startTime;

        public MainModule main => new MainModule(this);

        public bool isPlaying
        {
            get
            {
                if (_playing && !m_Looping && Time.time - _startTime >= m_Duration)
                    _playing = false;
                return _playing;
            }
        }

        public void Play()
        {
            if (isPlaying)
                return;
            _playing = true;
            _startTime = Time.time;
        }

        public void Stop()
        {
            _playing = false;
        }

        internal override void OnEngineDisable()
        {
            Stop();
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float duration { get => _system.m_Duration; set => _system.m_Duration = value; }
            public bool loop { get => _system.m_Looping; set => _system.m_Looping = value; }
        }
    }
}
