// Stand-in for InControl's MouseBindingSource (InControl asset, not available here): a mouse button, motion half or wheel direction read through UnityEngine.Input.
using UnityEngine;

namespace InControl
{
    public class MouseBindingSource : BindingSource
    {
        public Mouse Control { get; }

        public MouseBindingSource(Mouse mouseControl)
        {
            Control = mouseControl;
        }

        public override string Name => DisplayName(Control);
        public override InputDeviceClass DeviceClass => InputDeviceClass.Mouse;
        internal override string Save() => "Mouse." + Control;

        internal static readonly KeyCode[] ButtonKeyCodes =
            { KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Mouse2, KeyCode.Mouse3, KeyCode.Mouse4, KeyCode.Mouse5, KeyCode.Mouse6 };

        /// <summary>
        /// Motion and wheel come back as raw Unity deltas with no scaling, unlike InControl, which
        /// scales them by MouseBindingSource's ScaleX, ScaleY and ScaleZ.
        /// </summary>
        internal override float GetValue()
        {
            switch (Control)
            {
                case Mouse.NegativeX: return Mathf.Max(0, -Input.GetAxisRaw("Mouse X"));
                case Mouse.PositiveX: return Mathf.Max(0, Input.GetAxisRaw("Mouse X"));
                case Mouse.NegativeY: return Mathf.Max(0, -Input.GetAxisRaw("Mouse Y"));
                case Mouse.PositiveY: return Mathf.Max(0, Input.GetAxisRaw("Mouse Y"));
                case Mouse.PositiveScrollWheel: return Mathf.Max(0, Input.mouseScrollDelta.y);
                case Mouse.NegativeScrollWheel: return Mathf.Max(0, -Input.mouseScrollDelta.y);
                default: return Input.GetKey(ButtonKeyCodes[(int)Control]) ? 1 : 0;
            }
        }
    }
}
