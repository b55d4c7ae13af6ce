// Stand-in for UnityEngine's Screen and Resolution (Unity engine, not available here): a fixed list of display modes and the current one.
using System;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        private static readonly Resolution[] _resolutions =
        {
            new Resolution { width = 800, height = 600, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1366, height = 768, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        private static Resolution _current;

        static Screen() { ResetDefaults(); }

        public static Resolution[] resolutions => (Resolution[])_resolutions.Clone();

        public static int width => _current.width;
        public static int height => _current.height;
        public static bool fullScreen { get; set; }

        // The display's mode: the window's when full screen, else the desktop's (the largest).
        public static Resolution currentResolution => fullScreen ? _current : _resolutions[_resolutions.Length - 1];

        // Takes the largest listed mode that fits in width x height (the smallest if none fits).
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Resolution chosen = _resolutions[0];
            foreach (Resolution r in _resolutions)
                if (r.width <= width && r.height <= height && r.width * r.height >= chosen.width * chosen.height)
                    chosen = r;
            _current = chosen;
            fullScreen = fullscreen;
        }

        // Engine side: the state of a freshly started player (also the cursor's).
        internal static void ResetDefaults()
        {
            _current = _resolutions[_resolutions.Length - 1];
            fullScreen = true;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
    }
}
