/*
 * Options screen with master, music and effects volume sliders. Each slider takes its starting
 * value from the shared AudioSettingsManager instance, and each change is written straight back to
 * it. Each change handler also shows the slider value, passed through DBToPercentageValue, in a
 * text label. Settings are stored through SaveSettings only when the back action runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioOptionsMenu : Menu<AudioOptionsMenu>
{
    /// <summary>
    /// Lower bound shared by all three sliders; with _sliderMaxValue left at its default of zero,
    /// each slider spans -80 to 0 in whole steps.
    /// </summary>
    private int _sliderMinValue = -80;
    private int _sliderMaxValue;

    public Slider MasterVolumeSlider;
    public Slider MusicVolumeSlider;
    public Slider FXVolumeSlider;

    public Text MasterVolumeValueText;
    public Text MusicVolumeValueText;
    public Text FXVolumeValueText;

    void Start()
    {
        InitSliders();
    }

    public void OnMasterVolumeChanged()
    {
        MasterVolumeValueText.text = AudioSettingsManager.DBToPercentageValue(MasterVolumeSlider.value).ToString();
        AudioSettingsManager.Instance.MasterVolume = MasterVolumeSlider.value;
    }

    public void OnMusicVolumeChanged()
    {
        MusicVolumeValueText.text = AudioSettingsManager.DBToPercentageValue(MusicVolumeSlider.value).ToString();
        AudioSettingsManager.Instance.MusicVolume = MusicVolumeSlider.value;
    }

    public void OnFXVolumeChanged()
    {
        FXVolumeValueText.text = AudioSettingsManager.DBToPercentageValue(FXVolumeSlider.value).ToString();
        AudioSettingsManager.Instance.FXVolume = FXVolumeSlider.value;
    }

    public override void OnBackPressed()
    {
        // Saving happens once here, before the base class handles going back, rather than in the
        // change handlers on every slider move.
        AudioSettingsManager.Instance.SaveSettings();
        base.OnBackPressed();
    }

    private void InitSliders()
    {
        // Range and whole-number mode are set before the value because a Unity Slider clamps and
        // rounds any value to its current range. Set the other way round, a stored value such as
        // -20 would be clamped into the slider's previous range.
        MasterVolumeSlider.minValue = _sliderMinValue;
        MasterVolumeSlider.maxValue = _sliderMaxValue;
        MasterVolumeSlider.wholeNumbers = true;
        MasterVolumeSlider.value = AudioSettingsManager.Instance.MasterVolume;

        MusicVolumeSlider.minValue = _sliderMinValue;
        MusicVolumeSlider.maxValue = _sliderMaxValue;
        MusicVolumeSlider.wholeNumbers = true;
        MusicVolumeSlider.value = AudioSettingsManager.Instance.MusicVolume;

        FXVolumeSlider.minValue = _sliderMinValue;
        FXVolumeSlider.maxValue = _sliderMaxValue;
        FXVolumeSlider.wholeNumbers = true;
        FXVolumeSlider.value = AudioSettingsManager.Instance.FXVolume;
    }
}
