// Stand-in for UnityEngine's Input (Unity engine, not available here): keys, mouse buttons, motion and wheel fed by the host, latched once a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> _fed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static Vector2 _pendingMouse;
        private static float _pendingScroll;
        private static Vector2 _mouseDelta;
        private static float _scroll;

        static Input() { ResetState(); }

        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

        public static Vector2 mouseScrollDelta => new Vector2(0f, _scroll);

        // Unity's default axes; "Horizontal"/"Vertical" without Unity's smoothing.
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return _mouseDelta.x * 0.1f;
                case "Mouse Y": return _mouseDelta.y * 0.1f;
                case "Mouse ScrollWheel": return _scroll * 0.1f;
                case "Horizontal": return KeyAxis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return KeyAxis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
                // Unity's other default axes, such as Jump, Fire1, Submit and Cancel, are not set
                // up in this stub and throw here like any undefined axis.
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            }
        }

        private static float KeyAxis(KeyCode positive, KeyCode altPositive, KeyCode negative, KeyCode altNegative)
        {
            float v = 0f;
            if (GetKey(positive) || GetKey(altPositive)) v += 1f;
            if (GetKey(negative) || GetKey(altNegative)) v -= 1f;
            return v;
        }

        // Engine side: the host feeds, EngineLoop latches once a frame.
        internal static void SetKey(KeyCode key, bool down)
        {
            if (down) _fed.Add(key);
            else _fed.Remove(key);
        }

        internal static void MoveMouse(float dx, float dy) { _pendingMouse += new Vector2(dx, dy); }

        internal static void Scroll(float d) { _pendingScroll += d; }

        internal static void Latch()
        {
            _down.Clear();
            foreach (KeyCode key in _fed)
                if (!_held.Contains(key)) _down.Add(key);
            _held.Clear();
            _held.UnionWith(_fed);
            _mouseDelta = _pendingMouse;
            _scroll = _pendingScroll;
            _pendingMouse = Vector2.zero;
            _pendingScroll = 0f;
        }

        internal static void ResetState()
        {
            _fed.Clear();
            _held.Clear();
            _down.Clear();
            _pendingMouse = Vector2.zero;
            _pendingScroll = 0f;
            _mouseDelta = Vector2.zero;
            _scroll = 0f;
        }
    }
}
