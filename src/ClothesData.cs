/*
 * Serializable wrapper holding the list of ClothData entries as one object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ClothesData
{
    public List<ClothData> Clothes;
}
