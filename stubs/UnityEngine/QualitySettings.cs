// Stand-in for UnityEngine's QualitySettings and its enums (Unity engine, not available here): the project's quality levels and the values they set, kept only.
namespace UnityEngine
{
    public enum AnisotropicFiltering
    {
        Disable = 0,
        Enable = 1,
        ForceEnable = 2
    }

    public enum ShadowQuality
    {
        Disable = 0,
        HardOnly = 1,
        All = 2
    }

    public enum ShadowResolution
    {
        Low = 0,
        Medium = 1,
        High = 2,
        VeryHigh = 3
    }

    public static class QualitySettings
    {
        private struct Level
        {
            public string Name;
            public int TextureLimit;
            public AnisotropicFiltering Anisotropic;
            public int AntiAliasing;
            public bool SoftParticles;
            public ShadowQuality Shadows;
            public ShadowResolution ShadowResolution;
            public int VSync;
        }

        // The project's levels, with the values of Unity's default levels ("Custom" as "High").
        private static readonly Level[] _levels =
        {
            new Level { Name = "Very Low", TextureLimit = 1, Anisotropic = AnisotropicFiltering.Disable, AntiAliasing = 0, SoftParticles = false, Shadows = ShadowQuality.Disable, ShadowResolution = ShadowResolution.Low, VSync = 0 },
            new Level { Name = "Low", TextureLimit = 0, Anisotropic = AnisotropicFiltering.Disable, AntiAliasing = 0, SoftParticles = false, Shadows = ShadowQuality.Disable, ShadowResolution = ShadowResolution.Low, VSync = 0 },
            new Level { Name = "Medium", TextureLimit = 0, Anisotropic = AnisotropicFiltering.Enable, AntiAliasing = 0, SoftParticles = false, Shadows = ShadowQuality.HardOnly, ShadowResolution = ShadowResolution.Low, VSync = 1 },
            new Level { Name = "High", TextureLimit = 0, Anisotropic = AnisotropicFiltering.Enable, AntiAliasing = 0, SoftParticles = false, Shadows = ShadowQuality.All, ShadowResolution = ShadowResolution.Medium, VSync = 1 },
            new Level { Name = "Very High", TextureLimit = 0, Anisotropic = AnisotropicFiltering.ForceEnable, AntiAliasing = 2, SoftParticles = true, Shadows = ShadowQuality.All, ShadowResolution = ShadowResolution.High, VSync = 1 },
            new Level { Name = "Ultra", TextureLimit = 0, Anisotropic = AnisotropicFiltering.ForceEnable, AntiAliasing = 2, SoftParticles = true, Shadows = ShadowQuality.All, ShadowResolution = ShadowResolution.VeryHigh, VSync = 1 },
            new Level { Name = "Custom", TextureLimit = 0, Anisotropic = AnisotropicFiltering.Enable, AntiAliasing = 0, SoftParticles = false, Shadows = ShadowQuality.All, ShadowResolution = ShadowResolution.Medium, VSync = 1 },
        };

        private const int DefaultLevel = 5;

        private static int _level;
        private static Level[] _values;

        static QualitySettings() { ResetDefaults(); }

        public static string[] names
        {
            get
            {
                var result = new string[_levels.Length];
                for (int i = 0; i < _levels.Length; i++) result[i] = _levels[i].Name;
                return result;
            }
        }

        // Changes go to the current level, as in Unity: switching back to it keeps them.
        public static int masterTextureLimit { get => _values[_level].TextureLimit; set => _values[_level].TextureLimit = value; }
        public static AnisotropicFiltering anisotropicFiltering { get => _values[_level].Anisotropic; set => _values[_level].Anisotropic = value; }
        public static int antiAliasing { get => _values[_level].AntiAliasing; set => _values[_level].AntiAliasing = value; }
        public static bool softParticles { get => _values[_level].SoftParticles; set => _values[_level].SoftParticles = value; }
        public static ShadowQuality shadows { get => _values[_level].Shadows; set => _values[_level].Shadows = value; }
        public static ShadowResolution shadowResolution { get => _values[_level].ShadowResolution; set => _values[_level].ShadowResolution = value; }
        public static int vSyncCount { get => _values[_level].VSync; set => _values[_level].VSync = value; }

        public static int GetQualityLevel() => _level;

        // Switches to the level and its values; an index out of range changes nothing.
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            if (index < 0 || index >= _levels.Length) return;
            // applyExpensiveChanges is ignored, and switching only chooses which stored values the
            // properties read; Unity uses that flag to decide whether costly changes such as
            // anti-aliasing are applied at once.
            _level = index;
        }

        internal static void ResetDefaults()
        {
            _values = (Level[])_levels.Clone();
            _level = DefaultLevel;
        }
    }
}
