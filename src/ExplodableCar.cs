/*
 * Gives a vehicle a health pool that impacts and ranged hits wear down, and blows it up once when
 * health reaches zero. Collisions count only after a five-second grace period in scaled time and
 * above a relative speed of 30; each one subtracts that speed from health. Ranged damage applies
 * at any time. The explosion removes the vehicle's driving, AI, waypoint, police and audio
 * components and swaps in the burnt material. It then pushes nearby rigidbodies away, launches the
 * car upward, spawns a pooled explosion effect and awards coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class ExplodableCar : MonoBehaviour
{
    protected AudioSource _audioSourceExplosion;

    protected ExplosionPoolController _explosionPoolController;

    protected bool _canExplode;

    protected bool _alreadyExploded;

    protected Rigidbody _rigidbody;

    protected CarWaypointFollowController _carWaypointFollow;

    protected PoliceVehicleController _policeVehicle;

    protected CarAudio _carAudio;

    protected CarAIControl _carAIControl;

    protected CarController _carController;

    public List<MeshRenderer> Renderers;

    public Material BurntMaterial;

    /// <summary>
    /// Starting health. A collision at relative speed 40 removes 40, so it would take 75 such hits
    /// to reach zero.
    /// </summary>
    protected float _healthPoints = 3000f;

    protected float _explosionForce = 1000f;

    protected float _selfExplosionForceCoeff = 200f;

    protected float _explosionRadius = 20f;

    /// <summary>
    /// Seconds of scaled time after Start before collisions can do damage; contacts in that window
    /// are ignored.
    /// </summary>
    protected float _canExplodeDelay = 5f;

    protected float _minCollisionDamage = 30f;

    public int MoneyEarned = 250;

    private void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _explosionPoolController = FindObjectOfType<ExplosionPoolController>();
        StartCoroutine(CanExplodeCoroutine());
        _policeVehicle = GetComponent<PoliceVehicleController>();
        _carWaypointFollow = GetComponent<CarWaypointFollowController>();
        _carAudio = GetComponent<CarAudio>();
        _carAIControl = GetComponent<CarAIControl>();
        _carController = GetComponent<CarController>();
        InitAudio();
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Both conditions must hold. Slower bumps, and any hit during the grace period, leave
        // health unchanged.
        if (collision.relativeVelocity.magnitude > _minCollisionDamage && _canExplode)
        {
            _healthPoints -= collision.relativeVelocity.magnitude;
            ManageExplosion();
        }
    }

    public void TakeDamageFromRangeWeapon(float damagePoints)
    {
        _healthPoints -= damagePoints;
        ManageExplosion();
    }

    private void ManageExplosion()
    {
        // _alreadyExploded is set at the end of this block, so further damage to a wrecked car
        // does nothing.
        if (!_alreadyExploded && _healthPoints <= 0f)
        {
            if (!_audioSourceExplosion.isPlaying)
            {
                _audioSourceExplosion.Play();
            }
            // The achievement fires for a car with a PoliceVehicleController, or for any object
            // whose name contains "police" in any letter case.
            if (_policeVehicle != null || gameObject.name.ToLower().Contains("police"))
            {
                SteamAchievementsManager.Instance.DeclarePoliceCarBlowUp();
            }
            // Components that have an Explode or sound-stop hook are told first and then removed
            // from the car.
            if (_policeVehicle != null)
            {
                _policeVehicle.Explode();
                Destroy(_policeVehicle);
            }
            if (_carWaypointFollow != null)
            {
                _carWaypointFollow.Explode();
                Destroy(_carWaypointFollow);
            }
            if (_carAIControl != null)
            {
                Destroy(_carAIControl);
            }
            if (_carAudio != null)
            {
                _carAudio.PreventPlayingSound();
                Destroy(_carAudio);
            }
            if (_carController != null)
            {
                Destroy(_carController);
            }
            foreach (MeshRenderer renderer in Renderers)
            {
                renderer.material = BurntMaterial;
            }
            // Every rigidbody within 20 units other than the car's own gets a radial push of 1000
            // that weakens with distance.
            Collider[] colliders = Physics.OverlapSphere(transform.position, _explosionRadius);
            foreach (Collider collider in colliders)
            {
                Rigidbody hitRigidbody = collider.gameObject.GetComponent<Rigidbody>();
                if (hitRigidbody != null && !hitRigidbody.Equals(_rigidbody))
                {
                    hitRigidbody.AddExplosionForce(_explosionForce, transform.position, _explosionRadius);
                }
            }
            // The upward kick scales with mass, giving every car the same lift: a 1500 kg car
            // receives a force of 300000.
            float selfExplosionForce = _rigidbody.mass * _selfExplosionForceCoeff;
            _rigidbody.AddForce(Vector3.up * selfExplosionForce);
            _explosionPoolController.InstantiateElement(transform.position);
            CoinsController.Instance.EarnCoins(MoneyEarned);
            _alreadyExploded = true;
        }
    }

    protected IEnumerator CanExplodeCoroutine()
    {
        yield return new WaitForSeconds(_canExplodeDelay);
        _canExplode = true;
    }

    protected void InitAudio()
    {
        _audioSourceExplosion = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceExplosion.clip = AudioManager.Instance.EXPLOSION_CAR;
    }
}
