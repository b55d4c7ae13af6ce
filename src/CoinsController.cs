/*
 * Keeps the player's coin total and animates changes to it. EarnCoins queues an amount, optionally
 * after half a second of real time. While the queue is non-empty, Update starts one DisplayNotif
 * per frame. Each DisplayNotif dequeues a single amount, shows a bottom notification for two
 * seconds, plays the earn sound and counts TotalCoins up in ten steps. InitCoins, by contrast,
 * sets the total at once with no animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinsController : MonoBehaviour
{
    protected AudioSource _audioSourceMoneyEarn;

    private Queue<int> _earningsNotifQueue;

    public Text TopLeftGlobalValue;

    public Transform BottomNotifParent;

    public GameObject BottomNotifPrefab;

    public static CoinsController Instance;

    public int TotalCoins
    {
        get;
        // Only this class writes the total, through InitCoins, Awake and the stepped rise.
        private set;
    }

    public void InitCoins(int savedCoins)
    {
        TotalCoins = savedCoins;
        TopLeftGlobalValue.text = TotalCoins.ToString();
    }

    public void EarnCoins(int nbCoins, bool withDelay=true)
    {
        StartCoroutine(AddEarningToQueue(nbCoins, withDelay));
    }

    private void Awake()
    {
        TotalCoins = 0;
        TopLeftGlobalValue.text = TotalCoins.ToString();
        _earningsNotifQueue = new Queue<int>();
        Instance = this;
    }

    private void Start()
    {
        if (BottomNotifParent == null || BottomNotifPrefab == null)
        {
            Debug.LogError("Missing references in CoinsController!!");
        }
        InitAudio();
    }

    private void Update()
    {
        if (_earningsNotifQueue.Count > 0)
        {
            // DisplayNotif dequeues before its first yield, so one item is already removed when
            // Update returns. Queued amounts are therefore shown one per frame.
            StartCoroutine(DisplayNotif());
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void AddCoinsToTotal(int nbCoins)
    {
        StartCoroutine(TotalRiseDisplay(nbCoins));
    }

    private float _notificationDuration = 2f;

    private float _notificationStartDelay = 0.5f;

    private float _totalRiseStepDelay = 0.05f;

    private int _riseTotalSteps = 10;

    /// <summary>
    /// Splits the amount into ten equal integer parts and adds the remainder on the last step: 255
    /// gives 25 per step plus 5 at the end. C# division truncates, so -255 gives -25 per step plus
    /// -5, and the sum is still exact. The whole rise lasts about half a second of real time.
    /// </summary>
    private IEnumerator TotalRiseDisplay(int nbCoins)
    {
        int i = 0;
        while (i < _riseTotalSteps)
        {
            TotalCoins += nbCoins / _riseTotalSteps;
            if (i == _riseTotalSteps - 1)
            {
                TotalCoins += nbCoins % _riseTotalSteps;
            }
            TopLeftGlobalValue.text = TotalCoins.ToString();
            yield return new WaitForSecondsRealtime(_totalRiseStepDelay);
            i++;
        }
    }

    private IEnumerator DisplayNotif()
    {
        if (_earningsNotifQueue.Count > 0)
        {
            int earning = _earningsNotifQueue.Dequeue();
            // Negative amounts already carry their own minus sign when concatenated, and zero
            // shows as plain 0.
            string sign = (earning > 0) ? "+" : string.Empty;
            CoinsBottomNotificationController newBottomNotif = Instantiate(BottomNotifPrefab, BottomNotifParent).GetComponent<CoinsBottomNotificationController>();
            newBottomNotif.TextValue.text = sign + earning;
            newBottomNotif.gameObject.SetActive(true);
            AddCoinsToTotal(earning);
            // Overlapping earnings do not restart the sound while it is still playing.
            if (!_audioSourceMoneyEarn.isPlaying)
            {
                _audioSourceMoneyEarn.Play();
            }
            yield return new WaitForSecondsRealtime(_notificationDuration);
            Destroy(newBottomNotif.gameObject);
        }
    }

    private IEnumerator AddEarningToQueue(int earning, bool withDelay=true)
    {
        if (withDelay)
        {
            yield return new WaitForSecondsRealtime(_notificationStartDelay);
        }
        _earningsNotifQueue.Enqueue(earning);
    }

    private void InitAudio()
    {
        _audioSourceMoneyEarn = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceMoneyEarn.clip = AudioManager.Instance.MONEY_EARN;
        _audioSourceMoneyEarn.spatialBlend = 0f;
        _audioSourceMoneyEarn.volume = 0.05f;
    }
}
