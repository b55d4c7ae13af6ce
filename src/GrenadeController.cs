/*
 * Runs one launched grenade from flight to detonation. Update counts how long it has been alive
 * and detonates it after 4 seconds, and a collision detonates it once more than 0.1 seconds have
 * passed. Explode runs only once: it plays the sound and hands cleanup to the audio helper, spawns
 * the pooled effect, and damages everything in the launcher's enemy layers within 10 units. Then
 * it destroys the grenade. ParentLauncher must be set before the first detonation, because the
 * enemy layer mask is read from it.
 */
using UnityEngine;

public class GrenadeController : MonoBehaviour {

    public GrenadeLauncherController ParentLauncher;

    AudioSource _audioSourceExplosion;
    GrenadeExplosionAudioController _audioController;

    ExplosionPoolController _explosionFXPool;

    /// <summary>
    /// Collisions before this many seconds of life are ignored, so the grenade does not go off at
    /// its spawn point.
    /// </summary>
    float _minTimeBeforeExplosion = 0.1f;
    float _maxTimeAlive = 4.0f;
    float _timeAlive;
    /// <summary>
    /// Guards Explode. Destroy is deferred until the end of the frame, so a timeout and a collision
    /// in the same frame could otherwise both detonate.
    /// </summary>
    bool _exploded;
    float _explosionRadius = 10.0f;
    float _characterHitForce = 30.0f;
    float _bitableObjectHitForce = 7.0f;
    float _carExplodeDamage = 200.0f;

    void Start () {
        _explosionFXPool = FindObjectOfType<ExplosionPoolController>();

        InitAudio();
    }

	void Update () {

        _timeAlive += Time.deltaTime;

        if(_timeAlive > _maxTimeAlive)
        {
            Explode();
        }
	}

    void OnCollisionEnter(Collision collision)
    {
        if(_timeAlive > _minTimeBeforeExplosion)
        {
            Explode();
        }
    }

    void Explode()
    {
        if (_exploded)
        {
            return;
        }
        _exploded = true;

        if(_audioSourceExplosion.isPlaying == false)
        {
            _audioSourceExplosion.Play();
            // The audio helper detaches itself in its own Start, and this flag makes it destroy
            // itself after the clip ends, because the grenade itself is destroyed below.
            _audioController.DestroyOnceFinishedPlaying();
        }

        _explosionFXPool.InstantiateElement(transform.position);

        // The enemy layer mask comes from the launcher that set ParentLauncher, so a grenade
        // spawned without one fails here.
        Collider[] colliders = Physics.OverlapSphere(transform.position, _explosionRadius, ParentLauncher.EnemiesLayerMask.value);

        // Handles each collider found, so an object with several colliders in range is hit once
        // per collider.
        foreach (Collider collider in colliders)
        {
            GameObject hitObject = collider.gameObject;

            // Knockback points from the blast centre to the collider's pivot. A collider 5 units
            // along +x gets (30,0,0) if it is a character, or (7,0,0) if it is a bitable object.
            Vector3 directionFromExplosionToCollider = (collider.gameObject.transform.position - transform.position).normalized;
            AICharacterController aiCharacter = HierarchyHelper.GetComponentInParents<AICharacterController>(hitObject);
            SimpleBitableObjectController simpleBitableObject = HierarchyHelper.GetComponentInParents<SimpleBitableObjectController>(hitObject);
            ExplodableFracturingObject explodableFracturingObject = HierarchyHelper.GetComponentInParents<ExplodableFracturingObject>(hitObject);

            Vector3 characterHitForceVector = directionFromExplosionToCollider * _characterHitForce;

            Vector3 bitableObjectHitForceVector = directionFromExplosionToCollider * _bitableObjectHitForce;

            // Checked in priority order: an AI character, then a bitable object (a car on that
            // object takes fixed damage instead of force), then a fracturing object. Only the
            // first match is applied.
            if (aiCharacter != null)
            {
                aiCharacter.TakeDamageFromRangeWeapon(characterHitForceVector, collider.transform.position, ParentLauncher);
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
                    simpleBitableObject.TakeDamageFromRangeWeapon(bitableObjectHitForceVector);
                }
            }
            else if(explodableFracturingObject != null)
            { 
                explodableFracturingObject.Explode(hitObject.transform.position);
            }

        }

        Destroy(gameObject);
    }

    void InitAudio()
    {
        _audioSourceExplosion = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceExplosion.clip = AudioManager.Instance.WEAPON_GRENADE_EXPLOSION;
        _audioController = _audioSourceExplosion.gameObject.AddComponent<GrenadeExplosionAudioController>();
    }
}
