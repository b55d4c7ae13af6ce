/*
 * A parachute gadget. TriggerParachute deploys it only while the shark is airborne and not
 * underwater: it detaches the canopy object, joins it to the shark's body and levels its rotation.
 * A second trigger, landing, entering water or dropping the item packs it back under this
 * transform. _deployed is the state all these paths check.
 */
using UnityEngine;

public class ParachuteController : UsableItemController
{
    #region member fields

    protected AudioSource _audioSourceDeploy;
    protected AudioSource _audioSourceReploy;

    private string _helpString = "Deploy parachute";

    private bool _deployed;

    private Rigidbody _deployedParachuteRigidbody;
    private FixedJoint _deployedParachuteFixedJoint;

    public GameObject ParachuteElementsToDeploy;

    #endregion

    #region mono callbacks

    protected override void Start()
    {
        base.Start();
        
        // The canopy's rigidbody and joint are looked up once and reused for every deploy and
        // pack.
        _deployedParachuteRigidbody = ParachuteElementsToDeploy.GetComponentInChildren<Rigidbody>();
        _deployedParachuteFixedJoint = ParachuteElementsToDeploy.GetComponentInChildren<FixedJoint>();

        InitAudio();
    }

    protected override void Update()
    {
        base.Update();

        // Packs automatically once the shark is grounded or underwater. _deployed is false before
        // pickup, so _shark is not read while unset.
        if(_deployed)
        {
            if(_shark.IsGrounded || _shark.IsUnderwater)
            {
                ReployParachute();
            }
        }
    }

    #endregion

    #region public methods

    protected override void EquipItem(SharkController shark)
    {
        base.EquipItem(shark);

        GadgetHelpInfoController.Instance.DisplayHelpInfo(_helpString);

        transform.parent = shark.ParachuteAttachPoint;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public void TriggerParachute()
    {
        // Deploys only in the air and above water; otherwise a deployed canopy is packed, and an
        // undeployed one on the ground is left alone.
        if (!_deployed && !_shark.IsGrounded && !_shark.IsUnderwater)
        {
            if(!_audioSourceDeploy.isPlaying)
            {
                _audioSourceDeploy.Play();
            }

            // Unparenting lets the canopy move as its own body, held to the shark only by the
            // joint.
            ParachuteElementsToDeploy.transform.SetParent(null);
            _deployedParachuteFixedJoint.connectedBody = _shark.BodyRigidbody;

            ParachuteElementsToDeploy.SetActive(true);
            _deployedParachuteRigidbody.isKinematic = false;

            // Keeps only the yaw, zeroing pitch and roll so the canopy opens upright.
            var euler = ParachuteElementsToDeploy.transform.rotation.eulerAngles;
            euler.x = 0;
            euler.z = 0;
            ParachuteElementsToDeploy.transform.rotation = Quaternion.Euler(euler);

            SteamAchievementsManager.Instance.DeclareParachuteDeploy();

            _deployed = true;
        }
        else if (_deployed)
        {
            ReployParachute();
        }
    }

    public override void DropEquipment()
    {
        if (_deployed)
        {
            ReployParachute();
        }

        GadgetHelpInfoController.Instance.HideHelpInfo();

        base.DropEquipment();
    }

    private void ReployParachute()
    {
        if (!_audioSourceReploy.isPlaying)
        {
            _audioSourceReploy.Play();
        }

        // The canopy becomes kinematic and is unjoined before it is reparented, so it no longer
        // pulls on the shark.
        _deployedParachuteRigidbody.isKinematic = true;
        _deployedParachuteFixedJoint.connectedBody = null;
        ParachuteElementsToDeploy.SetActive(false);

        ParachuteElementsToDeploy.transform.SetParent(transform);
        ParachuteElementsToDeploy.transform.localPosition = Vector3.zero;
        ParachuteElementsToDeploy.transform.localRotation = Quaternion.Euler(Vector3.zero);

        _deployed = false;
    }


    private void InitAudio()
    {
        _audioSourceDeploy = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceDeploy.clip = AudioManager.Instance.EQUIP_PARACHUTE_DEPLOY;

        _audioSourceReploy = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceReploy.clip = AudioManager.Instance.EQUIP_PARACHUTE_REPLOY;
    }

    #endregion
}
