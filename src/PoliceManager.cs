/*
 * Runs a five-star wanted level driven by murders reported through DeclareMurder. A murder makes
 * nearby civilians panic and adds to a murder counter. Once the counter passes the current
 * trigger, a level rise is scheduled two seconds later. Each rise enlarges the trigger, the cop
 * cap and the number of police cars spawned from the nearest pop point. Update lowers the level by
 * one whenever ten seconds pass without a sighting or murder, as long as every spawned car has
 * reported arriving.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PoliceManager : MonoBehaviour
{
    protected AudioSource _audioSourcePhoneCall;
    protected AudioSource _audioSourceIncrease;
    protected AudioSource _audioSourceDecrease;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
    /// is destroyed.
    /// </summary>
    public static PoliceManager Instance;

    public LayerMask CiviliansMask;

    [Header("Vehicle Prefabs")]
    public GameObject PoliceCarPrefab;

    [Header("Positions")]
    public List<Transform> VehiclePopPositions;

    [Header("Cop Prefabs")]
    public List<GameObject> CopPrefabs;

    [Header("UI References")]
    public List<Image> StarImages;
    public Sprite EmptyStarSprite;
    public Sprite FullStarSprite;

    private float _panicTriggerDistance = 50.0f;
    private float _carPopDistance = 200.0f;
    private float _carPopAcceptableArea = 100.0f;

    private int _baseMurderCountTrigger = 3;
    private int _baseNbCarSent = 1;
    private float _popDelayBetweenCars = 5.0f;

    /// <summary>
    /// Delay between passing the murder trigger and the level actually rising.
    /// </summary>
    private float _timeToIncreaseLevel = 2.0f;
    /// <summary>
    /// Seconds without a sighting or murder before each one-level drop is attempted.
    /// </summary>
    private float _minTimeToDecreaseWantedLevel = 10.0f;

    private int _currentMurderCount = 0;
    /// <summary>
    /// Starts at zero, so the very first murder (count 1) already exceeds it and starts the climb
    /// to level 1.
    /// </summary>
    private int _currentMurderCountTrigger = 0;

    private int _currentNbCarSent = 0;
    private int _sharkWantedLevel = 0;
    /// <summary>
    /// Compared with _nbVehiclesPopped in DecreaseWantedLevel; the level cannot drop until this has
    /// caught up with the number of cars spawned.
    /// </summary>
    public int NbVehiclesArrivedAtLocation { get; set; }
    private float _lastTimeSharkWasSeen = 0.0f;
    private bool _increaseLevelWaiting = false;
    private float _nbVehiclesPopped = 0.0f;
    private float _nbMaxCopsAuthorized = 0.0f;
    /// <summary>
    /// Rises by 4 per spawned car, falls by nbMurder for each police kill and is zeroed by
    /// DestroyAllCops. Spawning stops while it is at or above _nbMaxCopsAuthorized.
    /// </summary>
    private float _currentNbcopsAlive = 0.0f;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        InitWantedLevel();
        InitAudio();
    }

    private void Update()
    {
        ManageWantedLevel();
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public void ReportSharkVision()
    {
        _lastTimeSharkWasSeen = Time.time;
    }

    public void DeclareMurder(AICharacterController murderedCharacter, Vector3 murderWorldPosition, int nbMurder = 1)
    {
        // A null victim is treated like a cop: only the live cop count drops, and no panic is
        // spread.
        if (murderedCharacter == null || murderedCharacter.GetComponent<AIPoliceCharacterController>() != null)
        {
            _currentNbcopsAlive -= nbMurder;
        }
        else if (murderedCharacter != null && !murderedCharacter.IsPanicking)
        {
            // Every non-police character within 50 units on the civilians layer is set panicking;
            // a victim that was already panicking skips this scan.
            Collider[] panicCollisions = Physics.OverlapSphere(murderWorldPosition, _panicTriggerDistance, CiviliansMask.value);
            foreach (Collider collider in panicCollisions)
            {
                AICharacterController character = HierarchyHelper.GetComponentInParents<AICharacterController>(collider.gameObject);
                if ((character as AIPoliceCharacterController) == null)
                {
                    character.IsPanicking = true;
                }
            }
        }

        // Cop kills also add to the murder count, so killing police pushes the level up too.
        _currentMurderCount += nbMurder;

        // _increaseLevelWaiting allows only one delayed rise to be pending; further murders during
        // the two-second wait only add to the count.
        if (_currentMurderCount > _currentMurderCountTrigger && !_increaseLevelWaiting)
        {
            StartCoroutine(IncreaseWantedLevelInSeconds(murderWorldPosition));
        }

        // A murder counts as a sighting, which restarts the ten-second decay timer.
        _lastTimeSharkWasSeen = Time.time;
    }

    public GameObject GetRandomCopPrefab()
    {
        // Random.Range with int bounds excludes the upper bound, so any prefab index can be
        // picked; an empty list would throw.
        return CopPrefabs[Random.Range(0, CopPrefabs.Count)];
    }

    private IEnumerator PopCarCoroutine(Vector3 murderPosition, int nbCars)
    {
        Transform popTransform = FindCarPopPositionFromMurder(murderPosition);
        Vector3 targetPosition = murderPosition;
        // Each later car gets a target 7 units further from the murder toward the spawn point, so
        // the cars stop in a line instead of on one spot.
        Vector3 distanceToAddByCar = (popTransform.position - murderPosition).normalized * 7.0f;

        // The cop cap is checked before each spawn. At level 2, with 4 cops alive and a cap of 16,
        // three cars bring the count to 8, 12 and 16.
        for (int i = 0; i < nbCars && _currentNbcopsAlive < _nbMaxCopsAuthorized; i++)
        {
            PoliceVehicleController vehicle = GameObject.Instantiate(PoliceCarPrefab, popTransform.position, popTransform.rotation).GetComponent<PoliceVehicleController>();
            vehicle.SetMurderDestination(targetPosition);
            targetPosition += distanceToAddByCar;
            _nbVehiclesPopped++;
            _currentNbcopsAlive += 4.0f;
            yield return new WaitForSeconds(_popDelayBetweenCars);
        }
    }

    private Transform FindCarPopPositionFromMurder(Vector3 murderWorldPosition)
    {
        // Picks the nearest spawn point by straight-line distance. OrderBy is stable, so ties go
        // to the earlier list entry, and First throws if the list is empty.
        return VehiclePopPositions.OrderBy(p => Vector3.Distance(p.position, murderWorldPosition)).First();
    }

    private void InitWantedLevel()
    {
        UpdateWantedStarDisplay();
    }

    private IEnumerator IncreaseWantedLevelInSeconds(Vector3 murderPosition)
    {
        _increaseLevelWaiting = true;
        yield return new WaitForSeconds(_timeToIncreaseLevel);
        IncreaseWantedLevel(murderPosition);
    }

    private void IncreaseWantedLevel(Vector3 murderPosition)
    {
        // At level 5 nothing changes, but the pending flag is still cleared below so later murders
        // can schedule again.
        if (_sharkWantedLevel < 5)
        {
            _sharkWantedLevel++;
            UpdateWantedStarDisplay();

            // Level 1 starts from base values. Each later level adds two cars and raises the
            // trigger and cop cap by four per car, giving triggers 3, 15, 35, 63, 99 and caps 4,
            // 16, 36, 64, 100 for levels 1 to 5.
            if (_sharkWantedLevel == 1)
            {
                _currentNbCarSent = _baseNbCarSent;
                _currentMurderCountTrigger = _baseMurderCountTrigger;
                _nbMaxCopsAuthorized = 4;
                // Each cue starts only when it is not already playing, so quick successive changes
                // do not restart it.
                if (!_audioSourcePhoneCall.isPlaying)
                {
                    _audioSourcePhoneCall.Play();
                }
            }
            else
            {
                _currentNbCarSent += 2;
                _currentMurderCountTrigger += _currentNbCarSent * 4;
                _nbMaxCopsAuthorized += _currentNbCarSent * 4;
                if (!_audioSourceIncrease.isPlaying)
                {
                    _audioSourceIncrease.Play();
                }
            }

            StartCoroutine(PopCarCoroutine(murderPosition, _currentNbCarSent));
            
            if (_sharkWantedLevel == 5)
            {
                SteamAchievementsManager.Instance.Declare5StarsReach();
            }
        }

        _increaseLevelWaiting = false;
    }

    private void DecreaseWantedLevel()
    {
        // Blocked while any spawned car has not reported arriving. ManageWantedLevel still resets
        // its timer, so the next try is another ten seconds away.
        if (_sharkWantedLevel > 0 && NbVehiclesArrivedAtLocation >= _nbVehiclesPopped)
        {
            _sharkWantedLevel--;
            UpdateWantedStarDisplay();

            // Reverses the last rise, then sets the murder count to the new trigger minus four per
            // car. From level 2 (3 cars, trigger 15) this gives trigger 3 and count -1. Four
            // murders then leave the count at 3, not above the trigger, and the fifth raises the
            // level.
            _currentMurderCountTrigger -= _currentNbCarSent * 4;
            _nbMaxCopsAuthorized -= _currentNbCarSent * 4;
            _currentNbCarSent -= 2;
            _currentMurderCount = _currentMurderCountTrigger - (_currentNbCarSent * 4);

            // Dropping from level 1 leaves the trigger at -1. The count is reset to 0, and the
            // next rise to level 1 rebuilds every value from the base settings.
            if (_sharkWantedLevel == 0)
            {
                _currentMurderCount = 0;
                DestroyAllCops();
            }

            // SOUND
            if (!_audioSourceDecrease.isPlaying)
            {
                _audioSourceDecrease.Play();
            }
        }
    }

    private void UpdateWantedStarDisplay()
    {
        // Clears every star and then fills the first N for level N; StarImages needs at least five
        // entries once level 5 is reached.
        foreach (Image image in StarImages)
        {
            image.sprite = EmptyStarSprite;
        }

        if (_sharkWantedLevel > 0)
        {
            StarImages[0].sprite = FullStarSprite;

            if (_sharkWantedLevel > 1)
            {
                StarImages[1].sprite = FullStarSprite;
            }
            if (_sharkWantedLevel > 2)
            {
                StarImages[2].sprite = FullStarSprite;
            }
            if (_sharkWantedLevel > 3)
            {
                StarImages[3].sprite = FullStarSprite;
            }
            if (_sharkWantedLevel > 4)
            {
                StarImages[4].sprite = FullStarSprite;
            }
        }
    }

    private void ManageWantedLevel()
    {
        // Resetting the timer on each attempt allows at most one level drop per ten seconds, even
        // while the shark stays out of sight.
        float currentTime = Time.time;

        if (currentTime - _lastTimeSharkWasSeen > _minTimeToDecreaseWantedLevel)
        {
            _lastTimeSharkWasSeen = currentTime;
            DecreaseWantedLevel();
        }
    }

    private void DestroyAllCops()
    {
        AIPoliceCharacterController[] cops = GameObject.FindObjectsOfType<AIPoliceCharacterController>();

        foreach (AIPoliceCharacterController cop in cops)
        {
            // Cops being bitten are removed through their own delayed corpse coroutine; the rest
            // are destroyed at once.
            if (cop.IsBeingBitten)
            {
                cop.StartCoroutine(cop.DestroyCorpseInSeconds());
            }
            else
            {
                Destroy(cop.gameObject);
            }
        }

        _currentNbcopsAlive = 0;
    }

    private void InitAudio()
    {
        // All three cues use FX sources with spatialBlend 0, so they play as flat 2D sound at the
        // same volume wherever the listener is.
        _audioSourcePhoneCall = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourcePhoneCall.clip = AudioManager.Instance.COP_PHONE_CALL;
        _audioSourcePhoneCall.spatialBlend = 0.0f;
        _audioSourcePhoneCall.volume = 0.2f;

        _audioSourceIncrease = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceIncrease.clip = AudioManager.Instance.COP_LEVEL_INCREASE;
        _audioSourceIncrease.spatialBlend = 0.0f;
        _audioSourceIncrease.volume = 0.2f;

        _audioSourceDecrease = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceDecrease.clip = AudioManager.Instance.COP_LEVEL_DECREASE;
        _audioSourceDecrease.spatialBlend = 0.0f;
        _audioSourceDecrease.volume = 0.2f;
    }
}
