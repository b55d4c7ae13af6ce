// Stand-in for UnityEngine's Resources (Unity engine, not available here): blank sprites for Load, and FindObjectsOfTypeAll over the loaded scenes.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        // A Sprite is a blank sprite named after the path's last part, the same one for the same path; anything else is missing (null).
        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(Sprite))) return null;
            if (!s_Loaded.TryGetValue(path, out Object sprite) || sprite == null)
                s_Loaded[path] = sprite = new Sprite(path.Substring(path.LastIndexOf('/') + 1));
            return (T)sprite;
        }

        // GameObjects and components of every loaded scene (DontDestroyOnLoad included), inactive ones too; not the prefab home.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = EngineLoop.FindObjects(typeof(T), true);
            var result = new T[found.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)found[i];
            return result;
        }

        internal static void ResetCache() => s_Loaded.Clear();
    }
}
