/*
 * Applies and persists display and graphics options through Unity's Screen and QualitySettings
 * APIs. Every property reads the live engine value, and each setter applies the new value and
 * stages it in PlayerPrefs under its own key. Booleans are stored as 1 or 0, and enums as their
 * int values. InitSettings, called from the base class Awake, restores saved values in a fixed
 * order: full screen, resolution, quality preset, then the individual quality settings. The
 * individual settings are restored only when the custom quality index is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class VideoSettingsManager : SettingsManager<VideoSettingsManager>
{
    /// <summary>
    /// Rebuilt from Screen.resolutions in InitResolution, replacing any list assigned in the
    /// Inspector.
    /// </summary>
    public List<Resolution> AvailableResolutions;

    private string _resolutionWidthKey = "resolution_width";
    private string _resolutionHeightKey = "resolution_height";
    private string _fullscreenKey = "fullscreen";
    private string _qualityLevelKey = "quality_level";
    private string _textureQualityKey = "texture_quality";
    private string _anisotropicFilteringKey = "anisotropic_filtering";
    private string _antiAliasingKey = "anti_aliasing";
    private string _softParticlesKey = "soft_particles";
    private string _shadowQualityKey = "shadow_quality";
    private string _shadowResolutionKey = "shadow_resolution";
    private string _vSyncKey = "v_sync";
    
    /// <summary>
    /// Quality level whose individual settings are restored from PlayerPrefs at startup; at any
    /// other level, only the preset itself is restored.
    /// </summary>
    public int CustomQualityIndex
    {
        get { return 6; }
    }
    public Resolution CurrentResolution
    {
        get
        {
            // Built from the current window size plus the monitor's refresh rate; the setter
            // stores only the width and height, not the refresh rate.
            Resolution resolution = new Resolution();
            resolution.width = Screen.width;
            resolution.height = Screen.height;
            resolution.refreshRate = Screen.currentResolution.refreshRate;
            return resolution;
        }
        set
        {
            // Keeps the current full-screen flag when changing size.
            Screen.SetResolution(value.width, value.height, FullScreen);
            PlayerPrefs.SetInt(_resolutionWidthKey, value.width);
            PlayerPrefs.SetInt(_resolutionHeightKey, value.height);
        }
    }
    public bool FullScreen
    {
        get { return Screen.fullScreen; }
        set
        {
            Screen.fullScreen = value;
            PlayerPrefs.SetInt(_fullscreenKey, value == true ? 1 : 0);
        }
    }

    public int CurrentQualityLevel
    {
        get { return QualitySettings.GetQualityLevel(); }
        set
        {
            QualitySettings.SetQualityLevel(value);
            PlayerPrefs.SetInt(_qualityLevelKey, value);
        }
    }
    public string[] QualityNames
    {
        // Names are index-aligned with the values that CurrentQualityLevel reads and sets.
        get { return QualitySettings.names; }
    }

    public int TextureQuality
    {
        // A value of 0 keeps full-size textures; each step up drops one mipmap level, halving
        // texture resolution.
        get { return QualitySettings.masterTextureLimit; }
        set
        {
            QualitySettings.masterTextureLimit = value;
            PlayerPrefs.SetInt(_textureQualityKey, value);
        }
    }

    public AnisotropicFiltering AnisotropicFiltering
    {
        get { return QualitySettings.anisotropicFiltering; }
        set
        {
            QualitySettings.anisotropicFiltering = value;
            PlayerPrefs.SetInt(_anisotropicFilteringKey, (int)value);
        }
    }

    public int AntiAliasing
    {
        get { return QualitySettings.antiAliasing; }
        set
        {
            QualitySettings.antiAliasing = value;
            PlayerPrefs.SetInt(_antiAliasingKey, value);
        }
    }

    public bool SoftParticles
    {
        get { return QualitySettings.softParticles; }
        set
        {
            QualitySettings.softParticles = value;
            PlayerPrefs.SetInt(_softParticlesKey, value == true ? 1 : 0);
        }
    }

    public ShadowQuality ShadowQuality
    {
        get { return QualitySettings.shadows; }
        set
        {
            QualitySettings.shadows = value;
            PlayerPrefs.SetInt(_shadowQualityKey, (int)value);
        }
    }
    public ShadowResolution ShadowResolution
    {
        get { return QualitySettings.shadowResolution; }
        set
        {
            QualitySettings.shadowResolution = value;
            PlayerPrefs.SetInt(_shadowResolutionKey, (int)value);
        }
    }

    public int VSync
    {
        get { return QualitySettings.vSyncCount; }
        set
        {
            QualitySettings.vSyncCount = value;
            PlayerPrefs.SetInt(_vSyncKey, value);
        }
    }

    protected override void InitSettings()
    {
        InitFullScreen();
        InitResolution();
        InitQualityLevel();
        // Full screen is restored before resolution because SetResolution passes the FullScreen
        // flag. The preset is restored before individual settings because SetQualityLevel would
        // reset them to the preset's values.
        InitCustomQualitySettings();
    }

    private void InitFullScreen()
    {
        if (PlayerPrefs.HasKey(_fullscreenKey))
        {
            Screen.fullScreen = PlayerPrefs.GetInt(_fullscreenKey) == 1 ? true : false;
        }
    }

    private void InitResolution()
    {
        AvailableResolutions = new List<Resolution>();
        AvailableResolutions.AddRange(Screen.resolutions);
        if (PlayerPrefs.HasKey(_resolutionWidthKey) && PlayerPrefs.HasKey(_resolutionHeightKey))
        {
            Screen.SetResolution(PlayerPrefs.GetInt(_resolutionWidthKey), PlayerPrefs.GetInt(_resolutionHeightKey), FullScreen);
        }
        else
        {
            // With no saved width and height, a fixed 9999 by 9999 request is sent; both keys must
            // exist for the saved size to be used.
            Screen.SetResolution(9999, 9999, FullScreen);
        }
    }

    private void InitQualityLevel()
    {
        if (PlayerPrefs.HasKey(_qualityLevelKey))
        {
            int qualityLevel = PlayerPrefs.GetInt(_qualityLevelKey);
            QualitySettings.SetQualityLevel(qualityLevel);
        }
    }

    private void InitCustomQualitySettings()
    {
        // Going through the setters rewrites each value to PlayerPrefs unchanged; keys that were
        // never saved leave the preset's value in place.
        if (CurrentQualityLevel.Equals(CustomQualityIndex))
        {
            if (PlayerPrefs.HasKey(_textureQualityKey))
            {
                TextureQuality = PlayerPrefs.GetInt(_textureQualityKey);
            }
            if (PlayerPrefs.HasKey(_anisotropicFilteringKey))
            {
                AnisotropicFiltering = (AnisotropicFiltering)PlayerPrefs.GetInt(_anisotropicFilteringKey);
            }
            if (PlayerPrefs.HasKey(_antiAliasingKey))
            {
                AntiAliasing = PlayerPrefs.GetInt(_antiAliasingKey);
            }
            if (PlayerPrefs.HasKey(_softParticlesKey))
            {
                SoftParticles = PlayerPrefs.GetInt(_softParticlesKey) == 1 ? true : false;
            }
            if (PlayerPrefs.HasKey(_shadowQualityKey))
            {
                ShadowQuality = (ShadowQuality)PlayerPrefs.GetInt(_shadowQualityKey);
            }
            if (PlayerPrefs.HasKey(_shadowResolutionKey))
            {
                ShadowResolution = (ShadowResolution)PlayerPrefs.GetInt(_shadowResolutionKey);
            }
            if (PlayerPrefs.HasKey(_vSyncKey))
            {
                VSync = PlayerPrefs.GetInt(_vSyncKey);
            }
        }
    }
}
