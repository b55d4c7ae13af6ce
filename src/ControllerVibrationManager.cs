using System.Collections;
using InControl;
using UnityEngine;

public class ControllerVibrationManager : MonoBehaviour
{
    public static ControllerVibrationManager Instance;

    private bool _isVibrating;
    private float _currentVibrationIntensity;
    private Coroutine _stopCoroutine;

    void Start()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Update()
    {
        VibrateController();
    }

    /// <summary>
    /// Vibrate controller on a certain intensity for a duration amount of time
    /// </summary>
    /// <param name="intensity">0-1f</param>
    /// <param name="duration">0-1f</param>
    public void VibrateControllerOneShot(float intensity, float duration)
    {
        if (_stopCoroutine != null)
        {
            StopCoroutine(_stopCoroutine);
        }
        
        _currentVibrationIntensity = intensity;
        _isVibrating = true;

        _stopCoroutine = StartCoroutine(StopVibratingInSeconds(duration));
    }

    /// <summary>
    /// Vibrate controller until stop is called or another vibration started (ControllerVibrationManager.Instance.StopVibrateController())
    /// </summary>
    /// <param name="intensity"></param>
    public void VibrateControllerContinuous(float intensity)
    {
        if (_stopCoroutine != null)
        {
            StopCoroutine(_stopCoroutine);
        }
        
        _currentVibrationIntensity = intensity;
        _isVibrating = true;
    }

    /// <summary>
    /// Stop the controller vibration
    /// </summary>
    public void StopVibrateController()
    {
        _isVibrating = false;
    }

    private void VibrateController()
    {
        if (_isVibrating)
        {
            InputManager.ActiveDevice.Vibrate(_currentVibrationIntensity);
        }
        else
        {
            InputManager.ActiveDevice.StopVibration();
        }
    }
    
    private IEnumerator StopVibratingInSeconds(float stopDelay)
    {
        yield return new WaitForSeconds(stopDelay);

        _isVibrating = false;
    }
}
