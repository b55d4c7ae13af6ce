/*
 * Plays the shop's enter, exit, equip and buy success/fail sounds. Each sound has its own
 * AudioSource, created as a child of this object, so different cues can overlap instead of cutting
 * each other off. Other code reaches the component through the static Instance. The Play methods
 * only work after Start has built the sources; before that the sources are null.
 */
using UnityEngine;

public class AudioShopMenuManager : MonoBehaviour {

    protected AudioSource _audioSourceBuySuccess;

    protected AudioSource _audioSourceBuyFail;

    protected AudioSource _audioSourceEquip;

    protected AudioSource _audioSourceEnter;

    protected AudioSource _audioSourceExit;

    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until this object's first frame.
    /// </summary>
    public static AudioShopMenuManager Instance;

    // Use this for initialization
    void Start ()
    {
        Instance = this;

        InitAudio();
	}

    private void OnDestroy()
    {
        Instance = null;
    }

    public void PlayShopEnterAudio()
    {
        _audioSourceEnter.Play();
    }

    public void PlayShopExitAudio()
    {
        _audioSourceExit.Play();
    }

    public void PlayShopEquipAudio()
    {
        _audioSourceEquip.Play();
    }

    public void PlayShopBuySuccessAudio()
    {
        _audioSourceBuySuccess.Play();
    }

    public void PlayShopBuyFailAudio()
    {
        _audioSourceBuyFail.Play();
    }

    private void InitAudio()
    {
        // Each clip is read from AudioManager.Instance, so AudioManager and AudioSourceFactory
        // must exist when this Start runs. A spatialBlend of 0 makes the sound fully 2D, so its
        // loudness does not depend on where the listener is. A volume of 0.1 keeps these menu cues
        // quiet.
        _audioSourceBuySuccess = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceBuySuccess.clip = AudioManager.Instance.UI_SHOP_BUY_SUCCESS;
        _audioSourceBuySuccess.spatialBlend = 0;
        _audioSourceBuySuccess.volume = 0.1f;

        _audioSourceBuyFail = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceBuyFail.clip = AudioManager.Instance.UI_SHOP_BUY_FAIL;
        _audioSourceBuyFail.spatialBlend = 0;
        _audioSourceBuyFail.volume = 0.1f;

        _audioSourceEquip = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceEquip.clip = AudioManager.Instance.UI_SHOP_EQUIP;
        _audioSourceEquip.spatialBlend = 0;
        _audioSourceEquip.volume = 0.1f;

        _audioSourceEnter = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceEnter.clip = AudioManager.Instance.UI_SHOP_ENTER;
        _audioSourceEnter.spatialBlend = 0;
        _audioSourceEnter.volume = 0.1f;

        _audioSourceExit = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceExit.clip = AudioManager.Instance.UI_SHOP_EXIT;
        _audioSourceExit.spatialBlend = 0;
        _audioSourceExit.volume = 0.1f;
    }

}
