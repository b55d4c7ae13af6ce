/*
 * A harpoon gadget that, once picked up, leaves the hierarchy and is held to the shark's body
 * rigidbody by a FixedJoint. WeaveWeb toggles a cable. With no web, it raycasts horizontally from
 * above the shark for terrain, spawns WebPrefab anchored at the nearest hit and makes the harpoon
 * heavier. With a web, it destroys it and restores the mass. MoveSuit applies camera-relative
 * horizontal force through the shark's ConstantForce. Dropping tears down the web and the joint
 * before the base class resets the item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HarpoonController : UsableItemController
{
    #region member fields

    private AudioSource _audioSourceLaunchFail;
    private AudioSource _audioSourceLaunchSuccess;
    private AudioSource _audioSourceDetach;

    public GameObject WebPrefab;
    public GameObject HarpoonArrow;
    public Transform CableStartPosition;

    /// <summary>
    /// Read in Start, and restored whenever the web is removed or the item is dropped.
    /// </summary>
    private float _baseRigidbodyMass;
    /// <summary>
    /// Mass used while a web is attached.
    /// </summary>
    private float _attachedRigidbodyMass = 5;

    private string helpString = "Throw harpoon";

    private float _airControlSpeed = 75;

    private float _webWeaveMaxDistance = 100;

    /// <summary>
    /// Heights above the shark where the rays start; the low height is tried only when every ray
    /// from the high one misses.
    /// </summary>
    private float _weaveDetectionHeightOffsetHi = 20;
    private float _weaveDetectionHeightOffsetLow = 5;

    private FixedJoint _fixedJoint;
    private GameObject _currentWeb;
    private Renderer _renderer;

    private Transform _sharkTransform;

    private string _sharkTransformTag = "SharkTransform";

    #endregion

    #region mono callbacks

    protected override void Start()
    {
        base.Start();

        // base.Start has already fetched _rigidbody, so its mass can be read here.
        _baseRigidbodyMass = _rigidbody.mass;

        InitAudio();
    }

    #endregion

    #region public properties

    public bool HasWebAttached
    {
        get
        {
            // Unity's overloaded null comparison also treats a destroyed web as null, so this
            // turns false once Destroy has taken effect.
            return _currentWeb != null;
        }
    }

    #endregion

    #region public methods

    protected override void EquipItem(SharkController shark)
    {
        base.EquipItem(shark);

        _fixedJoint = GetComponent<FixedJoint>();

        _sharkTransform = GameObject.FindGameObjectWithTag(_sharkTransformTag).transform;

        // With no parent, localPosition and localRotation are world values; the FixedJoint, not
        // parenting, keeps the harpoon with the shark.
        transform.SetParent(null);
        transform.localPosition = shark.HarpoonAttachPoint.position;
        transform.localRotation = shark.HarpoonAttachPoint.rotation;

        _fixedJoint.connectedBody = _shark.BodyRigidbody;
        // base.Start made the body kinematic; it must be dynamic for the joint to move it with the
        // shark.
        _rigidbody.isKinematic = false;
        
        GadgetHelpInfoController.Instance.DisplayHelpInfo(helpString);
        HarpoonArrow.SetActive(true);
    }

    public void MoveSuit(float forwardInput, float rightInput)
    {
        Vector3 camForward = Camera.main.transform.forward;
        Vector3 camRight = Camera.main.transform.right;

        // Zeroing Y keeps the force horizontal, but the vectors are not renormalized. With the
        // camera pitched 60° down, forward keeps a horizontal length of 0.5, so full forward input
        // gives 37.5 instead of 75.
        camForward.y = 0;
        camRight.y = 0;

        var relForwardMovement = camForward * forwardInput * _airControlSpeed;
        var relRightMovement = camRight * rightInput * _airControlSpeed;
        var force = relForwardMovement + relRightMovement;
        // Halves diagonal full input. On a level camera, forward 1 plus right 1 sums to about 106
        // units, which becomes about 53.
        if(Mathf.Abs(forwardInput) == 1 && Mathf.Abs(rightInput) == 1)
        {
            force /= 2;
        }

        // The value is written into the shark's ConstantForce, so it keeps acting every physics
        // step until overwritten.
        _shark.MovementConstantForce.force = force;
    }

        public void WeaveWeb()
    {
        if (!HasWebAttached)
        {
            RaycastHit hit;
            Vector3 forward = Camera.main.transform.forward;
            Vector3 right = Camera.main.transform.right;

            forward.y = 0;
            right.y = 0;
            
            List<Vector3> hitPoints = new List<Vector3>();

            // Five probes: forward, right, left, forward-right and forward-left. Each starts 20
            // units above the shark, reaches up to 100 units and hits only TerrainLayerMask.
            if (Physics.Raycast(_sharkTransform.position + Vector3.up * _weaveDetectionHeightOffsetHi, forward, out hit, _webWeaveMaxDistance, TerrainLayerMask.value))
            {
                hitPoints.Add(hit.point);
            }

            if (Physics.Raycast(_sharkTransform.position + Vector3.up * _weaveDetectionHeightOffsetHi, right, out hit, _webWeaveMaxDistance, TerrainLayerMask.value))
            {
                hitPoints.Add(hit.point);
            }

            if (Physics.Raycast(_sharkTransform.position + Vector3.up * _weaveDetectionHeightOffsetHi, -right, out hit, _webWeaveMaxDistance, TerrainLayerMask.value))
            {
                hitPoints.Add(hit.point);
            }

            if (Physics.Raycast(_sharkTransform.position + Vector3.up * _weaveDetectionHeightOffsetHi, forward + right, out hit, _webWeaveMaxDistance, TerrainLayerMask.value))
            {
                hitPoints.Add(hit.point);
            }

            if (Physics.Raycast(_sharkTransform.position + Vector3.up * _weaveDetectionHeightOffsetHi, forward - right, out hit, _webWeaveMaxDistance, TerrainLayerMask.value))
            {
                hitPoints.Add(hit.point);
            }

            // The fallback repeats the same five directions from 5 units up.
            if (hitPoints.Count == 0)
            {
                if (Physics.Raycast(_sharkTransform.position + Vector3.up * _weaveDetectionHeightOffsetLow, forward, out hit, _webWeaveMaxDistance, TerrainLayerMask.value))
                {
                    hitPoints.Add(hit.point);
                }

                if (Physics.Raycast(_sharkTransform.position + Vector3.up * _weaveDetectionHeightOffsetLow, right, out hit, _webWeaveMaxDistance, TerrainLayerMask.value))
                {
                    hitPoints.Add(hit.point);
                }

                if (Physics.Raycast(_sharkTransform.position + Vector3.up * _weaveDetectionHeightOffsetLow, -right, out hit, _webWeaveMaxDistance, TerrainLayerMask.value))
                {
                    hitPoints.Add(hit.point);
                }

                if (Physics.Raycast(_sharkTransform.position + Vector3.up * _weaveDetectionHeightOffsetLow, forward + right, out hit, _webWeaveMaxDistance, TerrainLayerMask.value))
                {
                    hitPoints.Add(hit.point);
                }

                if (Physics.Raycast(_sharkTransform.position + Vector3.up * _weaveDetectionHeightOffsetLow, forward - right, out hit, _webWeaveMaxDistance, TerrainLayerMask.value))
                {
                    hitPoints.Add(hit.point);
                }
            }
            
            if (hitPoints.Count > 0)
            {
                HarpoonArrow.SetActive(false);

                // Distances are measured from the shark, not from the ray origin. With hits at 30
                // and 80 units, the web anchors at the 30-unit point.
                var sortedHitPoints = hitPoints.OrderBy(h => Vector3.Distance(_sharkTransform.position, h)).ToList();

                _rigidbody.mass = _attachedRigidbodyMass;

                _currentWeb = Instantiate(WebPrefab);
                // WebController gets the anchor point, the cable start transform and this
                // rigidbody.
                _currentWeb.GetComponent<WebController>().Init(sortedHitPoints.ElementAt(0), CableStartPosition, _rigidbody);

                if (!_audioSourceLaunchSuccess.isPlaying)
                {
                    _audioSourceLaunchSuccess.Play();
                }
            }
            else if (!_audioSourceLaunchFail.isPlaying)
            {
                _audioSourceLaunchFail.Play();
            }
        }
        else
        {
            if (!_audioSourceDetach.isPlaying)
            {
                _audioSourceDetach.Play();
            }

            HarpoonArrow.SetActive(true);
            _rigidbody.mass = _baseRigidbodyMass;
            // Destroy is deferred, so HasWebAttached stays true until the end of the frame.
            Destroy(_currentWeb);
        }
    }

    public override void DropEquipment()
    {
        HarpoonArrow.SetActive(true);
        _rigidbody.mass = _baseRigidbodyMass;
        Destroy(_currentWeb);
        // Clearing the joint before the base class makes the item kinematic and moves it back to
        // its start keeps the shark from staying bound to it.
        _fixedJoint.connectedBody = null;
        
        base.DropEquipment();

        GadgetHelpInfoController.Instance.HideHelpInfo();
    }

    private void InitAudio()
    {
        _audioSourceLaunchFail = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceLaunchFail.clip = AudioManager.Instance.EQUIP_HARPOON_LAUNCH_FAIL;

        _audioSourceLaunchSuccess = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceLaunchSuccess.clip = AudioManager.Instance.EQUIP_HARPOON_LAUNCH_SUCCESS;

        _audioSourceDetach = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceDetach.clip = AudioManager.Instance.EQUIP_HARPOON_DETACH;
        // The detach sound plays at half volume.
        _audioSourceDetach.volume = 0.5f;
    }

    #endregion
}
