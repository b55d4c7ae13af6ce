/*
 * Base for melee weapons, with empty attack start and stop hooks for subclasses to override.
 */
using UnityEngine;

public class MeleeWeaponController : WeaponController
{
    public virtual void TriggerAttack()
    {
    }

    public virtual void StopAttack()
    {
    }
}
