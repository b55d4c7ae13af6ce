/*
 * Serializable shop entry for a spray color, with top and bottom colors stored as separate RGBA
 * floats and a ClothState.
 */
using System;
using UnityEngine;

[Serializable]
public class SprayColorData
{
    public int ShopID;
    public string Name;
    public int Price;
    public ClothState State;

    public float TopColorR;
    public float TopColorG;
    public float TopColorB;
    public float TopColorA;

    public float BottomColorR;
    public float BottomColorG;
    public float BottomColorB;
    public float BottomColorA;
}
