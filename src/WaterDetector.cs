/*
 * Passes water trigger events on to a parent object. Entering or leaving a collider tagged Water
 * calls EnterWater or ExitWater on the parent's IWaterCompatible component and plays the matching
 * sound unless it is already playing. The component is looked up once in Start, so trigger events
 * only work after Start has run.
 */
using UnityEngine;

public class WaterDetector : MonoBehaviour {

    public GameObject ParentObject;

    protected AudioSource _audioSourceWaterEnter;
    protected AudioSource _audioSourceWaterExit;

    private IWaterCompatible _waterCompatibleObject;

    private string _waterTag = "Water";

    void Start () {
        _waterCompatibleObject = ParentObject.GetComponent<IWaterCompatible>();

        InitAudio();
    }

    /// <summary>
    /// Each tagged collider fires on its own, so overlapping water volumes give repeated enter and
    /// exit calls.
    /// </summary>
    void OnTriggerEnter (Collider other) {
        if (other.gameObject.CompareTag(_waterTag)) {
            _waterCompatibleObject.EnterWater();

            if (!_audioSourceWaterEnter.isPlaying) {
                _audioSourceWaterEnter.Play();
            }
        }
    }

    void OnTriggerExit (Collider other) {
        if(other.gameObject.CompareTag(_waterTag)) {
            _waterCompatibleObject.ExitWater();

            if (!_audioSourceWaterExit.isPlaying) {
                _audioSourceWaterExit.Play();
            }
        }
    }

    void InitAudio() {
        _audioSourceWaterEnter = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceWaterEnter.clip = AudioManager.Instance.WATER_ENTER;

        _audioSourceWaterExit = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceWaterExit.clip = AudioManager.Instance.WATER_EXIT;
        _audioSourceWaterExit.volume = .5f;
    }
}
