/*
 * Input bindings for menus: a Start action and a Back action.
 */
using InControl;
using UnityEngine;

public class MenuInputActionSet : PlayerActionSet
{
    public PlayerAction Start;
    public PlayerAction Back;

    public MenuInputActionSet() : base()
    {
        Start = CreatePlayerAction("Start");
        Back = CreatePlayerAction("Back");
    }
}
