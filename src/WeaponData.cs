/*
 * Serializable shop entry for a weapon: shop ID, name, price and its WeaponState.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponData
{
    public int ShopID;
    public string Name;
    public int Price;
    public WeaponState State;
}
