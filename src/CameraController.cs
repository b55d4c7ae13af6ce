/*
 * Orbits the camera around TargetTransform from player rotation input, pulling in when geometry
 * blocks the view and easing back to a base distance otherwise. Each LateUpdate also compares the
 * camera's height with the water level found at Start. Only when the camera crosses that level
 * does it switch the underwater fog and a looping underwater sound, using paired coroutines.
 * Rotation and zoom use unscaled frame time, the fades wait in real time, and nothing moves while
 * the game is paused. Start must run first, since it caches the shark, the fog component, the
 * water level and the audio source that LateUpdate relies on.
 */
using System.Collections;
using UnityEngine;
using VolumetricFogAndMist;

public class CameraController : MonoBehaviour
{
    protected AudioSource _audioSourceUnderwaterLoop;

    private SharkController _shark;

    private VolumetricFog _volumetricFog;

    /// <summary>
    /// Target volume for the underwater loop. PlayUnderwaterLoopCoroutine climbs to it in steps of
    /// _underwaterLoopVolumeStep, so 0.025 / 0.005 takes five steps.
    /// </summary>
    private float _underWaterLoopVolume = 0.025f;

    private float _fogDensity = 0.15f;

    private float _fogRoutineStepDelay = 0.005f;

    private float _fogRoutineStepValue = 0.05f;

    /// <summary>
    /// Raises the threshold: the camera counts as underwater anywhere below the water object's
    /// height plus 0.5.
    /// </summary>
    private float _waterLevelOffset = 0.5f;

    private float _baseDistance = 8f;

    private float _minDistance = 2f;

    private float _maxDistance = 50f;

    private float _autoZoomSpeed = 12f;

    private float _yMinLimit = -80f;

    private float _yMaxLimit = 80f;

    private float _yPositionOffsetNormal = 2f;

    private float _yPositionOffsetLookingTop = 6f;

    private float _underwaterLoopVolumeStep = 0.005f;

    private float _underWaterLoopCoroutineStepDelay = 0.005f;

    private bool _fogRequiredByShark;

    private bool _fogEnabled;

    private float _waterLevel;

    private float _currentDistance;

    private float _x;

    private float _y;

    public Transform TargetTransform;

    public LayerMask CameraCollisionLayer;

    private Coroutine _enableFogCoroutine;

    private Coroutine _disableFogCoroutine;

    private Coroutine _playUnderwaterLoopCoroutine;

    private Coroutine _stopUnderwaterLoopCoroutine;

    private void Start()
    {
        _shark = FindObjectOfType<SharkController>();
        // Seeds yaw and pitch from the camera's starting orientation so the first LateUpdate does
        // not snap it to zero.
        Vector3 angles = transform.eulerAngles;
        _x = angles.y;
        _y = angles.x;
        _currentDistance = _baseDistance;
        _volumetricFog = GetComponent<VolumetricFog>();
        InitWaterLevel();
        InitAudio();
    }

    private void LateUpdate()
    {
        if (GameController.Instance.IsPaused)
        {
            return;
        }
        // Yaw accumulates without bounds. Scaling by unscaledDeltaTime keeps the turning speed
        // independent of Time.timeScale.
        _x += InputBindingManager.Instance.CameraInputActionSet.Rotate.X * InputBindingManager.Instance.XSensitivity * Time.unscaledDeltaTime;
        // With InvertY off, the stick's Y is negated, so positive input lowers the pitch value,
        // which in Unity's Euler convention tilts the view upward.
        _y += (InputBindingManager.Instance.InvertY ? 1 : -1) * InputBindingManager.Instance.CameraInputActionSet.Rotate.Y * InputBindingManager.Instance.YSensitivity * Time.unscaledDeltaTime;
        // Pitch is kept within -80..80 degrees so the orbit never passes over the top or bottom.
        _y = ClampAngle(_y, _yMinLimit, _yMaxLimit);
        Quaternion rotation = Quaternion.Euler(_y, _x, 0f);
        float currentDistance = _currentDistance;
        // If geometry on CameraCollisionLayer lies between the target and the camera, the camera
        // jumps to the hit distance. Otherwise it eases back out, but only if nothing lies behind
        // it within the gap still missing to _baseDistance. When something is behind it, the
        // distance stays as it was.
        if (Physics.Linecast(TargetTransform.position, transform.position, out RaycastHit hitInfo, CameraCollisionLayer.value))
        {
            currentDistance = hitInfo.distance;
        }
        else if (!Physics.Raycast(transform.position, -transform.forward, out hitInfo, _baseDistance - _currentDistance, CameraCollisionLayer.value))
        {
            // The lerp factor is 12 times the frame time. At 60 fps that is 0.2, so going from 4
            // toward 8 the distance becomes 4.8.
            currentDistance = Mathf.Lerp(_currentDistance, _baseDistance, _autoZoomSpeed * Time.unscaledDeltaTime);
        }
        // Whichever branch ran, the stored distance stays within 2..50.
        _currentDistance = Mathf.Clamp(currentDistance, _minDistance, _maxDistance);
        Vector3 targetPosition = TargetTransform.position;
        // Pitch below -18 means the camera looks upward. When the shark is also grounded, the
        // pivot is raised 6 units instead of 2.
        targetPosition.y += (_y < -18f && _shark.IsGrounded) ? _yPositionOffsetLookingTop : _yPositionOffsetNormal;
        Vector3 negDistance = new Vector3(0f, 0f, -_currentDistance);
        // Rotating the backward offset by the orbit rotation places the camera _currentDistance
        // behind the raised pivot, along its view direction.
        Vector3 cameraPosition = rotation * negDistance + targetPosition;
        transform.rotation = rotation;
        transform.position = cameraPosition;
        // Fog and sound toggle only on the frame the camera crosses _waterLevel, since _fogEnabled
        // records which side it is on.
        if (!_fogEnabled)
        {
            if (transform.position.y < _waterLevel)
            {
                EnableFog(true);
            }
        }
        else if (_fogEnabled && transform.position.y > _waterLevel)
        {
            EnableFog(false);
        }
    }

    /// <summary>
    /// Places the camera at a shop viewpoint. LateUpdate overwrites this on its next unpaused
    /// frame, so the placement holds only while GameController reports paused.
    /// </summary>
    public void InitCameraForClothesShop(Transform shopCameraTransform)
    {
        transform.position = shopCameraTransform.position;
        transform.rotation = shopCameraTransform.rotation;
    }

    private void InitWaterLevel()
    {
        _waterLevel = FindObjectOfType<LowPolyWater>().transform.position.y + _waterLevelOffset;
    }

    /// <summary>
    /// Stops the fade running for the opposite side before starting the new one, so a quick
    /// crossing back does not leave two coroutines changing density or volume at once.
    /// </summary>
    private void EnableFog(bool enable)
    {
        _fogEnabled = enable;
        if (enable)
        {
            if (_disableFogCoroutine != null)
            {
                StopCoroutine(_disableFogCoroutine);
            }
            _enableFogCoroutine = StartCoroutine(EnableFogCoroutine());
            if (_stopUnderwaterLoopCoroutine != null)
            {
                StopCoroutine(_stopUnderwaterLoopCoroutine);
                _stopUnderwaterLoopCoroutine = null;
            }
            _playUnderwaterLoopCoroutine = StartCoroutine(PlayUnderwaterLoopCoroutine());
        }
        else
        {
            if (_enableFogCoroutine != null)
            {
                StopCoroutine(_enableFogCoroutine);
            }
            _disableFogCoroutine = StartCoroutine(DisableFogCoroutine());
            if (_playUnderwaterLoopCoroutine != null)
            {
                StopCoroutine(_playUnderwaterLoopCoroutine);
                _playUnderwaterLoopCoroutine = null;
            }
            _stopUnderwaterLoopCoroutine = StartCoroutine(StopUnderwaterLoopCoroutine());
        }
    }

    private IEnumerator EnableFogCoroutine()
    {
        _volumetricFog.density = _fogDensity;
        yield return null;
    }

    /// <summary>
    /// Lowers density by 0.05 every 0.005 s of real time until it falls below 0.1, then sets it to
    /// exactly 0.
    /// </summary>
    private IEnumerator DisableFogCoroutine()
    {
        while (_volumetricFog.density >= 0.1f)
        {
            _volumetricFog.density -= _fogRoutineStepValue;
            yield return new WaitForSecondsRealtime(_fogRoutineStepDelay);
        }
        _volumetricFog.density = 0f;
    }

    /// <summary>
    /// Wraps the angle by one turn when it lies beyond ±360, then clamps it to the given range.
    /// </summary>
    private float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Restarts the loop from silence and raises the volume by 0.005 every 0.005 s of real time.
    /// The final assignment absorbs any float overshoot.
    /// </summary>
    private IEnumerator PlayUnderwaterLoopCoroutine()
    {
        _audioSourceUnderwaterLoop.volume = 0f;
        _audioSourceUnderwaterLoop.Play();
        while (_audioSourceUnderwaterLoop.volume < _underWaterLoopVolume)
        {
            _audioSourceUnderwaterLoop.volume += _underwaterLoopVolumeStep;
            yield return new WaitForSecondsRealtime(_underWaterLoopCoroutineStepDelay);
        }
        _audioSourceUnderwaterLoop.volume = _underWaterLoopVolume;
    }

    /// <summary>
    /// Mirror of the fade-in: it lowers the volume to zero, then stops playback so the loop does
    /// not keep running silently.
    /// </summary>
    private IEnumerator StopUnderwaterLoopCoroutine()
    {
        while (_audioSourceUnderwaterLoop.volume > 0f)
        {
            _audioSourceUnderwaterLoop.volume -= _underwaterLoopVolumeStep;
            yield return new WaitForSecondsRealtime(_underWaterLoopCoroutineStepDelay);
        }
        _audioSourceUnderwaterLoop.volume = 0f;
        _audioSourceUnderwaterLoop.Stop();
    }

    /// <summary>
    /// Creates a non-spatial looping source on the camera. Its initial 0.05 volume is replaced when
    /// the fade-in starts from 0.
    /// </summary>
    private void InitAudio()
    {
        _audioSourceUnderwaterLoop = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceUnderwaterLoop.clip = AudioManager.Instance.SHARK_UNDERWATER_LOOP;
        _audioSourceUnderwaterLoop.spatialBlend = 0f;
        _audioSourceUnderwaterLoop.volume = 0.05f;
        _audioSourceUnderwaterLoop.loop = true;
    }
}
