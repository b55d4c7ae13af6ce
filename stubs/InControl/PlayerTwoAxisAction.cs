// Stand-in for InControl's PlayerTwoAxisAction (InControl asset, not available here): X and Y from four actions, unclamped.
using UnityEngine;

namespace InControl
{
    public class PlayerTwoAxisAction
    {
        readonly PlayerAction negativeX, positiveX, negativeY, positiveY;

        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            this.negativeX = negativeX;
            this.positiveX = positiveX;
            this.negativeY = negativeY;
            this.positiveY = positiveY;
        }

        public float X => positiveX.Value - negativeX.Value;
        public float Y => positiveY.Value - negativeY.Value;
        public Vector2 Value => new Vector2(X, Y);
    }
}
