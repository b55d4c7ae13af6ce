// Stand-in for InControl's DeviceBindingSource (InControl asset, not available here): a control of the active pad (0 when none is attached).
namespace InControl
{
    public class DeviceBindingSource : BindingSource
    {
        public InputControlType Control { get; }

        public DeviceBindingSource(InputControlType control)
        {
            Control = control;
        }

        public override string Name => DisplayName(Control);
        public override InputDeviceClass DeviceClass => InputDeviceClass.Controller;
        internal override float GetValue() => InputManager.ActiveDevice.GetValue(Control);
        internal override string Save() => "Device." + Control;
    }
}
