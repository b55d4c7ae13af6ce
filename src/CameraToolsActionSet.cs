/*
 * Input bindings for moving a camera tool: four named directional actions combined into one
 * two-axis Move action.
 */
using InControl;
using UnityEngine;

public class CameraToolsActionSet : PlayerActionSet
{
    public PlayerAction MoveLeft;
    public PlayerAction MoveRight;
    public PlayerAction MoveForward;
    public PlayerAction MoveBackward;
    public PlayerTwoAxisAction Move;

    public CameraToolsActionSet() : base()
    {
        MoveLeft = CreatePlayerAction("Move Left");
        MoveRight = CreatePlayerAction("Move Right");
        MoveForward = CreatePlayerAction("Move Forward");
        MoveBackward = CreatePlayerAction("Move Backward");

        // The arguments go negative X, positive X, negative Y, positive Y, so Backward drives -Y
        // and Forward drives +Y.
        Move = CreateTwoAxisPlayerAction(MoveLeft, MoveRight, MoveBackward, MoveForward);
    }
}
