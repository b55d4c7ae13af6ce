/*
 * Builds a physical rope between this object and target. InitRope creates child joint objects,
 * each with a rigidbody, sphere collider and SpringJoint chained back to this object's rigidbody.
 * It then adds a CharacterJoint on the target linked to the last joint. While the rope flag is
 * set, LateUpdate draws a LineRenderer through the chain each frame. segments is fixed at 2, so
 * there is exactly one joint body.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(LineRenderer))]
public class RopeController : MonoBehaviour
{
    // public variables
    public Transform target;
    public float resolution = .5f;
    public float ropeDrag = .1f;
    public float ropeMass = .1f;
    public float ropeColRadius = .5f;
    public Vector3 swingAxis = new Vector3(1, 1, 1);
    public float lowTwistLimit = -100;
    public float highTwistLimit = 100;
    public float swing1Limit = 20;
    public float SpringForce = 100;
    public float SpringDamper = .2f;

    //private variables
    private Vector3[] segmentPos;
    /// <summary>
    /// Index 0 is never filled; that point is this object itself.
    /// </summary>
    private GameObject[] joints;
    private LineRenderer line;
    private int segments;
    private bool rope;

    //Call this function to turn rope on
    public void InitRope()
    {
        BuildRope();
    }

    private void Awake()
    {
        line = GetComponent<LineRenderer>();
    }

    private void Update()
    {
    }

    private void LateUpdate()
    {
        if (rope)
        {
            // Endpoints come from this transform and the target, and interior points from joint
            // objects. With two segments, only the endpoints are drawn.
            for (var i = 0; i < segments; i++)
            {
                if (i == 0)
                {
                    line.SetPosition(i, transform.position);
                }
                else if (i == segments - 1)
                {
                    line.SetPosition(i, target.transform.position);
                }
                else
                {
                    line.SetPosition(i, joints[i].transform.position);
                }
            }
            line.enabled = true;
        }
        else
        {
            line.enabled = false;
        }
    }

    private void BuildRope()
    {
        line = GetComponent<LineRenderer>();
        segments = 2;
        line.SetVertexCount(segments);

        segmentPos = new Vector3[segments];
        joints = new GameObject[segments];

        segmentPos[0] = transform.position;
        segmentPos[segments - 1] = target.position;

        // Spacing is the offset divided by segments - 1. With 2 segments it equals the whole
        // offset, so the single joint sits on the target: start (0,0,0) and target (0,-10,0) put
        // it at (0,-10,0).
        var segmentSpacing = (target.position - transform.position) / (segments - 1);

        for (var i = 1; i < (segments); i++)
        {
            var splinePosition = (segmentSpacing * i) + transform.position;
            segmentPos[i] = new Vector3(splinePosition.x, splinePosition.y, splinePosition.z);
            AddJointPhysics(i);
        }

        var targetCharacterJoint = target.gameObject.AddComponent<CharacterJoint>();
        targetCharacterJoint.connectedBody = joints[joints.Length - 1].transform.GetComponent<Rigidbody>();
        targetCharacterJoint.swingAxis = swingAxis;
        // SoftJointLimit is a struct, so each limit is copied, changed and assigned back to take
        // effect.
        SoftJointLimit sLowTwistLimit = targetCharacterJoint.lowTwistLimit;
        sLowTwistLimit.limit = lowTwistLimit;
        targetCharacterJoint.lowTwistLimit = sLowTwistLimit;

        SoftJointLimit sHighTwistLimit = targetCharacterJoint.highTwistLimit;
        sHighTwistLimit.limit = highTwistLimit;
        targetCharacterJoint.highTwistLimit = sHighTwistLimit;

        SoftJointLimit sSwing1Limit = targetCharacterJoint.swing1Limit;
        sSwing1Limit.limit = swing1Limit;
        targetCharacterJoint.swing1Limit = sSwing1Limit;

        rope = true;
    }

    private void AddJointPhysics(int n)
    {
        joints[n] = new GameObject("Joint_" + n);
        joints[n].transform.parent = transform;

        var rb = joints[n].AddComponent<Rigidbody>();
        var col = joints[n].AddComponent<SphereCollider>();
        var joint = joints[n].AddComponent<SpringJoint>();

        joint.spring = SpringForce;
        joint.damper = SpringDamper;

        joints[n].transform.position = segmentPos[n];

        rb.drag = ropeDrag;
        rb.mass = ropeMass;
        col.radius = ropeColRadius;

        // The first joint connects to this object's rigidbody, which the RequireComponent
        // attribute guarantees; later ones connect to the previous joint.
        if (n == 1)
        {
            joint.connectedBody = GetComponent<Rigidbody>();
        }
        else
        {
            joint.connectedBody = joints[n - 1].GetComponent<Rigidbody>();
        }
    }

    private void DestroyRope()
    {
        // Clearing the flag makes LateUpdate hide the line from the next frame.
        rope = false;
        for (var i = 0; i < joints.Length; i++)
        {
            Destroy(joints[i]);
        }

        segmentPos = new Vector3[0];
        joints = new GameObject[0];
        segments = 0;
    }
}
