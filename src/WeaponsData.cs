/*
 * A serializable wrapper whose one field holds the list of WeaponData entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WeaponsData
{
    public List<WeaponData> Weapons;
}
