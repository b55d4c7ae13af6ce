/*
 * Serializable holder for the number of health kits, starting at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class HealthKitData
{
    public int HealthKitCount = 0;
}
