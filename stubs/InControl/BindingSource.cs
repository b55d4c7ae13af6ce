// Stand-in for InControl's BindingSource (InControl asset, not available here): one input an action is bound to, compared by value.
using System.Text.RegularExpressions;

namespace InControl
{
    public abstract class BindingSource
    {
        public abstract string Name { get; }
        public abstract InputDeviceClass DeviceClass { get; }

        // This frame's value, 0..1 for buttons, unclamped for mouse motion and wheel.
        internal abstract float GetValue();

        // Text form used by PlayerActionSet.Save/Load, e.g. "Key.J", "Mouse.LeftButton", "Device.Action1".
        internal abstract string Save();

        internal static BindingSource Load(string text)
        {
            int dot = text.IndexOf('.');
            string kind = text.Substring(0, dot), value = text.Substring(dot + 1);
            switch (kind)
            {
                case "Key": return new KeyBindingSource(System.Enum.Parse<Key>(value));
                case "Mouse": return new MouseBindingSource(System.Enum.Parse<Mouse>(value));
                default: return new DeviceBindingSource(System.Enum.Parse<InputControlType>(value));
            }
        }

        // "LeftShift" -> "Left Shift", "DPadLeft" -> "DPad Left", "F1" -> "F1": removing the spaces gives the enum name back.
        internal static string DisplayName(System.Enum value) => Regex.Replace(value.ToString(), "(?<=[a-z])(?=[A-Z])", " ");

        public override bool Equals(object obj) => obj is BindingSource other && other.Save() == Save();
        public override int GetHashCode() => Save().GetHashCode();
        public override string ToString() => Name;

        public static bool operator ==(BindingSource a, BindingSource b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(BindingSource a, BindingSource b) => !(a == b);
    }
}
