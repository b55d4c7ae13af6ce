/*
 * Breaks a fracturable object apart once, either when Explode is called or when something hits it
 * faster than MinExplosionCollisionForce. Exploding plays the sound, disables the object's own
 * collider, hands the impact point and ExplosionForce to the FracturedObject and awards
 * CoinsEarned.
 */
using UnityEngine;

[RequireComponent(typeof(FracturedObject))]
[RequireComponent(typeof(Collider))]
public class ExplodableFracturingObject : MonoBehaviour
{
    protected AudioSource _audioSourceExplosion;

    private FracturedObject _fracturedObject;

    private Collider _collider;

    private bool _alreadyExploded;

    public float MinExplosionCollisionForce;

    public float ExplosionForce;

    public int CoinsEarned;

    private void Start()
    {
        _fracturedObject = GetComponent<FracturedObject>();
        _collider = GetComponent<Collider>();
        InitAudio();
    }

    public void Explode(Vector3 explodeStartPoint)
    {
        if (!_alreadyExploded)
        {
            if (!_audioSourceExplosion.isPlaying)
            {
                _audioSourceExplosion.Play();
            }
            // Turns off the intact object's collider so it no longer blocks anything once
            // fractured.
            _collider.enabled = false;
            _fracturedObject.Explode(explodeStartPoint, ExplosionForce);
            CoinsController.Instance.EarnCoins(CoinsEarned);
            _alreadyExploded = true;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.relativeVelocity.magnitude > MinExplosionCollisionForce && !_alreadyExploded)
        {
            Explode(collision.contacts[0].point);
            if (collision.rigidbody != null)
            {
                // Pushes the hitting body mostly upward, by ExplosionForce times 10, plus a unit
                // vector against the relative velocity.
                collision.rigidbody.AddForce(-collision.relativeVelocity.normalized + Vector3.up * ExplosionForce * 10f);
            }
        }
    }

    private void InitAudio()
    {
        _audioSourceExplosion = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceExplosion.clip = AudioManager.Instance.EXPLOSION_BUILDING;
    }
}
