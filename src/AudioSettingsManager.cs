/*
 * Keeps three AudioMixer volume parameters in step with PlayerPrefs. Each getter reads the live
 * mixer value, and each setter writes both the mixer and the stored preference under the same key
 * string. InitSettings runs from the base class Awake and reapplies any stored values. A static
 * helper turns a decibel value into a 0 to 100 style percentage.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSettingsManager : SettingsManager<AudioSettingsManager>
{
    public AudioMixer AudioMixer;

    /// <summary>
    /// Each key names both the exposed mixer parameter and the PlayerPrefs entry, so renaming one
    /// means renaming the other.
    /// </summary>
    private string _masterVolumeParamKey = "master_volume";
    private string _musicVolumeParamKey = "music_volume";
    private string _fxVolumeParamKey = "fx_volume";

    public float MasterVolume
    {
        get
        {
            float value;
            AudioMixer.GetFloat(_masterVolumeParamKey, out value);
            return value;
        }
        set
        {
            AudioMixer.SetFloat(_masterVolumeParamKey, value);
            // Setters only stage the value in PlayerPrefs; SaveSettings in the base class writes
            // it to disk.
            PlayerPrefs.SetFloat(_masterVolumeParamKey, value);
        }
    }
    public float MusicVolume
    {
        get
        {
            float value;
            AudioMixer.GetFloat(_musicVolumeParamKey, out value);
            return value;
        }
        set
        {
            AudioMixer.SetFloat(_musicVolumeParamKey, value);
            PlayerPrefs.SetFloat(_musicVolumeParamKey, value);
        }
    }
    public float FXVolume
    {
        get
        {
            float value;
            AudioMixer.GetFloat(_fxVolumeParamKey, out value);
            return value;
        }
        set
        {
            AudioMixer.SetFloat(_fxVolumeParamKey, value);
            PlayerPrefs.SetFloat(_fxVolumeParamKey, value);
        }
    }

    protected override void InitSettings()
    {
        // Keys that were never saved are skipped, which leaves the mixer's own starting values in
        // place.
        if (PlayerPrefs.HasKey(_masterVolumeParamKey))
        {
            MasterVolume = PlayerPrefs.GetFloat(_masterVolumeParamKey);
        }
        if (PlayerPrefs.HasKey(_musicVolumeParamKey))
        {
            MusicVolume = PlayerPrefs.GetFloat(_musicVolumeParamKey);
        }
        if (PlayerPrefs.HasKey(_fxVolumeParamKey))
        {
            FXVolume = PlayerPrefs.GetFloat(_fxVolumeParamKey);
        }
    }

    public static int DBToPercentageValue(float dbValue)
    {
        // Maps -80 dB to 0 and 0 dB to 100 linearly: -20 dB gives 25, then 75. Input is not
        // clamped, so -100 dB gives -25, and the sign of a positive value is dropped by Abs.
        float newValue = Mathf.Abs(dbValue) * 100 / 80;
        newValue = 100 - newValue;
        return Mathf.RoundToInt(newValue);
    }
}
