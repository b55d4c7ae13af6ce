/*
 * Root serializable save record: coin total plus one data object per shop category and tutorial
 * state.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveData
{
    public int Coins;
    public ClothesData ClothesData;
    public WeaponsData WeaponsData;
    public SprayColorsData SprayColorsData;
    public HealthKitData HealthKitData;
    public TutoData TutoData;
}
