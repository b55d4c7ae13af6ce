/*
 * Drives a flail whose ball is pushed in a horizontal circle around the object tagged
 * "SharkTransform" while an attack is active. TriggerAttack, after a cooldown, sets the spin flag
 * and starts a timer coroutine, and Update pushes the ball every frame while the flag is set. The
 * coroutine checks every attack duration whether the button is still held (cleared by StopAttack)
 * and stops the spin once it is released. OnEnable detaches the flail from its parent, and
 * DisableWeapon puts it back under that parent.
 */
using UnityEngine;
using System.Collections;

public class FlailController : MeleeWeaponController
{
    public Rigidbody BallRigidbody;

    AudioSource _audioSourceWoosh;

    /// <summary>
    /// Parent captured in OnEnable so DisableWeapon can reattach the flail after it has been moved
    /// to the scene root.
    /// </summary>
    Transform _startParentTransform;
    Transform _sharkTransform;

    /// <summary>
    /// Read every frame by ManageSpin; set by TriggerAttack, cleared only through StopSpin.
    /// </summary>
    bool _shouldSpin;
    /// <summary>
    /// Polled by StopSpinCoroutine to decide whether the spin continues for another attack
    /// duration.
    /// </summary>
    bool _attackButtonPressed;

    /// <summary>
    /// Magnitude of the tangential force added each frame while spinning; AddForce uses the default
    /// Force mode, so it scales with the physics step.
    /// </summary>
    float _attackForce = 35.0f;
    float _attackDuration = 1.0f;
    float _attackCooldown = 2.0f;
    /// <summary>
    /// Starts at 0 and is reset to 0 by DisableWeapon, so the first trigger succeeds only once
    /// Time.time exceeds the 2 second cooldown.
    /// </summary>
    float _lastTriggerAttackTime;

    Coroutine _stopSpinCoroutine;

    void Start()
    {
        _sharkTransform = GameObject.FindGameObjectWithTag("SharkTransform").transform;

        InitAudio();
    }

    void Update()
    {
        ManageSpin();
    }

    void OnEnable()
    {
        // Stores the parent before detaching, so the flail moves in world space instead of
        // following its parent's transform.
        _startParentTransform = transform.parent;
        transform.SetParent(null);
    }

    public override void TriggerAttack()
    {
        // Strict comparison: with the last trigger at t=5, a new trigger is accepted only when
        // Time.time is above 7.
        if (Time.time - _lastTriggerAttackTime > _attackCooldown)
        {
            _lastTriggerAttackTime = Time.time;
            _attackButtonPressed = true;

            if(_audioSourceWoosh.isPlaying == false)
            {
                _audioSourceWoosh.Play();
            }

            base.TriggerAttack();

            _shouldSpin = true;

            // Stops any timer still running so only one timer can end the spin, and the new attack
            // gets a full duration.
            if (_stopSpinCoroutine != null)
            {
                StopCoroutine(_stopSpinCoroutine);
            }

            _stopSpinCoroutine = StartCoroutine(StopSpinCoroutine());

        }
    }

    public override void StopAttack()
    {
        base.StopAttack();
        _attackButtonPressed = false;
    }

    public override void DisableWeapon()
    {
        // Clearing the time means the cooldown does not carry over to the next time the weapon is
        // enabled.
        _lastTriggerAttackTime = 0.0f;
        _attackButtonPressed = false;
        StopSpin();

        if (_startParentTransform != null)
        {
            transform.SetParent(_startParentTransform);
        }

        base.DisableWeapon();
    }

    IEnumerator StopSpinCoroutine()
    {
        yield return new WaitForSeconds(_attackDuration);

        if (_attackButtonPressed)
        {
            // Restarts itself and stores the new handle, so TriggerAttack can still cancel the
            // timer that is currently running.
            _stopSpinCoroutine = StartCoroutine(StopSpinCoroutine());
        }
        else
        {
            StopSpin();
        }
    }

    void StopSpin()
    {
        _shouldSpin = false;
    }

    void ManageSpin()
    {
        if(_shouldSpin)
        {
            // Flattens the offset from shark to ball onto the horizontal plane. For a ball 2 units
            // along +x, this gives (1,0,0).
            Vector3 bodyToBallVector = Vector3.ProjectOnPlane(BallRigidbody.transform.position - _sharkTransform.position, Vector3.up).normalized;
            // The cross product with up is perpendicular to that radius. For (1,0,0) it gives
            // (0,0,1), so the force is (0,0,35) and the ball is pushed around the shark instead of
            // toward or away from it.
            Vector3 bodyToBallLeftVector = Vector3.Cross(bodyToBallVector, Vector3.up).normalized;
            Vector3 spinForce = bodyToBallLeftVector * _attackForce;
            BallRigidbody.AddForce(spinForce);
        }

    }

    void InitAudio()
    {
        _audioSourceWoosh = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);

        _audioSourceWoosh.clip = AudioManager.Instance.WEAPON_FLAIL_WOOSH;
        _audioSourceWoosh.spatialBlend = 0.0f;
        _audioSourceWoosh.volume = 0.1f;
    }
}
