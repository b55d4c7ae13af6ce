/*
 * Holds the game's sound clips as inspector-assigned fields grouped under headers, and publishes
 * itself through a static Instance so other components can read clips without a direct reference.
 * Consumers such as the shop menu, UI selectables and bitable objects copy a clip from here into
 * an AudioSource they create through AudioSourceFactory. Those consumers read Instance in their
 * Start, so this Awake must already have run. Unity guarantees that when both objects are present
 * in the loaded scene.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. With more than one instance, the last to wake wins,
    /// and destroying any of them clears it.
    /// </summary>
    public static AudioManager Instance;

    [Header("Weapons")]
    public AudioClip WEAPON_SWORD_WOOSH;
    public AudioClip WEAPON_SWORD_IMPACT_OBJECT;
    public AudioClip WEAPON_SWORD_IMPACT_CHARACTER;
    public AudioClip WEAPON_FLAIL_WOOSH;
    public AudioClip WEAPON_FLAIL_IMPACT_OBJECT;
    public AudioClip WEAPON_FLAIL_IMPACT_CHARACTER;
    public AudioClip WEAPON_MACHINE_GUN_SHOOT;
    public AudioClip WEAPON_GRENADE_LAUNCHER_LAUNCH;
    public AudioClip WEAPON_GRENADE_EXPLOSION;
    public AudioClip WEAPON_CHANGE;

    [Header("Equipment")]
    public AudioClip EQUIP_HARPOON_LAUNCH_FAIL;
    public AudioClip EQUIP_HARPOON_LAUNCH_SUCCESS;
    public AudioClip EQUIP_HARPOON_DETACH;
    public AudioClip EQUIP_BULLET_TIME_ENTER;
    public AudioClip EQUIP_BULLET_TIME_EXIT;
    public AudioClip EQUIP_PARACHUTE_DEPLOY;
    public AudioClip EQUIP_PARACHUTE_REPLOY;
    public AudioClip EQUIP_JETPACK_THRUST;
    public AudioClip EQUIP_PICKUP;
    public AudioClip EQUIP_DROP;

    [Header("Cops")]
    public AudioClip COP_CAR_ALARM;
    public AudioClip COP_GUN_SHOOT;
    public AudioClip COP_TAKE_DAMAGE_MALE;
    public AudioClip COP_TAKE_DAMAGE_FEMALE;
    public AudioClip COP_PHONE_CALL;
    public AudioClip COP_LEVEL_INCREASE;
    public AudioClip COP_LEVEL_DECREASE;

    [Header("Shark")]
    public AudioClip SHARK_TAKE_DAMAGE;
    public AudioClip SHARK_UNDERWATER_LOOP;
    public AudioClip SHARK_BUTCHERED;
    public AudioClip SHARK_BITE_BODY;
    public AudioClip SHARK_BITE_OBJECT;

    [Header("WaterDetector")]
    public AudioClip WATER_ENTER;
    public AudioClip WATER_EXIT;

    [Header("HealthKit")]
    public AudioClip HEALTH_PICKUP;
    public AudioClip HEALTH_USE_FAIL;
    public AudioClip HEALTH_USE_SUCCESS;

    [Header("UI")]
    public AudioClip UI_SELECT;
    public AudioClip UI_OK;
    public AudioClip UI_CANCEL;
    public AudioClip UI_SHOP_BUY_SUCCESS;
    public AudioClip UI_SHOP_BUY_FAIL;
    public AudioClip UI_SHOP_ENTER;
    public AudioClip UI_SHOP_EXIT;
    public AudioClip UI_SHOP_EQUIP;
    public AudioClip UI_PAUSE_TOGGLE;

    [Header("CHARACTERS")]
    public AudioClip CHARACTERS_FEAR_MALE;
    public AudioClip CHARACTERS_FEAR_FEMALE;
    public AudioClip CHARACTERS_DIE_MALE;
    public AudioClip CHARACTERS_DIE_FEMALE;

    [Header("EXPLOSION")]
    public AudioClip EXPLOSION_CAR;
    public AudioClip EXPLOSION_BUILDING;

    [Header("MONEY")]
    public AudioClip MONEY_EARN;

    [Header("BitableObjects")]
    public AudioClip BITABLE_COLLISION;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        // After this object is destroyed, code that reads Instance gets null rather than a
        // destroyed component.
        Instance = null;
    }

}
