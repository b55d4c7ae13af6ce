/*
 * A jetpack gadget. When equipped, it mounts on the shark, enables projection on every
 * CharacterJoint under the shark and clears its movement force. MoveArmor then pushes the shark's
 * head rigidbody with camera-relative force, drives the thruster visuals and fades a looping
 * thrust sound in or out with two coroutines. Each fade path stops the other's coroutine before
 * starting its own. ToggleOnOff (when switching off) and DropEquipment cut the thrusters and start
 * a fade-out.
 */
using System.Collections;
using UnityEngine;

public class JetPackController : UsableItemController
{
    #region member fields

    protected AudioSource _audioSourceThrust;

    private string _helpString = "TURN ON/OFF";

    private float _speed = 65;
    /// <summary>
    /// Divisor applied to the head velocity each braking call.
    /// </summary>
    private float _dampenCoeff = 2;
    private float _thrustVolume = 1f;
    private float _thrustVolumeStep = 0.01f;
    /// <summary>
    /// Realtime delay between volume steps. Each yield still waits at least one frame, so a full
    /// 0-to-1 fade of 100 steps spans about 100 frames, roughly 1.7 s at 60 fps.
    /// </summary>
    private float _thrustCoroutineStepDelay = 0.005f * 0.5f;

    private Rigidbody _headRigidbody;

    private CharacterJoint[] _sharkJoints;

    private Coroutine _playThrustAudioCoroutine;
    private Coroutine _stopThrustAudioCoroutine;

    #endregion

    #region public properties

    public bool TurnedOn
    {
        get;
        private set;
    }

    #endregion

    #region mono callbacks

    protected override void Start()
    {
        base.Start();

        InitAudio();
    }

    #endregion

    #region public methods

    protected override void EquipItem(SharkController shark)
    {
        base.EquipItem(shark);

        _headRigidbody = shark.HeadRigidbody;

        // Projection lets the physics engine pull joint bodies back when strong thrust separates
        // them too far.
        _sharkJoints = shark.GetComponentsInChildren<CharacterJoint>();

        foreach (var joint in _sharkJoints)
        {
            joint.enableProjection = true;
        }

        // Clears any force left in the shark's ConstantForce, which the harpoon's MoveSuit also
        // writes.
        shark.MovementConstantForce.force = Vector3.zero;

        transform.parent = shark.JetPackAttachPoint;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);

        GadgetHelpInfoController.Instance.DisplayHelpInfo(_helpString);
    }

    public void ToggleOnOff()
    {
        // Switching off fades the sound and cuts the thrusters; switching on only clears the
        // leftover ConstantForce.
        TurnedOn = !TurnedOn;

        if (!TurnedOn)
        {
            if(_playThrustAudioCoroutine != null)
            {
                StopCoroutine(_playThrustAudioCoroutine);
                _playThrustAudioCoroutine = null;
            }

            if (_stopThrustAudioCoroutine == null)
            {
                _stopThrustAudioCoroutine = StartCoroutine(StopThrustAudioCoroutine());
            }

            _shark.DeactivateAllThrusters();
        }
        else
        {
            _shark.MovementConstantForce.force = Vector3.zero;
        }
    }

    public void MoveArmor(float forwardInput, float rightInput, float verticalInput)
    {
        // Adding 0.5 to Y tilts both axes upward, so horizontal input also lifts. A level camera
        // forward of (0,0,1) becomes (0,0.5,1), and full forward input gives (0,32.5,65).
        Vector3 camForward = Camera.main.transform.forward + new Vector3(0, 0.5f);
        Vector3 camRight = Camera.main.transform.right + new Vector3(0, 0.5f);

        var relForwardMovement = camForward * forwardInput * _speed;
        var relRightMovement = camRight * rightInput * _speed;
        var force = relForwardMovement + relRightMovement;
        if (Mathf.Abs(forwardInput) == 1 && Mathf.Abs(rightInput) == 1)
        {
            force /= 2;
        }

        // Upward input is doubled: full up gives 130 upward, while full down gives only -65.
        if (verticalInput > 0)
        {
            verticalInput *= 2;
        }

        force += Vector3.up * verticalInput * _speed;
        // Brakes, halving the head velocity, when there is no input or when the force points more
        // than 90° away from the current motion.
        if (Mathf.Abs(Vector3.Angle(force, _headRigidbody.velocity)) > 90 || force.magnitude == 0)
        {
            _headRigidbody.velocity /= _dampenCoeff;
        }
        
        _headRigidbody.AddForce(force);

        // With no force, the sound fades out and the thrusters show steady output.
        if (force.magnitude == 0)
        {
            if(_playThrustAudioCoroutine != null)
            {
                StopCoroutine(_playThrustAudioCoroutine);
                _playThrustAudioCoroutine = null;
            }

            if (_stopThrustAudioCoroutine == null)
            {
                _stopThrustAudioCoroutine = StartCoroutine(StopThrustAudioCoroutine());
            }

            _shark.ThrustSteady();
        }
        else
        {
            if (_stopThrustAudioCoroutine != null)
            {
                StopCoroutine(_stopThrustAudioCoroutine);
                _stopThrustAudioCoroutine = null;
            }

            // Fade-in starts only when the loop is not already playing.
            if (!_audioSourceThrust.isPlaying)
            {
                _playThrustAudioCoroutine = StartCoroutine(PlayThrustAudioCoroutine());
            }

            _shark.ThrustFull();
        }
    }

    public override void DropEquipment()
    {
        _shark.DeactivateAllThrusters();

        if(_playThrustAudioCoroutine != null)
        {
            StopCoroutine(_playThrustAudioCoroutine);
            _playThrustAudioCoroutine = null;
        }

        if (_stopThrustAudioCoroutine == null)
        {
            _stopThrustAudioCoroutine = StartCoroutine(StopThrustAudioCoroutine());
        }

        TurnedOn = false;

        foreach (var joint in _sharkJoints)
        {
            joint.enableProjection = false;
        }
        // Joint projection is restored and the head reference released before the base class
        // detaches and resets the item.
        _headRigidbody = null;

        base.DropEquipment();

        GadgetHelpInfoController.Instance.HideHelpInfo();
    }

    private IEnumerator PlayThrustAudioCoroutine()
    {
        _audioSourceThrust.volume = 0f;
        _audioSourceThrust.Play();
        // Raises the volume in fixed steps; the final assignment snaps any float overshoot to the
        // exact target.
        while(_audioSourceThrust.volume < _thrustVolume)
        {
            _audioSourceThrust.volume += _thrustVolumeStep;
            yield return new WaitForSecondsRealtime(_thrustCoroutineStepDelay);
        }
        _audioSourceThrust.volume = _thrustVolume;
                
    }

    private IEnumerator StopThrustAudioCoroutine()
    {
        while(_audioSourceThrust.volume > 0)
        {
            _audioSourceThrust.volume -= _thrustVolumeStep;
            yield return new WaitForSecondsRealtime(_thrustCoroutineStepDelay);
        }
        // Snapping to zero and calling Stop leaves the looping clip silent and not playing.
        _audioSourceThrust.volume = 0f;
        _audioSourceThrust.Stop();
    }

    private void InitAudio()
    {
        _audioSourceThrust = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceThrust.clip = AudioManager.Instance.EQUIP_JETPACK_THRUST;
        _audioSourceThrust.spatialBlend = 0;
        // PlayThrustAudioCoroutine resets the volume to 0 before each play, so this level applies
        // only to a play from elsewhere.
        _audioSourceThrust.volume = 0.1f;
        _audioSourceThrust.loop = true;
    }

    #endregion
}
