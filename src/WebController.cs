/*
 * Sets up a rope between a harpoon and a hit point. Init spawns a marker object at the hit
 * position as the rope's target, moves this object to the launch transform and joins it to the
 * harpoon's rigidbody. Only then does it build the rope.
 */
using UnityEngine;

public class WebController : MonoBehaviour
{
    private Joint _harpoonJoint;
    private RopeController _rope;
    private GameObject _currentAttachPoint;
    public GameObject RopeAttachPointPrefab;

    private void Awake()
    {
        _harpoonJoint = GetComponent<Joint>();
        _rope = GetComponent<RopeController>();
    }

    private void OnDestroy()
    {
        // The spawned attach point belongs to this object and is removed together with it.
        Destroy(_currentAttachPoint);
    }

    public void Init(Vector3 attachPosition, Transform startPoint, Rigidbody harpoonRigidbody)
    {
        _currentAttachPoint = Instantiate(RopeAttachPointPrefab);
        _currentAttachPoint.transform.position = attachPosition;
        _rope.target = _currentAttachPoint.transform;
        InitHarpoonJoint(startPoint, harpoonRigidbody);
        _rope.InitRope();
    }

    private void InitHarpoonJoint(Transform startPoint, Rigidbody harpoonRigidbody)
    {
        transform.position = startPoint.position;
        transform.rotation = startPoint.rotation;
        _harpoonJoint.connectedBody = harpoonRigidbody;
    }
}
