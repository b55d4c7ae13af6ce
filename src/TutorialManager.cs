/*
 * Sequences tutorial panels that sit under one parent RectTransform, which slides in from a
 * negative x offset and back out. A launch waits a delay, activates the chosen panel in place of
 * the previous one, then slides the parent in. A hide slides it out and then picks the next
 * tutorial. The TriggerShow methods launch at once when nothing is displayed, and otherwise set a
 * pending flag that is read after the next hide. The shown and pending flags can be copied to and
 * from a TutoData snapshot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;
    public TutoData SerializedTutoData { get; private set; }
    
    public RectTransform AllTutosParent;
    public GameObject UpDown;
    public GameObject OpenJaw;
    public GameObject Jump;
    public GameObject HealthKit;
    public GameObject Weapon;
    public GameObject Equipment;

    /// <summary>
    /// The values below are in seconds. The jump and open-jaw tutorials both use
    /// _openJawLaunchDelay.
    /// </summary>
    private float _firstTutoDelay = 3f;
    private float _healthKitDelay = 0f;
    private float _openJawLaunchDelay = 2f;
    private float _equipmentDelay = 2f;
    private float _weaponDelay = 2f;

    private float _hideDelay = 1f;

    /// <summary>
    /// The parent slides between x = −600 (hidden) and the x it had in the scene at Start (shown),
    /// moving 100 units every 0.05 s.
    /// </summary>
    private float _hideUIXOffset = -600f;
    private float _showUIXOffset;
    private float _UIslideStepValue = 100.0f;
    private float _UIslideStepDelay = 0.05f;


    private float _healthKitDuration = 20f;
    private float _equipmentDuration = 20f;
    

    /// <summary>
    /// Only the latest delayed launch is stored, so HideAndCancelAllTutos can stop only that one.
    /// </summary>
    private Coroutine _launchTutoCoroutine;

    private GameObject _currentTuto;
    private bool _displayingTuto;
    private bool _shouldShowHealthKit;
    private bool _shouldShowWeapon;
    private bool _shouldShowEquipment;

    private bool _alreadyShownMovement;
    private bool _alreadyShownHealthKit;
    private bool _alreadyShownWeapon;
    private bool _alreadyShownEquipment;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start ()
	{
	    // The shown position is read before any slide moves the parent. If _alreadyShownMovement
	    // is already true here, the up-down tutorial is skipped.
	    _showUIXOffset = AllTutosParent.anchoredPosition.x;
        if (!_alreadyShownMovement)
        {
            LaunchTutorialInSeconds(UpDown, _firstTutoDelay);
        }
	}

    void OnDestroy() {
        Instance = null;    
    }

    public void LaunchTutorialInSeconds(GameObject tutoObject, float delayInSeconds)
    {
        _launchTutoCoroutine = StartCoroutine(LaunchTuto(tutoObject, delayInSeconds));
    }

    public void HideAndCancelAllTutos()
    {
        if (_currentTuto != null)
        {
            _currentTuto.SetActive(false);
        }

        if (_launchTutoCoroutine != null)
        {
            StopCoroutine(_launchTutoCoroutine);
        }
    }

    public void TriggerHideUpDown()
    {
        // Each TriggerHide acts only while its own panel is current and shown, so repeated or
        // mismatched hide requests do nothing.
        if (_displayingTuto && _currentTuto.Equals(UpDown))
        {
            StartCoroutine(SlideTutoHide(AllTutosParent));
        }
    }

    public void TriggerHideOpenJaw()
    {
        if (_displayingTuto && _currentTuto.Equals(OpenJaw))
        {
            StartCoroutine(SlideTutoHide(AllTutosParent));
        }
    }

    public void TriggerHideJump()
    {
        if (_displayingTuto && _currentTuto.Equals(Jump))
        {
            StartCoroutine(SlideTutoHide(AllTutosParent));
        }
    }


    public void TriggerHideWeapon()
    {
        if (_displayingTuto && _currentTuto.Equals(Weapon))
        {
            StartCoroutine(SlideTutoHide(AllTutosParent));
            // Clearing the pending flag keeps the weapon tutorial from being launched again after
            // this hide.
            _shouldShowWeapon = false;
        }
    }

    /// <summary>
    /// Example: if the weapon panel is showing when this is called, the request is stored, and
    /// LaunchHealthKit runs from ManageAutoLaunchNext once that panel has slid out.
    /// </summary>
    public void TriggerShowHealthKit()
    {
        if (!_alreadyShownHealthKit)
        {
            if (!_displayingTuto)
            {
                LaunchHealthKit();
            }
            else
            {
                _shouldShowHealthKit = true;
            }
        }
    }

    public void TriggerShowWeapon()
    {
        if (!_alreadyShownWeapon)
        {
            if (!_displayingTuto)
            {
                LaunchWeapon();
            }
            else
            {
                _shouldShowWeapon = true;
            }
        }
    }

    public void TriggerShowEquipment()
    {
        if (!_alreadyShownEquipment)
        {
            if (!_displayingTuto)
            {
                LaunchEquipment();
            }
            else
            {
                _shouldShowEquipment = true;
            }
        }
    }


    /// <summary>
    /// Captures the shown and pending flags into a new TutoData. The current panel and running
    /// coroutines are not captured.
    /// </summary>
    public void SaveTutoStates()
    {
        SerializedTutoData = new TutoData();
        SerializedTutoData.AlreadyShownEquipment = _alreadyShownEquipment;
        SerializedTutoData.AlreadyShownHealthKit = _alreadyShownHealthKit;
        SerializedTutoData.AlreadyShownMovement = _alreadyShownMovement;
        SerializedTutoData.AlreadyShownWeapon = _alreadyShownWeapon;

        SerializedTutoData.ShouldShowEquipment = _shouldShowEquipment;
        SerializedTutoData.ShouldShowHealthKit = _shouldShowHealthKit;
        SerializedTutoData.ShouldShowWeapon = _shouldShowWeapon;
    }

    public void ResetTutoStatesFromSerializedData()
    {
        if (SerializedTutoData != null)
        {
            _alreadyShownEquipment = SerializedTutoData.AlreadyShownEquipment;
            _alreadyShownHealthKit = SerializedTutoData.AlreadyShownHealthKit;
            _alreadyShownMovement = SerializedTutoData.AlreadyShownMovement;
            _alreadyShownWeapon = SerializedTutoData.AlreadyShownWeapon;

            _shouldShowEquipment = SerializedTutoData.ShouldShowEquipment;
            _shouldShowHealthKit = SerializedTutoData.ShouldShowHealthKit;
            _shouldShowWeapon = SerializedTutoData.ShouldShowWeapon;
        }
    }

    /// <summary>
    /// Keeps the given data as the snapshot and applies it. With null, the snapshot is cleared and
    /// the flags stay as they are.
    /// </summary>
    public void LoadSavedData(TutoData savedData)
    {
        SerializedTutoData = savedData;
        ResetTutoStatesFromSerializedData();
    }


    // Private

    private void DoLaunchTuto(GameObject tutoObject) {
        if (_currentTuto != null) {
            _currentTuto.SetActive(false);
        }
        tutoObject.SetActive(true);
        _currentTuto = tutoObject; 
        
        StartCoroutine(SlideTutoShow(AllTutosParent));
    }

    private IEnumerator LaunchTuto(GameObject tutoObject, float delay)
    {
        yield return new WaitForSeconds(delay);
        DoLaunchTuto(tutoObject);
    }

    private IEnumerator SlideTutoShow(RectTransform tuto)
    {
        _displayingTuto = true;

        tuto.anchoredPosition = new Vector2(_hideUIXOffset, tuto.anchoredPosition.y);
        
        // Example: with a shown x of 30, the parent moves −600, −500, and on to 100 after seven
        // steps, then the assignment below snaps it back to 30.
        while (tuto.anchoredPosition.x < _showUIXOffset) {
            tuto.anchoredPosition = new Vector2(tuto.anchoredPosition.x + _UIslideStepValue, tuto.anchoredPosition.y);
            yield return new WaitForSeconds(_UIslideStepDelay);
        }

        tuto.anchoredPosition = new Vector2(_showUIXOffset, tuto.anchoredPosition.y);
    }

    private IEnumerator SlideTutoHide(RectTransform tuto)
    {
        // The flag drops before the one-second wait, so TriggerShow calls made during a hide are
        // stored as pending instead of launching at once.
        _displayingTuto = false;
        yield return new WaitForSeconds(_hideDelay);

        while (tuto.anchoredPosition.x > _hideUIXOffset)
        {
            tuto.anchoredPosition = new Vector2(tuto.anchoredPosition.x - _UIslideStepValue, tuto.anchoredPosition.y);
            yield return new WaitForSeconds(_UIslideStepDelay);
        }

        tuto.anchoredPosition = new Vector2(_hideUIXOffset, tuto.anchoredPosition.y);

        // The next tutorial is chosen only after the slide-out finishes, so it starts from the
        // hidden position.
        ManageAutoLaunchNext();
    }

    private void ManageAutoLaunchNext()
    {
        // Order of precedence: up-down leads to jump, and jump leads to open jaw, which also sets
        // _alreadyShownMovement. After that come pending health-kit, weapon and equipment
        // requests, in that order, one per hide.
        if (_currentTuto.Equals(UpDown) && !_alreadyShownMovement)
        {
            LaunchTutorialInSeconds(Jump, _openJawLaunchDelay);
        }
        else if (_currentTuto.Equals(Jump) && !_alreadyShownMovement)
        {
            LaunchTutorialInSeconds(OpenJaw, _openJawLaunchDelay);
            _alreadyShownMovement = true;
        }
        else if (_shouldShowHealthKit && !_alreadyShownHealthKit)
        {
            LaunchHealthKit();
        }
        else if (_shouldShowWeapon && !_alreadyShownWeapon)
        {
            LaunchWeapon();
        }
        else if (_shouldShowEquipment && !_alreadyShownEquipment)
        {
            LaunchEquipment();
        }
    }

    private void LaunchHealthKit()
    {
        LaunchTutorialInSeconds(HealthKit, _healthKitDelay);
        // With a zero launch delay, the health-kit panel hides itself 20 seconds after the
        // request.
        StartCoroutine(HideHealthKitInSeconds());
        // The tutorial is marked as shown when it is requested, before its panel appears.
        _alreadyShownHealthKit = true;
    }

    private void TriggerHideHealthKit()
    {
        if (_displayingTuto && _currentTuto.Equals(HealthKit))
        {
            _shouldShowHealthKit = false;
            StartCoroutine(SlideTutoHide(AllTutosParent));
        }
    }

    private IEnumerator HideHealthKitInSeconds()
    {
        yield return new WaitForSeconds(_healthKitDuration);
        TriggerHideHealthKit();
    }

    private void LaunchEquipment()
    {
        LaunchTutorialInSeconds(Equipment, _equipmentDelay);
        StartCoroutine(HideEquipmentInSeconds());
        _alreadyShownEquipment = true;
    }

    private void TriggerHideEquipment()
    {
        if (_displayingTuto && _currentTuto.Equals(Equipment))
        {
            _shouldShowEquipment = false;
            StartCoroutine(SlideTutoHide(AllTutosParent));
        }
    }

    private IEnumerator HideEquipmentInSeconds()
    {
        // The launch delay is added so the equipment panel stays up for its full duration: 2 + 20
        // = 22 seconds after the request.
        yield return new WaitForSeconds(_equipmentDelay + _equipmentDuration);
        TriggerHideEquipment();
    }

    /// <summary>
    /// Unlike the health-kit and equipment tutorials, the weapon tutorial has no timed hide and
    /// goes away only through TriggerHideWeapon.
    /// </summary>
    private void LaunchWeapon()
    {
        LaunchTutorialInSeconds(Weapon, _weaponDelay);
        _alreadyShownWeapon = true;
    }

}
