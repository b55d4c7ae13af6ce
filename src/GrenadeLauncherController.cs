/*
 * Launches grenades while the fire input is held. Fire and NotFire only set a flag. Each Update
 * first lets the base class aim the cannon, then, while the flag is set and the 1 second cooldown
 * has passed, plays the launch sound, sends a short vibration and spawns a grenade. The grenade
 * gets a reference back to this launcher for its enemy layer mask, and is thrown with a
 * forward-and-up impulse.
 */
using UnityEngine;

public class GrenadeLauncherController : RangeWeaponController {

    public GameObject GrenadePrefab;
    public Transform GrenadeStartPosition;

    AudioSource _audioSourceShoot;

    float _fireCoolDown = 1.0f;
    float _vibrationIntensity = 0.5f;
    float _vibrationDuration = 0.1f;
    float _maxRange = 500.0f;
    float _launchForceZ = 15.0f;
    float _launchForceY = 10.0f;
    float _lastFireTime;
    bool _isFiring;

    void Start() {
        InitAudio();
    }

    protected override void Update () {
        // Runs the base aiming first, so the grenade uses the cannon rotation from this frame.
        base.Update();

        if(_isFiring)
        {
            ManageFire();
        }
    }

    public override void Fire ()
    {
        base.Fire ();

        _isFiring = true;
    }

    public override void NotFire()
    {
        base.NotFire();

        _isFiring = false;
    }

    void ManageFire()
    {
        // Holding fire gives at most one grenade per second. The first shot needs Time.time to be
        // above 1, because the last fire time starts at 0.
        if(Time.time > _lastFireTime + _fireCoolDown)
        {
            if(_audioSourceShoot.isPlaying == false)
            {
                _audioSourceShoot.Play();
            }

            ControllerVibrationManager.Instance.VibrateControllerOneShot(_vibrationIntensity, _vibrationDuration);

            var grenade = Instantiate(GrenadePrefab, GrenadeStartPosition.position, CannonTransform.rotation).GetComponent<GrenadeController>();
            // Must be assigned right after spawning, because the grenade reads the launcher's
            // EnemiesLayerMask when it explodes.
            grenade.ParentLauncher = this;

            var rigidBody = grenade.GetComponent<Rigidbody>();

            // Impulse of 15 along the cannon plus 10 straight up. With a level cannon facing +z
            // this is (0,10,15), about 18 units in total, so the grenade is thrown upward in an
            // arc.
            rigidBody.AddForce(CannonTransform.forward * _launchForceZ + Vector3.up * _launchForceY, ForceMode.Impulse);

            _lastFireTime = Time.time;
        }
    }

    void InitAudio()
    {
        _audioSourceShoot = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceShoot.clip = AudioManager.Instance.WEAPON_GRENADE_LAUNCHER_LAUNCH;
        _audioSourceShoot.volume = 0.5f;
    }
}
