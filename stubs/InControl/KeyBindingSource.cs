// Stand-in for InControl's KeyBindingSource (InControl asset, not available here): a keyboard key read through UnityEngine.Input.
using UnityEngine;

namespace InControl
{
    public class KeyBindingSource : BindingSource
    {
        public Key Control { get; }

        public KeyBindingSource(Key key)
        {
            Control = key;
        }

        public override string Name => DisplayName(Control);
        public override InputDeviceClass DeviceClass => InputDeviceClass.Keyboard;
        internal override float GetValue() => Input.GetKey(KeyCodes.Of(Control)) ? 1 : 0;
        internal override string Save() => "Key." + Control;
    }
}
