/*
 * All input bindings the shark player uses. Digital movement actions are combined into a two-axis
 * horizontal action and a one-axis vertical action. Button actions cover jumping, the jaw,
 * equipment, weapons, the health kit and unsticking.
 */
using InControl;
using UnityEngine;

public class SharkInputActionSet : PlayerActionSet
{
    public PlayerAction MoveLeft;
    public PlayerAction MoveRight;
    public PlayerAction MoveForward;
    public PlayerAction MoveBackward;
    public PlayerTwoAxisAction HorizontalMove;

    public PlayerAction MoveUp;
    public PlayerAction MoveDown;
    public PlayerOneAxisAction VerticalMove;

    public PlayerAction Jump;
    public PlayerAction OpenJaw;

    public PlayerAction DropEquipment;
    public PlayerAction UseEquipment;

    public PlayerAction Fire;
    public PlayerAction PreviousWeapon;
    public PlayerAction NextWeapon;
    public PlayerAction UseHealthKit;
    public PlayerAction UnstuckShark;

    public SharkInputActionSet() : base()
    {
        MoveLeft = CreatePlayerAction("Move Left");
        MoveRight = CreatePlayerAction("Move Right");
        MoveForward = CreatePlayerAction("Move Forward");
        MoveBackward = CreatePlayerAction("Move Backward");
        // The arguments go negative X, positive X, negative Y, positive Y, so Backward drives -Y
        // and Forward drives +Y.
        HorizontalMove = CreateTwoAxisPlayerAction(MoveLeft, MoveRight, MoveBackward, MoveForward);

        MoveUp = CreatePlayerAction("Move Up");
        MoveDown = CreatePlayerAction("Move Down");
        // Negative comes first, so Down gives -1 and Up gives +1.
        VerticalMove = CreateOneAxisPlayerAction(MoveDown, MoveUp);

        Jump = CreatePlayerAction("Jump");
        // Registered under the name "Jaw", not the field name.
        OpenJaw = CreatePlayerAction("Jaw");

        DropEquipment = CreatePlayerAction("Drop Equipment");
        UseEquipment = CreatePlayerAction("Use Equipment");

        Fire = CreatePlayerAction("Fire");
        PreviousWeapon = CreatePlayerAction("Previous Weapon");
        NextWeapon = CreatePlayerAction("Next Weapon");
        UseHealthKit = CreatePlayerAction("Use Health Kit");
        UnstuckShark = CreatePlayerAction("Unstuck Shark");
    }
}
