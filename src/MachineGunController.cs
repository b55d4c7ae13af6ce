/*
 * Fires a hitscan machine gun. Fire starts the looping sound, continuous vibration, muzzle flash
 * and tracer, and sets the firing flag. NotFire reverses each of these. While firing, each Update
 * lets the base class aim the cannon, then casts a ray from the cannon at most every 0.1 seconds.
 * The ray is limited to 500 units and to the enemy layers, and damage goes to the first matching
 * component on the object it hits.
 */
using UnityEngine;

public class MachineGunController : RangeWeaponController {

    public GameObject MuzzleFlashObject;
    public GameObject BulletTracerObject;

    AudioSource _audioSourceShoot;

    /// <summary>
    /// Minimum time between rays. Shots happen at most once per frame, so the actual gap rounds up
    /// to the next frame after 0.1 seconds.
    /// </summary>
    float _fireCoolDown = 0.1f;
    float _vibrationIntensity = 0.5f;
    float _maxRange = 500.0f;
    float _characterHitForce = 150.0f;
    float _bitableObjectsHitForce = 3.0f;
    /// <summary>
    /// Fixed damage for an ExplodableCar, used instead of knockback force.
    /// </summary>
    float _carExplodeDamage = 150.0f;
    
    float _lastFireTime = 0.0f;
    bool _isFiring = false;

    void Start () {
        InitAudio();
    }

    protected override void Update () {
        base.Update();

        if(_isFiring)
        {
            ManageFireRayCast();
        }
    }

    public override void Fire()
    {
        // The clip loops (see InitAudio), so the sound keeps playing until NotFire stops it, and
        // the isPlaying check avoids restarting it.
        if(_audioSourceShoot.isPlaying == false)
        {
            _audioSourceShoot.Play();
        }

        base.Fire ();

        _isFiring = true;
        // Continuous vibration stays on until NotFire calls StopVibrateController.
        ControllerVibrationManager.Instance.VibrateControllerContinuous(_vibrationIntensity);

        SetMuzzleFlashActive(true);
        BulletTracerObject.SetActive(true);
    }

    public override void NotFire()
    {
        if(_audioSourceShoot.isPlaying == true)
        {
            _audioSourceShoot.Stop();
        }

        base.NotFire();
        _isFiring = false;
        ControllerVibrationManager.Instance.StopVibrateController();

        SetMuzzleFlashActive(false);
        BulletTracerObject.SetActive(false);
    }

    void ManageFireRayCast()
    {
        if(Time.time > _lastFireTime + _fireCoolDown)
        { 
            RaycastHit hit;
            // Only colliders in EnemiesLayerMask within _maxRange can be hit. The ray starts at
            // the cannon, which the base Update has just aimed at the camera's target.
            if(Physics.Raycast(CannonTransform.position, CannonTransform.forward, out hit, _maxRange, EnemiesLayerMask.value))
            {
                GameObject hitObject = hit.collider.gameObject;
                AICharacterController aiCharacter = HierarchyHelper.GetComponentInParents<AICharacterController>(hitObject);
                SimpleBitableObjectController simpleBitableObject = HierarchyHelper.GetComponentInParents<SimpleBitableObjectController>(hitObject);
                ExplodableFracturingObject explodableFracturingObject = HierarchyHelper.GetComponentInParents<ExplodableFracturingObject>(hitObject);
             

                // Knockback follows the barrel, not the surface normal, so every hit pushes along
                // the line of fire.
                Vector3 characterHitForceVector = CannonTransform.forward * _characterHitForce;
                Vector3 bitableObjectsHitForceVector = CannonTransform.forward * _bitableObjectsHitForce;

                // Same priority as the grenade: an AI character first, then a bitable object
                // (fixed damage for a car, small force otherwise), then a fracturing object split
                // at the hit point.
                if(aiCharacter != null)
                {
                    aiCharacter.TakeDamageFromRangeWeapon(characterHitForceVector, hit.point, this);
                }
                else if (simpleBitableObject != null)
                {
                    ExplodableCar explodableCar = simpleBitableObject.gameObject.GetComponent<ExplodableCar>();

                    if (explodableCar != null)
                    {
                        explodableCar.TakeDamageFromRangeWeapon(_carExplodeDamage);
                    }
                    else
                    {
                        simpleBitableObject.TakeDamageFromRangeWeapon(bitableObjectsHitForceVector);
                    }
                }
                else if (explodableFracturingObject != null)
                {
                    explodableFracturingObject.Explode(hit.point);
                }
            }

            // Updated whether or not the ray hit anything, so missed shots also use up the
            // cooldown.
            _lastFireTime = Time.time;
        }
    }

    void SetMuzzleFlashActive(bool active)
    {
        MuzzleFlashObject.SetActive(active);
    }

    void InitAudio()
    {
        _audioSourceShoot = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceShoot.clip = AudioManager.Instance.WEAPON_MACHINE_GUN_SHOOT;
        _audioSourceShoot.volume = 0.5f;
        // Looping keeps a continuous sound for as long as fire is held.
        _audioSourceShoot.loop = true;
    }
}
