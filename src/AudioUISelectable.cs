/*
 * Plays a quiet 2D select sound when this UI element gains selection (for example through keyboard
 * or gamepad navigation) or when the pointer hovers over it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AudioUISelectable : MonoBehaviour, ISelectHandler, IPointerEnterHandler {

    private AudioSource _audioSourceSelect;

    private Selectable _selectableElement;

    // Use this for initialization
    void Start ()
    {
        _selectableElement = GetComponent<Selectable>();
        
        InitAudio();
    }

    public void OnSelect(BaseEventData eventData)
    {
        // If the clip is still playing, a new select or hover event is ignored instead of
        // restarting it. This stops a simultaneous hover and select, or quick navigation, from
        // stuttering the sound.
        if (!_audioSourceSelect.isPlaying)
        {
            _audioSourceSelect.Play();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!_audioSourceSelect.isPlaying)
        {
            _audioSourceSelect.Play();
        }
    }

    private void InitAudio()
    {
        _audioSourceSelect = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceSelect.clip = AudioManager.Instance.UI_SELECT;
        _audioSourceSelect.spatialBlend = 0;
        // Half the volume of the shop cues, since this cue can fire on every hover.
        _audioSourceSelect.volume = 0.05f;
    }

}
