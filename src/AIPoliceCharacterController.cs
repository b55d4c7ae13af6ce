/*
 * Police variant of the civilian character: instead of fleeing, it holds a set distance from the
 * shark, turns to face it and shoots at a fixed random interval with a small random aiming error.
 * Hit points absorb damage, so a hit that leaves health at or above zero only plays a hurt sound
 * and a hit animation. Dead bodies are destroyed after a delay unless they are still being bitten.
 * Update, after the base behaviour, aims, decides whether to fire and reports sightings;
 * LateUpdate then jitters the muzzle and fires using that same frame's aim.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class AIPoliceCharacterController : AICharacterController
{
    [Header("Shoot Parameters")] 
    public Transform BulletStartTransform; // Where bullets spawn
    public GameObject
        MuzzleFlashObject; // The visual element representing the explosion of gunpowder at bullet spawn time

    protected float _healthPoints = 500;

    protected float _sharkWalkDistance = 40; // Medium distance from shark


    /// <summary>
    /// Distance bands: under 10 the officer runs away, between 10 and 20 it holds position, from 20
    /// to 40 it walks toward the shark, and beyond 40 it runs toward it.
    /// </summary>
    protected float _sharkSteadyDistance = 20;
    protected float _sharkDangerDistance = 10;
    protected float _sharkVisionDistance = 150; // Shark detection distance
    protected float _aimRotationSpeed = 10; // How quick the root adjusts to aim for the shark 
    protected float _muzzleFlashDuration = 0.1f; // How long the explosion of gunpowder is visible

    /// <summary>
    /// One cooldown between these bounds is drawn at start and used for every shot.
    /// </summary>
    protected float _fireCoolDownMin = 1;
    protected float _fireCoolDownMax = 2;

    protected float _shouldFireDistance = 200; // How close does the shark need to be to be shot at

    /// <summary>
    /// Stays at MaxValue until the first behaviour update measures a real distance, which keeps the
    /// fire range check false.
    /// </summary>
    protected float _sharkDistance = float.MaxValue; // Distance between shark and character

    /// <summary>
    /// Maximum random deviation, in degrees, on each of the pitch and yaw axes, redrawn every
    /// frame.
    /// </summary>
    protected float _aimAngleErrorMax = 2; // How is the characters accuracy


    protected AudioSource _audioSourceGunShoot;
    
    protected AudioSource _audioSourceTakeDamage;
    
    protected float _corpseDestroyDelay = 10f; // How much does it take to dissapear after death

    protected float _fireCooldown; // Modulate this to adjust difficulty

    protected float _fireLastTime; // Keep track of previous shot

    protected bool _shouldFire;

    protected Vector3 _lastFireDirection; // Firing direction

    protected Coroutine _muzzleFlashCoroutine;

    #region Unity Functions

    protected override void Start()
    {
        base.Start();

        InitFireCooldown();
        // Starting from now makes the first shot wait one full cooldown.
        _fireLastTime = Time.time;
    }

    protected override void Update()
    {
        base.Update();
        
        if(!GameController.Instance.IsPaused)
        {
            ManageGunFacing();
            ManageShouldFire();
            ManageCentralReport();
        }
    }

    protected void LateUpdate()
    {
        if(!GameController.Instance.IsPaused) 
        {
            ManageFireOrientation();
            ManageFire();
        }
    }
    #endregion
    
    /// <summary>
    /// A corpse timer that ran out during the bite is restarted once the body is free.
    /// </summary>
    public override void ReleaseBite()
    {
        base.ReleaseBite();
        
        if(_shouldDestroyAfterBiteRelease)
        {
            StartCoroutine(DestroyCorpseInSeconds());
        }
    }
    /// <summary>
    /// Destroys the whole character after _corpseDestroyDelay seconds; if the body is being bitten
    /// at that moment, it only sets the flag that makes ReleaseBite start the wait again.
    /// </summary>
    public IEnumerator DestroyCorpseInSeconds()
    {
        yield return new WaitForSeconds(_corpseDestroyDelay);

        if(!IsBeingBitten)
        {
            Destroy(gameObject);
        }
        else
        {
            _shouldDestroyAfterBiteRelease = true;
        }
    }

    #region Init

    protected override void InitReferences()
    {
        base.InitReferences();
        
    }

    protected void InitFireCooldown()
    {
        _fireCooldown = UnityEngine.Random.Range(_fireCoolDownMin, _fireCoolDownMax);
    }

    #endregion

    /// <summary>
    /// A target is recomputed only when no pursuit path is set, the path end is within 10 units, or
    /// the shark is between 40 and 150 units away, so a distant but visible shark is re-tracked
    /// every frame.
    /// </summary>
    protected override void ManageBehaviour()
    {
        if(!RagdollEnabled)
        {
            _sharkDistance = Vector3.Distance(transform.position,_sharkTransform.position);

            if(!_hasRunDestination || Vector3.Distance(transform.position,_runDestination) < 10 || (_sharkDistance>_sharkWalkDistance && _sharkDistance < _sharkVisionDistance) )
            {
                if(_sharkDistance > _sharkWalkDistance || _sharkDistance <_sharkDangerDistance)
                {
                    Run();
                }
                else
                {
                    Walk();
                }
                
                bool isPursuing = false;
                Vector3 idealTarget = Vector3.zero;
                
                
                if(_sharkDistance>_sharkDangerDistance && _sharkDistance < _sharkSteadyDistance)
                {
                }
                else if(_sharkDistance < _sharkDangerDistance)
                {
                    Vector3 runDirection = (transform.position-_sharkTransform.position).normalized;
                    runDirection.y = 0;

                    // Backs off by the shortfall to the steady distance; a shark at 6 units gives
                    // a 14 unit retreat.
                    float runDistance =_sharkSteadyDistance-_sharkDistance;

                    Mathf.Clamp(runDistance,0,_sharkSteadyDistance);
                    
                    idealTarget = transform.position + runDirection*runDistance;
                    
                    isPursuing = true;             
                }
                else
                {
                    Vector3 runDirection = (_sharkTransform.position-transform.position).normalized;
                    runDirection.y = 0;

                    // Approaches until the steady distance remains; a shark at 35 gives a 15 unit
                    // move. At exactly the danger distance the value would be -10, so it becomes
                    // 0.
                    float runDistance =_sharkDistance-_sharkSteadyDistance;
                    if(runDistance <0)
                    {
                        runDistance = 0;
                    }
                    
                    idealTarget = transform.position + runDirection*runDistance;
                    
                    isPursuing = true;
                }

                if(isPursuing)
                {
                    bool hasTargetPath = FindPath(idealTarget);

                    if (hasTargetPath)
                    {
                        RaycastHit hit;
                        bool isValidTarget = Physics.Raycast(idealTarget + new Vector3(0, 100, 0), Vector3.down, out hit,
                            200f);

                        // Uses the same fallback over water or nothing as the civilian flee: a
                        // sideways target at _runTargetDistance.
                        if (!isValidTarget || (isValidTarget && hit.collider.gameObject.CompareTag("Water")))
                        {
                            Vector3 directionToShark = idealTarget - _sharkTransform.position;
                            directionToShark.y = 0;
                            Vector3 runDirection = Vector3.Cross(directionToShark, Vector3.up).normalized;

                            idealTarget = transform.position + runDirection * _runTargetDistance;
                            hasTargetPath = FindPath(idealTarget);
                        }
                    }

                    if(_navMeshAgent!=null && hasTargetPath)
                    {
                        if(_navMeshPath.status == NavMeshPathStatus.PathComplete || _navMeshPath.status ==  NavMeshPathStatus.PathPartial)
                        {
                            _navMeshAgent.SetPath(_navMeshPath);
                            
                            _hasRunDestination = true;
                        }
                    }                    
                }
                else
                {
                    // In the hold band the pursuit flag is cleared, so the next frame
                    // re-evaluates.
                    _hasRunDestination = false;
                }
            }
        }
    }

    /// <summary>
    /// Damage comes off health first. The ragdoll, with its coins, murder report and kill, only
    /// follows once health drops below zero or activation is forced by a bite or drowning. With 500
    /// health and three hits of magnitude 200, health goes 300, 100, -100, so the officer dies on
    /// the third.
    /// </summary>
    protected override void ActivateRagdoll(float damage,bool forceRagdollActivation = false, WeaponController weaponUsed = null)
    {
        _healthPoints -= damage;
        if(_healthPoints<0 || forceRagdollActivation)
        {
            base.ActivateRagdoll(damage,forceRagdollActivation,weaponUsed);
            StartCoroutine(DestroyCorpseInSeconds());
        }
        else
        {
            if(!_audioSourceTakeDamage.isPlaying)
            {
                _audioSourceTakeDamage.Play();
            }
            _animator.SetTrigger("hit");
        }
    }

    protected void ManageGunFacing() // Adjusts the body's orientation for the shooter to fire at the shark
    {
        // Turns only while standing or stopped, at most _aimRotationSpeed radians per second;
        // while moving, _lastFireDirection keeps the last aim.
        if(!RagdollEnabled && (!_isRunning || _navMeshAgent.velocity.magnitude==0))
        {
            Vector3 idealFireDirection = _sharkTransform.position - BulletStartTransform.position;
            _lastFireDirection =Vector3.RotateTowards(transform.forward,idealFireDirection,_aimRotationSpeed*Time.deltaTime,0);
        
            transform.rotation = Quaternion.LookRotation(_lastFireDirection);
        }
    }

    protected void ManageShouldFire() // The guy fires under some conditions
    {
        _shouldFire = (!_isRunning || _navMeshAgent.velocity.magnitude == 0) && _sharkDistance<_shouldFireDistance && !RagdollEnabled;
    }

    protected void ManageFire()
    {
         // Shots are spaced by more than _fireCooldown seconds, since _fireLastTime only advances
         // when a shot is fired.
         if (_shouldFire && Time.time - _fireLastTime > _fireCooldown)
         {
             Fire();
             
             _fireLastTime = Time.time;
         }
    }

    protected void ManageFireOrientation() // Adjusts fire orientation to have an error factor in the aiming axis
    {
            Vector3 currentFireDirection = _lastFireDirection;
            // Before any aim exists, the direction is zero and the muzzle keeps its current
            // rotation.
            float errorX = UnityEngine.Random.Range(-_aimAngleErrorMax,_aimAngleErrorMax);
            float errorY = UnityEngine.Random.Range(-_aimAngleErrorMax,_aimAngleErrorMax);
            
            Quaternion errorTransform = Quaternion.Euler(errorX,errorY,0);
            currentFireDirection = errorTransform * currentFireDirection;

            if(currentFireDirection != Vector3.zero)
            {
                BulletStartTransform.rotation = Quaternion.LookRotation(currentFireDirection);
            }
    }

    protected void Fire() // Fires bullet, with adjusted parameters for orientation
    {
        // Stop then Play restarts the gunshot clip even if the previous one is still sounding.
        _audioSourceGunShoot.Stop();
        _audioSourceGunShoot.Play();

        // Cancelling the previous flash timer keeps a quick second shot's flash on for a full
        // _muzzleFlashDuration.
        if(_muzzleFlashCoroutine!= null)
        {
            StopCoroutine(_muzzleFlashCoroutine);
        }
        
        MuzzleFlashObject.SetActive(true);
        _muzzleFlashCoroutine = StartCoroutine(DeactivateMuzzleFlashInSeconds());

        // The bullet follows the muzzle's forward, which already includes this frame's aim error.
        PoliceBulletPoolController.Instance.InstantiateElement(BulletStartTransform.position,BulletStartTransform.forward);
    }

    protected IEnumerator DeactivateMuzzleFlashInSeconds() // For visual effect on fire (flash at muzzle)
    {
        yield return new WaitForSeconds(_muzzleFlashDuration);
        MuzzleFlashObject.SetActive(false);
    }

    /// <summary>
    /// Reports a sighting to PoliceManager on every frame a living officer is within 150 units of
    /// the shark.
    /// </summary>
    private void ManageCentralReport()
    {
        float sharkToCopDist = Vector3.Distance(_sharkTransform.position, transform.position);
        if (sharkToCopDist < _sharkVisionDistance && !RagdollEnabled)
        {
            PoliceManager.Instance.ReportSharkVision();
        }
    }

    /// <summary>
    /// Adds gunshot and hurt sources to the base fear and death sources; the gunshot keeps the
    /// volume the factory gives it.
    /// </summary>
    protected override void InitAudio()
    {
        base.InitAudio();
        
        _audioSourceGunShoot = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceGunShoot.clip = AudioManager.Instance.COP_GUN_SHOOT;
        
        _audioSourceTakeDamage = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceTakeDamage.clip = _isMale ? AudioManager.Instance.COP_TAKE_DAMAGE_MALE : AudioManager.Instance.COP_TAKE_DAMAGE_FEMALE;
        _audioSourceTakeDamage.volume = 0.5f;
    }
}
