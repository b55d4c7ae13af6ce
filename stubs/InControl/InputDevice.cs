// Stand-in for InControl's InputDevice (InControl asset, not available here): a pad whose control values the example feeds; InputDevice.Null when no pad is attached.
using System.Collections.Generic;

namespace InControl
{
    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice("None");

        public bool AnyButtonWasPressed { get; private set; }

        readonly Dictionary<InputControlType, float> fed = new Dictionary<InputControlType, float>();
        Dictionary<InputControlType, float> current = new Dictionary<InputControlType, float>();
        Dictionary<InputControlType, float> previous = new Dictionary<InputControlType, float>();

        public InputDevice(string name)
        {
        }

        public void Vibrate(float intensity)
        {
            if (this != Null)
                VibrationIntensity = intensity;
        }

        public void StopVibration() => VibrationIntensity = 0;

        // Example/tests only (not InControl's API): set a control's value (0..1); it holds, from the next frame on, until set again.
        public void SetControl(InputControlType control, float value) => fed[control] = value;

        // Example/tests only (not InControl's API): the intensity of the last Vibrate, 0 after StopVibration.
        public float VibrationIntensity { get; private set; }

        internal float GetValue(InputControlType control) => current.TryGetValue(control, out float v) ? v : 0;

        internal bool WasPressed(InputControlType control)
            => GetValue(control) > 0 && !(previous.TryGetValue(control, out float v) && v > 0);

        // Once a frame, before the actions read the pad.
        internal void Latch()
        {
            previous = current;
            current = new Dictionary<InputControlType, float>(fed);
            AnyButtonWasPressed = false;
            foreach (var control in current.Keys)
                if (IsButton(control) && WasPressed(control))
                    AnyButtonWasPressed = true;
        }

        static bool IsButton(InputControlType control)
            => control != InputControlType.LeftStickUp && control != InputControlType.LeftStickDown
            && control != InputControlType.LeftStickLeft && control != InputControlType.LeftStickRight
            && control != InputControlType.RightStickUp && control != InputControlType.RightStickDown
            && control != InputControlType.RightStickLeft && control != InputControlType.RightStickRight;
    }
}
