/*
 * Copies TimeScaleManager's global audio pitch onto the AudioSource on this object at start and on
 * each enable or disable, so the sound matches the current time scale. Pitch changes made while
 * the object stays enabled are not picked up.
 */
using UnityEngine;

public class AudioSourcePitchController : MonoBehaviour {

    private AudioSource _audioSource;

    // Use this for initialization
    void Start ()
    {
        _audioSource = GetComponent<AudioSource>();

        if(TimeScaleManager.Instance != null)
        {
            _audioSource.pitch = TimeScaleManager.Instance.GlobalAudioPitch;
        }
	}

    private void OnEnable()
    {
        // Unity calls the first OnEnable before Start has fetched the source, so the null check
        // skips that call; Start applies the pitch instead.
        if (_audioSource != null && TimeScaleManager.Instance != null)
        {
            _audioSource.pitch = TimeScaleManager.Instance.GlobalAudioPitch;
        }
    }

    private void OnDisable()
    {
        if (_audioSource != null && TimeScaleManager.Instance != null)
        {
            _audioSource.pitch = TimeScaleManager.Instance.GlobalAudioPitch;
        }
    }
}
