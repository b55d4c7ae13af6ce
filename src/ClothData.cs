/*
 * Serializable shop entry for a clothing item: shop ID, name, price and its ClothState.
 */
using System;
using UnityEngine;

[Serializable]
public class ClothData
{
    public int ShopID;
    public string Name;
    public int Price;
    public ClothState State;
}
