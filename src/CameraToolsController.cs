/*
 * Debug camera tools driven by function keys. F1 swaps the game CameraController for the
 * free-flying ExtendedFlyCam on the same object, F2 hides the object named "UI", F3 hides the
 * shark, and F4 toggles bullet time through TimeScaleManager. Update polls each key once per frame
 * and flips the matching flag, and each Set method stores that flag and applies it. All references
 * are looked up once in Start, so a UI object or shark created later is not found.
 */
using UnityEngine;

public class CameraToolsController : MonoBehaviour
{

    private ExtendedFlyCam _flyCam;
    private CameraController _gameCameraController;

    private GameObject _uiObject;

    private SharkController _shark;

    private bool _cameraToolsEnabled;

    private bool _uiActive;
    private bool _sharkActive;
    private bool _slowMotionActive;

    // Use this for initialization
    void Start()
    {
        _gameCameraController = GetComponent<CameraController>();

        _flyCam = GetComponent<ExtendedFlyCam>();

        _uiObject = GameObject.Find("UI");

        _shark = FindObjectOfType<SharkController>();

        _uiActive = true;
        _sharkActive = true;
        // These starting values assume the UI and shark are active and slow motion is off when the
        // scene loads. If bullet time is already on, the first F4 press calls EnableBulletTime
        // again instead of turning it off.
        _slowMotionActive = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Every key flips its own flag on its own, so several keys pressed in the same frame all
        // take effect.
        if (TriggerCameraToolsCommandPressed()) SetCameraToolsActive(!_cameraToolsEnabled);
        if (TriggerUICommandPressed()) SetUIActive(!_uiActive);
        if (TriggerSharkCommandPressed()) SetSharkActive(!_sharkActive);
        if (TriggerSlowMotionCommandPressed()) SetSlowMotionActive(!_slowMotionActive);
    }

    private bool TriggerCameraToolsCommandPressed()
    {
        return Input.GetKeyDown(KeyCode.F1);
    }

    private bool TriggerUICommandPressed()
    {
        return Input.GetKeyDown(KeyCode.F2);
    }

    private bool TriggerSharkCommandPressed()
    {
        return Input.GetKeyDown(KeyCode.F3);
    }

    private bool TriggerSlowMotionCommandPressed()
    {
        return Input.GetKeyDown(KeyCode.F4);
    }

    private void SetUIActive(bool active)
    {
        _uiActive = active;

        _uiObject.SetActive(active);
    }

    private void SetSharkActive(bool active)
    {
        _sharkActive = active;

        _shark.gameObject.SetActive(active);
    }

    private void SetSlowMotionActive(bool active)
    {
        _slowMotionActive = active;

        if (active)
        {
            TimeScaleManager.Instance.EnableBulletTime();
        }
        else
        {
            TimeScaleManager.Instance.DisableBulletTime();
        }
    }

    private void SetCameraToolsActive(bool active)
    {
        _cameraToolsEnabled = active;

        // Exactly one of the two camera scripts is left enabled. Start does not set either one, so
        // the scene must start with ExtendedFlyCam disabled to match _cameraToolsEnabled being
        // false.
        if (active)
        {
            _gameCameraController.enabled = false;
            _flyCam.enabled = true;
        }
        else
        {
            _gameCameraController.enabled = true;
            _flyCam.enabled = false;
        }
    }

}
