/*
 * Sits on each ragdoll rigidbody and forwards collisions to the owning character while it is still
 * animated. It also lets bite code pin the body to a mouth by reparenting and freezing it, then
 * restores the earlier parent.
 */
using UnityEngine;

public class AICharacterRagdollPartController : MonoBehaviour
{
    private AICharacterController _parentAI;

    private Rigidbody _rigidbody;
    
	// Start is called before the first frame update
	void Start()
    {
        _parentAI = GetComponentInParent<AICharacterController>();
        _rigidbody = GetComponent<Rigidbody>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(!_parentAI.RagdollEnabled)
        {
            // The weapon is whatever WeaponController sits above the other collider in its
            // hierarchy, possibly none.
            WeaponController collidingWeapon = HierarchyHelper.GetComponentInParents<WeaponController>(collision.collider.gameObject);
            _parentAI.ReceiveCollisionFromRagdollPart(collision.relativeVelocity, collidingWeapon);
        }
    }

    /// <summary>
    /// Parent at the moment of the last attach, restored by DetachFromBitingBody.
    /// </summary>
    private Transform _baseParent;

    public void AttachToBitingBody(Transform bitingBody,Vector3 objectOffset)
    {
        _baseParent = transform.parent;
        _rigidbody.isKinematic = true;
        transform.position = bitingBody.position + objectOffset;
        transform.parent = bitingBody;
    }

    public void DetachFromBitingBody()
    {
        transform.parent = _baseParent;
        _rigidbody.isKinematic = false;
    }
}
