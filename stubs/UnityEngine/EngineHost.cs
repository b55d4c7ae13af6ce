// Part of the Unity stand-in but not of Unity: the calls that exist only for the example program and the tests (scenes, frames, input, reset, logs).
using System;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Where Application.persistentDataPath points; by default LocalApplicationData/unity3d/SharkGame. Reset keeps it.
        public static string PersistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "SharkGame");

        // Set by Application.Quit; cleared by Reset.
        public static bool QuitRequested { get; set; }

        // Every log line (Debug.Log*, caught script exceptions); also echoed to Console.Out unless EchoLogs is false.
        public static event Action<LogType, string> Logged;
        public static bool EchoLogs { get; set; } = true;

        // Raised once a frame after Input has latched the frame's keys and mouse, before FixedUpdate.
        internal static event Action FrameStarted;

        // Raised by Reset after every object is gone: packages clear their static state here.
        internal static event Action Resetting;

        // The scene that SceneManager.LoadScene(name) builds: build() makes its GameObjects; they wake when it returns.
        public static void RegisterScene(string name, Action build) => EngineLoop.s_SceneBuilders[name] = build;

        public static void RunFrame() => EngineLoop.RunFrame();

        // A GameObject in the prefab home: in no scene, never wakes, not found by Find*; Instantiate copies it into the scene.
        // Its children: make them and SetParent them to it (inside a scene build the order does not matter).
        public static GameObject NewPrefab(string name) => new GameObject(name, EngineLoop.s_PrefabHome);

        // Key (or mouse button: KeyCode.Mouse0..) held from the next frame on until released.
        public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);

        // Mouse motion and wheel for the next frame only.
        public static void MoveMouse(float dx, float dy) => Input.MoveMouse(dx, dy);
        public static void Scroll(float d) => Input.Scroll(d);

        public static void SetLayerName(int layer, string name) => LayerMask.SetLayerName(layer, name);

        // Root GameObjects of the loaded scene and DontDestroyOnLoad, in creation order.
        public static GameObject[] RootObjects() => EngineLoop.RootObjects();

        // A fresh start: destroys every object (scenes, DontDestroyOnLoad, prefab home), resets Time, Input, Screen,
        // QualitySettings, the PlayerPrefs cache, layers and QuitRequested, then raises Resetting. Registered scenes stay.
        public static void Reset()
        {
            EngineLoop.ResetWorld();
            Time.ResetTime();
            Input.ResetState();
            Screen.ResetDefaults();
            QualitySettings.ResetDefaults();
            PlayerPrefs.ResetCache();
            LayerMask.ResetLayers();
            Resources.ResetCache();
            Application.targetFrameRate = -1;
            QuitRequested = false;
            Raise(Resetting);
        }

        internal static void RaiseFrameStarted() => Raise(FrameStarted);

        private static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action handler in handlers.GetInvocationList())
            {
                try { handler(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Log(LogType type, string message)
        {
            if (EchoLogs)
                Console.Out.WriteLine(type == LogType.Log ? message : type + ": " + message);
            Logged?.Invoke(type, message);
        }
    }
}
