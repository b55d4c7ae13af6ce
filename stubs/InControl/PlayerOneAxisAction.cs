// Stand-in for InControl's PlayerOneAxisAction (InControl asset, not available here): positive minus negative action.
namespace InControl
{
    public class PlayerOneAxisAction
    {
        readonly PlayerAction negativeAction, positiveAction;

        internal PlayerOneAxisAction(PlayerAction negativeAction, PlayerAction positiveAction)
        {
            this.negativeAction = negativeAction;
            this.positiveAction = positiveAction;
        }

        public float Value => positiveAction.Value - negativeAction.Value;
    }
}
