// Stand-in for InControl's PlayerAction (InControl asset, not available here): a named action fed by its bindings once a frame, able to listen for a new binding.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
    public class PlayerAction
    {
        public string Name { get; }
        public PlayerActionSet Owner { get; }

        readonly List<BindingSource> defaultBindings = new List<BindingSource>();
        readonly List<BindingSource> bindings = new List<BindingSource>();
        public ReadOnlyCollection<BindingSource> Bindings { get; }

        public float Value { get; private set; }
        public bool IsPressed { get; private set; }
        public bool WasPressed { get; private set; }
        public bool WasReleased { get; private set; }

        bool lastRawPressed;
        internal BindingSource replacing;

        public PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            Owner = owner;
            Bindings = bindings.AsReadOnly();
            owner.actions.Add(this);
        }

        public void AddDefaultBinding(Key key) => AddDefaultBinding(new KeyBindingSource(key));
        public void AddDefaultBinding(Mouse control) => AddDefaultBinding(new MouseBindingSource(control));
        public void AddDefaultBinding(InputControlType control) => AddDefaultBinding(new DeviceBindingSource(control));

        void AddDefaultBinding(BindingSource binding)
        {
            defaultBindings.Add(binding);
            bindings.Add(binding);
        }

        public bool IsListeningForBinding => InputManager.listeningAction == this;

        public void ListenForBindingReplacing(BindingSource binding)
        {
            replacing = binding;
            InputManager.listeningAction = this;
        }

        public void StopListeningForBinding()
        {
            if (IsListeningForBinding)
                InputManager.listeningAction = null;
        }

        internal void ReplaceBinding(BindingSource binding)
        {
            int index = bindings.IndexOf(replacing);
            if (index < 0)
                bindings.Add(binding);
            else
                bindings[index] = binding;
        }

        /// <summary>
        /// Internal here, so bindings go back to their defaults only through PlayerActionSet.Reset,
        /// while InControl's PlayerAction also offers ResetBindings publicly.
        /// </summary>
        internal void ResetBindings()
        {
            bindings.Clear();
            bindings.AddRange(defaultBindings);
        }

        internal void LoadBindings(IEnumerable<BindingSource> loaded)
        {
            bindings.Clear();
            bindings.AddRange(loaded);
        }

        // Once a frame; while some action listens for a binding, every action reports no input.
        internal void Update(bool suppressed)
        {
            float value = 0;
            foreach (var binding in bindings)
                value = System.Math.Max(value, binding.GetValue());
            bool rawPressed = value > 0;
            bool pressed = rawPressed && !suppressed;
            WasPressed = pressed && !lastRawPressed;
            WasReleased = IsPressed && !pressed;
            IsPressed = pressed;
            Value = suppressed ? 0 : value;
            lastRawPressed = rawPressed;
        }
    }
}
