/*
 * Declares the shared interfaces and the owned and equipped states used by items. WeaponController
 * keeps a weapon's shop data and state, turns its renderers back on whenever it is enabled, and
 * deactivates it in DisableWeapon. Subclasses reset their own state before calling that last step.
 */
using UnityEngine;

public interface IBiteCompatible
{
    void BeBitten(Transform mouthTransform, Vector3 objectOffset);
    void ReleaseBite();
    Transform GetBitePivot();
}

public interface ICoinCompatible
{
    void TriggerCoinEarning();
}

public interface IWaterCompatible
{
    void EnterWater();
    void ExitWater();
}

public enum ClothState
{
    None,
    Owned,
    Equipped
}

public enum WeaponState
{
    None,
    Owned,
    Equipped
}

public class WeaponController : MonoBehaviour {

    public string Name;
    public int Price;
    public int ShopID;

    public WeaponState State;

    void OnEnable()
    {
        // Without includeInactive, only renderers on active child objects are found and
        // re-enabled.
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        foreach (var renderer in renderers)
        {
            renderer.enabled = true;
        }
    }

    public virtual void DisableWeapon()
    {
        // Subclasses call this last, after clearing their own state, because it turns off the
        // whole object.
        gameObject.SetActive(false);
    }
}
