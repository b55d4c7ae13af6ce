/*
 * Base for pickup gadgets. Until picked up, the item spins in place as a kinematic trigger. A
 * trigger or collision with any collider under a SharkController that has no equipment calls
 * EquipItem, which marks the item equipped and registers it with the shark. Subclasses extend
 * EquipItem and DropEquipment and call the base versions. DropEquipment returns the item to the
 * pose recorded in Start.
 */
using UnityEngine;

[RequireComponent(typeof(Collider), typeof(Rigidbody))]
public class UsableItemController : MonoBehaviour
{
    #region member fields

    protected AudioSource _audioSourcePickup;
    protected AudioSource _audioSourceDrop;

    protected float _rotationSpeed = 50;

    protected bool _equipped;
    protected Vector3 _startPosition;
    protected Quaternion _startRotation;
    protected Rigidbody _rigidbody;
    protected Collider _collider;
    protected MeshRenderer _meshRenderer;
    protected SharkController _shark;

    public LayerMask TerrainLayerMask;

    #endregion

    #region mono callbacks

    /// <summary>
    /// Subclasses call this first, because their own Start code relies on _rigidbody and the other
    /// cached components.
    /// </summary>
    protected virtual void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _collider = GetComponent<Collider>();
        _meshRenderer = GetComponent<MeshRenderer>();

        // As a kinematic trigger, the item does not fall, and overlaps still raise OnTriggerEnter.
        _rigidbody.isKinematic = true;
        _collider.isTrigger = true;

        // The pose is recorded once; every drop teleports the item back to it.
        _startPosition = transform.position;
        _startRotation = transform.rotation;

        InitAudio();
    }

    protected virtual void Update()
    {
        if (!_equipped)
        {
            // Spins about its local Z axis at 50° per second while unequipped.
            transform.Rotate(new Vector3(0, 0, _rotationSpeed * Time.deltaTime));
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        ManagePickUp(other);
    }

    /// <summary>
    /// Both trigger and collision contacts go through ManagePickUp.
    /// </summary>
    protected virtual void OnCollisionEnter(Collision collision)
    {
        ManagePickUp(collision.collider);
    }

    #endregion

    #region public methods

    public virtual void DropEquipment()
    {
        if(!_audioSourceDrop.isPlaying)
        {
            _audioSourceDrop.Play();
        }

        // Clearing _equipped resumes the spin and lets ManagePickUp accept a new pickup.
        _equipped = false;
        _rigidbody.isKinematic = true;
        transform.parent = null;
        transform.position = _startPosition;
        transform.rotation = _startRotation;
    }

    protected virtual void EquipItem(SharkController shark)
    {
        if(!_audioSourcePickup.isPlaying)
        {
            _audioSourcePickup.Play();
        }

        _equipped = true;
        _shark = shark;
        // ManagePickUp has already required shark.HasEquipment to be false before this call.
        shark.EquipUsableItem(this);
        TutorialManager.Instance.TriggerShowEquipment();
    }

    protected void ManagePickUp(Collider other)
    {
        if (!_equipped)
        {
            // GetComponentInParent checks the collider's own object and its ancestors, so a
            // collider on any part of the shark counts.
            SharkController shark = other.GetComponentInParent<SharkController>();

            if (shark != null && !shark.HasEquipment)
            {
                EquipItem(shark);
            }
        }
    }

    private void InitAudio()
    {
        _audioSourcePickup = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourcePickup.clip = AudioManager.Instance.EQUIP_PICKUP;
        _audioSourcePickup.spatialBlend = 0;
        // Pickup and drop sounds are 2D at a fifth of full volume.
        _audioSourcePickup.volume = 0.2f;

        _audioSourceDrop = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceDrop.clip = AudioManager.Instance.EQUIP_DROP;
        _audioSourceDrop.spatialBlend = 0;
        _audioSourceDrop.volume = 0.2f;
    }

    #endregion
}
