/*
 * Physics prop the shark can bite. BeBitten turns its colliders into triggers on the mouth's layer
 * and parents the object, made kinematic, to the mouth; ReleaseBite undoes both steps. Coins are
 * paid at most once per object, on the first bite or the first collision with something on the
 * "Shark" layer. Collision sounds play only when the object is not bitten, the sound is not
 * already playing, and at least _canPlayAudioDelay seconds have passed since Start.
 */
using UnityEngine;
using System.Collections;

public class SimpleBitableObjectController : MonoBehaviour, IBiteCompatible, ICoinCompatible
{
    protected AudioSource _audioSourceCollision;

    protected Rigidbody _rigidbody;
    protected Collider[] _allColliders;

    protected bool _canPlayAudio;
    /// <summary>
    /// Seconds after Start during which collisions stay silent, so impacts while the object settles
    /// at spawn make no sound.
    /// </summary>
    protected float _canPlayAudioDelay = 1.0f;

    /// <summary>
    /// Saved from the root at bite time and written back to every collider on release. A child
    /// collider that started on another layer therefore ends up on the root's layer.
    /// </summary>
    protected int _baseLayer;

    private bool _coinsAlreadyEarned;
    private bool _beingBitten;
    private bool _alreadyBittenOnce;

    public int CoinsEarned = 10;

    private void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _allColliders = GetComponentsInChildren<Collider>();

        InitAudio();

        StartCoroutine(SetCanPlayAudio());
    }

    public Transform GetBitePivot()
    {
        return _rigidbody.transform;
    }

    public void BeBitten(Transform mouthTransform, Vector3 objectOffset)
    {
        _baseLayer = gameObject.layer;

        // Disable all colliders
        foreach (Collider col in _allColliders)
        {
            // Triggers produce no physical contacts, so the held object stops pushing against the
            // shark. Moving it onto the mouth's layer puts it under that layer's collision rules.
            col.isTrigger = true;
            col.gameObject.layer = mouthTransform.gameObject.layer;
        }
        
        // Rigbody becomes kinematic and is attached to the mouth of the shark
        AttachToBitingBody(mouthTransform, objectOffset);

        // Give coins to player
        TriggerCoinEarning();

        _beingBitten = true;

        // First time Bit achievement
        if(!_alreadyBittenOnce)
        {
            _alreadyBittenOnce = true;

            if(GetComponent<ExplodableCar>() != null)
            {
                SteamAchievementsManager.Instance.DeclareCarBiting();
            }
        }
    }

    public void TakeDamageFromRangeWeapon(Vector3 damageForce)
    {
        _rigidbody.AddForce(damageForce, ForceMode.Impulse);
    }

    public void ReleaseBite()
    {
        _beingBitten = false;

        // Rigidbody is detached from the mouth of the shark and stops being kinematic
        DetachFromBitingBody();

        // Restore all colliders
        foreach (Collider col in _allColliders)
        {
            col.isTrigger = false;
            col.gameObject.layer = _baseLayer;
        }
    }

    public void TriggerCoinEarning()
    {
        if(!_coinsAlreadyEarned)
        {
            CoinsController.Instance.EarnCoins(CoinsEarned, true);
            _coinsAlreadyEarned = true;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Touching the shark counts like a bite for payment. TriggerCoinEarning's flag keeps it to
        // a single payout.
        if(collision.collider.gameObject.layer.Equals(LayerMask.NameToLayer("Shark")))
        {
            // Give coins to player
            TriggerCoinEarning();
        }

        if (!_beingBitten && _canPlayAudio && !_audioSourceCollision.isPlaying)
        {
            _audioSourceCollision.Play();
        }
    }

    protected void AttachToBitingBody(Transform bitingBody, Vector3 objectOffset)
    {
        // Made kinematic first so physics stops moving the object. The offset is added in world
        // space and is not rotated to follow the mouth.
        _rigidbody.isKinematic = true;

        // Set transform parents
        transform.position = bitingBody.position + objectOffset;
        transform.parent = bitingBody;
    }

    protected void DetachFromBitingBody()
    {
        // Set transform parents
        transform.parent = null;

        _rigidbody.isKinematic = false;
    }

    private void InitAudio()
    {
        _audioSourceCollision = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceCollision.clip = AudioManager.Instance.BITABLE_COLLISION;
        _audioSourceCollision.volume = 0.5f;
    }

    private IEnumerator SetCanPlayAudio()
    {
        // _canPlayAudio stays false until this wait ends, which is one second with the default
        // delay.
        yield return new WaitForSeconds(_canPlayAudioDelay);

        _canPlayAudio = true;
    }
}
