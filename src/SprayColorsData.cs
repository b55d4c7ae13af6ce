/*
 * Serializable wrapper holding the list of SprayColorData entries as one object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SprayColorsData
{
    public List<SprayColorData> SprayColors;
}
