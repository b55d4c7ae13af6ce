// Stand-in for InControl's PlayerActionSet (InControl asset, not available here): a group of actions, updated once a frame, whose bindings save to and load from text.
using System.Collections.Generic;
using System.Linq;

namespace InControl
{
    public abstract class PlayerActionSet
    {
        internal readonly List<PlayerAction> actions = new List<PlayerAction>();

        public BindingListenOptions ListenOptions = new BindingListenOptions();

        protected PlayerActionSet()
        {
            InputManager.sets.Add(this);
        }

        protected PlayerAction CreatePlayerAction(string name) => new PlayerAction(name, this);

        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negativeAction, PlayerAction positiveAction)
            => new PlayerOneAxisAction(negativeAction, positiveAction);

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction,
            PlayerAction negativeYAction, PlayerAction positiveYAction)
            => new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);

        // One line, e.g. "Jump=Key.Space,Device.Action1;Jaw=Key.E,Device.Action3".
        public string Save()
            => string.Join(";", actions.Select(a => a.Name + "=" + string.Join(",", a.Bindings.Select(b => b.Save()))));

        // Actions named in the text get exactly the bindings written there; others keep theirs.
        public void Load(string data)
        {
            foreach (string entry in data.Split(';'))
            {
                int eq = entry.IndexOf('=');
                var action = actions.FirstOrDefault(a => a.Name == entry.Substring(0, eq));
                string list = entry.Substring(eq + 1);
                action?.LoadBindings(list.Length == 0
                    ? Enumerable.Empty<BindingSource>()
                    : list.Split(',').Select(BindingSource.Load));
            }
        }

        public void Reset()
        {
            foreach (var action in actions)
                action.ResetBindings();
        }
    }
}
