// Stand-in for UnityEngine's LayerMask (Unity engine, not available here): a bit mask of layers, and the table of layer names.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private int m_Mask;

        private static readonly string[] _layerNames = new string[32];

        static LayerMask() { ResetLayers(); }

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // -1 when no layer has that name.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(_layerNames, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }

        internal static void SetLayerName(int layer, string name) { _layerNames[layer] = name; }

        // Unity's built-in layers only.
        internal static void ResetLayers()
        {
            Array.Clear(_layerNames);
            _layerNames[0] = "Default";
            _layerNames[1] = "TransparentFX";
            _layerNames[2] = "Ignore Raycast";
            _layerNames[4] = "Water";
            _layerNames[5] = "UI";
        }
    }
}
