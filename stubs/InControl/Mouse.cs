// Stand-in for InControl's Mouse enum (InControl asset, not available here): mouse buttons, motion halves and wheel directions.
namespace InControl
{
    public enum Mouse
    {
        LeftButton,
        RightButton,
        MiddleButton,
        Button4,
        Button5,
        Button6,
        Button7,
        NegativeX,
        PositiveX,
        NegativeY,
        PositiveY,
        PositiveScrollWheel,
        NegativeScrollWheel
    }
}
