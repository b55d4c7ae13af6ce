/*
 * Groups four directional camera rotation actions into an InControl action set and combines them
 * into one two-axis Rotate action; the bindings for the four actions are added by
 * InputBindingManager.
 */
using InControl;

public class CameraInputActionSet : PlayerActionSet
{
    public PlayerAction RotateLeft;
    public PlayerAction RotateRight;
    public PlayerAction RotateUp;
    public PlayerAction RotateDown;
    public PlayerTwoAxisAction Rotate;

    public CameraInputActionSet()
    {
        RotateLeft = CreatePlayerAction("Rotate Left");
        RotateRight = CreatePlayerAction("Rotate Right");
        RotateUp = CreatePlayerAction("Rotate Up");
        RotateDown = CreatePlayerAction("Rotate Down");

        Rotate = CreateTwoAxisPlayerAction(RotateLeft, RotateRight, RotateDown, RotateUp);
    }
}
