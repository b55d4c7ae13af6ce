// Stand-in for UnityEngine's Application (Unity engine, not available here): persistentDataPath from EngineHost, targetFrameRate, Quit.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // EngineHost.PersistentDataPath; the folder is made when missing, as Unity does.
        public static string persistentDataPath
        {
            get
            {
                string path = EngineHost.PersistentDataPath;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        // Sets EngineHost.QuitRequested; the host decides when to stop.
        public static void Quit() => EngineHost.QuitRequested = true;
    }
}
