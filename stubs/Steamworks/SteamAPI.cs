// Stand-in for Steamworks.NET's SteamAPI and SteamUtils: a local Steam client for app 480 whose stats and
// achievements live in a file under Application.persistentDataPath; queued callbacks are dispatched by RunCallbacks;
// Shift+Tab toggles the overlay (GameOverlayActivated_t), as the Steam client does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        /// <summary>
        /// Always returns true after reading the stats file under Application.persistentDataPath
        /// and dropping undelivered callbacks, whereas Steamworks.NET's Init returns false when it
        /// cannot reach a running Steam client.
        /// </summary>
        public static bool Init()
        {
            LocalSteamClient.Start();
            return true;
        }

        public static void RunCallbacks()
        {
            LocalSteamClient.Require();
            LocalSteamClient.Dispatch();
        }

        public static void Shutdown()
        {
            LocalSteamClient.Stop();
        }
    }

    public static class SteamUtils
    {
        /// <summary>
        /// Gives 480 here whatever app is set up, where Steamworks.NET returns the id of the app
        /// Steam is running the game as.
        /// </summary>
        public static AppId_t GetAppID()
        {
            LocalSteamClient.Require();
            return new AppId_t(LocalSteamClient.AppId);
        }
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }
    }

    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId;
        }

        public static explicit operator ulong(CGameID that) => that.m_GameID;
    }

    // The Steam client's side of the stand-in (not Steamworks.NET API).
    internal static class LocalSteamClient
    {
        // Valve's Spacewar test app, the id in Steamworks.NET's default steam_appid.txt.
        public const uint AppId = 480;
        public static ulong GameId => (ulong)new CGameID(new AppId_t(AppId));

        public static bool Running;
        public static bool StatsLoaded;
        public static bool OverlayActive;
        public static readonly Dictionary<string, int> IntStats = new Dictionary<string, int>();
        public static readonly Dictionary<string, float> FloatStats = new Dictionary<string, float>();
        public static readonly Dictionary<string, bool> Achievements = new Dictionary<string, bool>();
        public static readonly List<string> UnlockedSinceStore = new List<string>();
        private static readonly Queue<object> Pending = new Queue<object>();
        private static readonly List<ICallbackTarget> Callbacks = new List<ICallbackTarget>();

        static LocalSteamClient()
        {
            EngineHost.Resetting += Clear;
            EngineHost.FrameStarted += WatchOverlayKeys;
        }

        private static string FilePath => Path.Combine(Application.persistentDataPath, "steam_user_stats.txt");

        public static void Require()
        {
            if (!Running)
                throw new InvalidOperationException("Steamworks is not initialized.");
        }

        public static void Start()
        {
            Stop();
            ClearStats();
            Running = true;
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                if (parts[0] == "int")
                    IntStats[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "float")
                    FloatStats[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "achievement")
                    Achievements[parts[1]] = parts[2] == "1";
            }
        }

        public static void Stop()
        {
            Running = false;
            StatsLoaded = false;
            OverlayActive = false;
            Pending.Clear();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var stat in IntStats)
                lines.Add("int\t" + stat.Key + "\t" + stat.Value.ToString(CultureInfo.InvariantCulture));
            foreach (var stat in FloatStats)
                lines.Add("float\t" + stat.Key + "\t" + stat.Value.ToString("R", CultureInfo.InvariantCulture));
            foreach (var achievement in Achievements)
                lines.Add("achievement\t" + achievement.Key + "\t" + (achievement.Value ? "1" : "0"));
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, lines);
        }

        public static void Register(ICallbackTarget callback)
        {
            Callbacks.Add(callback);
        }

        public static void Queue(object payload)
        {
            Pending.Enqueue(payload);
        }

        // Delivers what was queued before this call; what the handlers queue waits for the next run.
        public static void Dispatch()
        {
            for (int n = Pending.Count; n > 0 && Pending.Count > 0; n--)
            {
                object payload = Pending.Dequeue();
                if (payload is UserStatsReceived_t)
                    StatsLoaded = true;
                foreach (ICallbackTarget callback in Callbacks.ToArray())
                {
                    try
                    {
                        if (!callback.Deliver(payload))
                            Callbacks.Remove(callback);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        private static void WatchOverlayKeys()
        {
            if (!Running || !(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) || !Input.GetKeyDown(KeyCode.Tab))
                return;
            OverlayActive = !OverlayActive;
            Queue(new GameOverlayActivated_t { m_bActive = (byte)(OverlayActive ? 1 : 0) });
        }

        private static void ClearStats()
        {
            IntStats.Clear();
            FloatStats.Clear();
            Achievements.Clear();
            UnlockedSinceStore.Clear();
        }

        private static void Clear()
        {
            Stop();
            ClearStats();
            Callbacks.Clear();
        }
    }
}
