/*
 * Serializable tutorial flags recording which prompts were already shown and which are pending;
 * all start false.
 */
using System;
using UnityEngine;

[Serializable]
public class TutoData
{
    public bool AlreadyShownMovement = false;
    public bool AlreadyShownHealthKit = false;
    public bool AlreadyShownWeapon = false;
    public bool AlreadyShownEquipment = false;

    public bool ShouldShowHealthKit = false;
    public bool ShouldShowWeapon = false;
    public bool ShouldShowEquipment = false;
}
