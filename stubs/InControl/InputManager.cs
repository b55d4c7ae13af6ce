// Stand-in for InControl's InputManager (InControl asset, not available here): updates attached pads and every action set once a frame, and finds new bindings for a listening action.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
    public static class InputManager
    {
        internal static readonly List<PlayerActionSet> sets = new List<PlayerActionSet>();
        static readonly List<InputDevice> devices = new List<InputDevice>();
        internal static PlayerAction listeningAction;

        static InputManager()
        {
            EngineHost.FrameStarted += Update;
            EngineHost.Resetting += Clear;
        }

        // The last attached pad, InputDevice.Null when none is.
        public static InputDevice ActiveDevice => devices.Count > 0 ? devices[devices.Count - 1] : InputDevice.Null;

        public static bool AnyKeyIsPressed => KeyCodes.OfKey.Any(Input.GetKey);

        /// <summary>
        /// Only appends the pad, raising no attach event, and the last pad attached serves as
        /// ActiveDevice whatever the others do, whereas InControl's ActiveDevice follows the pad
        /// that most recently gave input.
        /// </summary>
        public static void AttachDevice(InputDevice inputDevice)
        {
            devices.Add(inputDevice);
        }

        static void Clear()
        {
            sets.Clear();
            devices.Clear();
            listeningAction = null;
        }

        static void Update()
        {
            foreach (var device in devices)
                device.Latch();
            bool suppressed = listeningAction != null;
            if (listeningAction != null)
                FindBinding(listeningAction);
            foreach (var set in sets)
                foreach (var action in set.actions)
                    action.Update(suppressed);
        }

        static void FindBinding(PlayerAction action)
        {
            var options = action.Owner.ListenOptions;
            var binding = NewlyPressed(options);
            if (binding == null)
                return;
            if (!options.AllowDuplicateBindingsPerSet && action.Owner.actions.Any(a =>
                    a.Bindings.Contains(binding) && !(a == action && binding == action.replacing)))
                return;
            if (options.OnBindingFound != null && !options.OnBindingFound(action, binding))
                return;
            action.ReplaceBinding(binding);
            action.StopListeningForBinding();
            options.OnBindingAdded?.Invoke(action, binding);
        }

        // The first control that went down this frame and the options allow.
        static BindingSource NewlyPressed(BindingListenOptions options)
        {
            if (options.IncludeKeys)
                for (int i = 0; i < KeyCodes.OfKey.Length; i++)
                    if (Input.GetKeyDown(KeyCodes.OfKey[i]) && (options.IncludeModifiersAsFirstClassKeys || !KeyCodes.IsModifier((Key)i)))
                        return new KeyBindingSource((Key)i);
            if (options.IncludeMouseButtons)
                for (int i = 0; i < MouseBindingSource.ButtonKeyCodes.Length; i++)
                    if (Input.GetKeyDown(MouseBindingSource.ButtonKeyCodes[i]))
                        return new MouseBindingSource((Mouse)i);
            if (options.IncludeControllers)
                foreach (InputControlType control in System.Enum.GetValues(typeof(InputControlType)))
                    if (ActiveDevice.WasPressed(control))
                        return new DeviceBindingSource(control);
            return null;
        }
    }
}
