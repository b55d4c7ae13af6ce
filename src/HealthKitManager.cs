/*
 * Keeps the player's count of health kits, shows it in a UI Text and plays sounds for pickup,
 * successful use and failed use. Pickups raise the count, UseHealthKit spends one and returns the
 * heal amount, and the count moves to and from saves through a HealthKitData snapshot.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthKitManager : MonoBehaviour
{
    public static HealthKitManager Instance;
    
    protected AudioSource _audioSourcePickup;
    protected AudioSource _audioSourceUseFail;
    protected AudioSource _audioSourceUseSuccess;
    
    private float _healPointsByKit = 50;
    private int _healthKitsInInventory;

    public Text HealthKitCountValueText;
    /// <summary>
    /// Changed only by SaveHealthKit and LoadSavedData, so it can lag behind the live count until
    /// SaveHealthKit is called.
    /// </summary>
    public HealthKitData SerializedData { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        HealthKitCountValueText.text = _healthKitsInInventory.ToString();
        
        InitAudio();
    }

    void OnDestroy()
    {
        Instance = null;
    }
    
    public void PickUpHealthKit()
    {
        _healthKitsInInventory++;
        HealthKitCountValueText.text = _healthKitsInInventory.ToString();
        
        // Skipping Play while the clip is still sounding keeps quick repeated pickups from
        // restarting it.
        if (!_audioSourcePickup.isPlaying)
        {
            _audioSourcePickup.Play();
        }
        
        TutorialManager.Instance.TriggerShowHealthKit();
    }

    /// <summary>
    /// Returns heal points for the caller to add instead of changing health itself. Example: with 2
    /// kits and currentHealth 80 it returns 50 and leaves 1 kit; at 100 health or with 0 kits it
    /// returns 0 and plays the fail sound.
    /// </summary>
    public float UseHealthKit(float currentHealth)
    {
        if (_healthKitsInInventory > 0 && currentHealth < 100)
        {
            _healthKitsInInventory--;
            HealthKitCountValueText.text = _healthKitsInInventory.ToString();
            
            if (!_audioSourceUseSuccess.isPlaying)
            {
                _audioSourceUseSuccess.Play();
            }
            
            SteamAchievementsManager.Instance.DeclareHealthKitUse();
            
            return _healPointsByKit;
        }

        if (!_audioSourceUseFail.isPlaying)
        {
            _audioSourceUseFail.Play();
        }
        
        return 0;
    }

    /// <summary>
    /// Store now HeatKit data to be serialized inside the SaveData class
    /// </summary>
    public void SaveHealthKit()
    {
        // A new object is created on each save, so a snapshot handed out earlier is not altered.
        SerializedData = new HealthKitData();
        SerializedData.HealthKitCount = _healthKitsInInventory;
    }

    public void LoadSavedData(HealthKitData savedData)
    {
        SerializedData = savedData;
        
        _healthKitsInInventory = SerializedData.HealthKitCount;
        HealthKitCountValueText.text = _healthKitsInInventory.ToString();
    }
    
    private void InitAudio()
    {
        _audioSourcePickup = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourcePickup.clip = AudioManager.Instance.HEALTH_PICKUP;
        _audioSourcePickup.spatialBlend = 0;
        _audioSourcePickup.volume = 0.05f;
        
        _audioSourceUseFail = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceUseFail.clip = AudioManager.Instance.HEALTH_USE_FAIL;
        _audioSourceUseFail.spatialBlend = 0;
        _audioSourceUseFail.volume = 0.05f;
        
        _audioSourceUseSuccess = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceUseSuccess.clip = AudioManager.Instance.HEALTH_USE_SUCCESS;
        _audioSourceUseSuccess.spatialBlend = 0;
        // The success sound is set louder than the other two, which use 0.05.
        _audioSourceUseSuccess.volume = 0.2f;
    }
}
