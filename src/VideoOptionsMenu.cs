/*
 * Shows and edits the video settings held by VideoSettingsManager. Start fills each dropdown and
 * toggle from the current settings and attaches its handler, and each handler writes the control's
 * value back to the settings. Choosing a quality level rebuilds the detailed controls, while
 * changing any detailed control first switches to the custom level and keeps the other detailed
 * values. Back saves the settings before closing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VideoOptionsMenu : Menu<VideoOptionsMenu>
{
    public Dropdown ResolutionDropdown;
    public Toggle FullScreenToggle;
    public Dropdown QualityDropdown;
    public Dropdown TextureResolutionDropdown;
    public Dropdown AnisotropicFilteringDropdown;
    public Dropdown AntiAliasingDropdown;
    public Toggle SoftParticlesToggle;
    public Dropdown ShadowQualityDropdown;
    public Dropdown ShadowResolutionDropdown;
    public Toggle VSyncToggle;

    private VideoSettingsManager _settings;

    void Start()
    {
        _settings = VideoSettingsManager.Instance;

        InitResolution();
        InitFullScreen();
        InitQualityLevel();
        InitDetailedSettings();
    }

    public void OnResolutionChanged()
    {
        // The dropdown index indexes AvailableResolutions directly. This holds because
        // InitResolution builds the options from that list in the same order.
        _settings.CurrentResolution = _settings.AvailableResolutions[ResolutionDropdown.value];
    }

    public void OnFullScreenChanged()
    {
        _settings.FullScreen = FullScreenToggle.isOn;
    }

    public void OnQualityLevelChanged()
    {
        _settings.CurrentQualityLevel = QualityDropdown.value;
        // Rebuilds the detailed controls from the settings as they stand after the level change.
        InitDetailedSettings();
    }

    public void OnTextureResolutionChanged()
    {
        // Example: on a preset level, changing texture resolution first moves to the custom level
        // with all seven detailed values kept, then writes the new texture value. Already on
        // custom, only the value is written.
        SetCustomQualityLevel();
        _settings.TextureQuality = TextureResolutionFormatter.GetValueFromIndex(TextureResolutionDropdown.value);
    }

    public void OnAnisotropicFilteringChanged()
    {
        SetCustomQualityLevel();
        _settings.AnisotropicFiltering = AnisotropicFilteringFormatter.GetValueFromIndex(AnisotropicFilteringDropdown.value);
    }

    public void OnAntiAliasingChanged()
    {
        SetCustomQualityLevel();
        _settings.AntiAliasing = AntiAliasingFormatter.GetValueFromIndex(AntiAliasingDropdown.value);
    }

    public void OnSoftParticlesChanged()
    {
        SetCustomQualityLevel();
        _settings.SoftParticles = SoftParticlesToggle.isOn;
    }

    public void OnShadowQualityChanged()
    {
        SetCustomQualityLevel();
        _settings.ShadowQuality = ShadowQualityFormatter.GetValueFromIndex(ShadowQualityDropdown.value);
    }

    public void OnShadowResolutionChanged()
    {
        SetCustomQualityLevel();
        _settings.ShadowResolution = ShadowResolutionFormatter.GetValueFromIndex(ShadowResolutionDropdown.value);
    }

    public void OnVSyncChanged()
    {
        SetCustomQualityLevel();
        _settings.VSync = VSyncFormatter.GetValueFromToggle(VSyncToggle.isOn);
    }

    public override void OnBackPressed()
    {
        // Settings are saved before base.OnBackPressed closes, and so destroys, this menu.
        _settings.SaveSettings();
        base.OnBackPressed();
    }

    // Detailed settings are only restored on the custom quality level, which starts from the current ones
    private void SetCustomQualityLevel()
    {
        if (_settings.CurrentQualityLevel == _settings.CustomQualityIndex)
        {
            return;
        }

        // The seven values are read before the level changes and written back after it, so the
        // custom level starts from what was shown.
        int textureQuality = _settings.TextureQuality;
        AnisotropicFiltering anisotropicFiltering = _settings.AnisotropicFiltering;
        int antiAliasing = _settings.AntiAliasing;
        bool softParticles = _settings.SoftParticles;
        ShadowQuality shadowQuality = _settings.ShadowQuality;
        ShadowResolution shadowResolution = _settings.ShadowResolution;
        int vSync = _settings.VSync;

        _settings.CurrentQualityLevel = _settings.CustomQualityIndex;
        // SetValueWithoutNotify keeps OnQualityLevelChanged from firing, which would rebuild the
        // detailed controls while one of them is being changed.
        QualityDropdown.SetValueWithoutNotify(_settings.CustomQualityIndex);

        _settings.TextureQuality = textureQuality;
        _settings.AnisotropicFiltering = anisotropicFiltering;
        _settings.AntiAliasing = antiAliasing;
        _settings.SoftParticles = softParticles;
        _settings.ShadowQuality = shadowQuality;
        _settings.ShadowResolution = shadowResolution;
        _settings.VSync = vSync;
    }

    private void InitDetailedSettings()
    {
        InitTextureResolution();
        InitAnisotropicFiltering();
        InitAntiAliasing();
        InitSoftParticles();
        InitShadowQuality();
        InitShadowResolution();
        InitVSync();
    }

    private void InitDropdown(Dropdown dropdown, List<string> options, string currentOption, UnityAction onChanged)
    {
        // Listeners are removed first, so refilling and setting the value does not call the
        // handler. It also stops repeated Init calls, made after every quality change, from
        // stacking listeners.
        dropdown.onValueChanged.RemoveAllListeners();
        dropdown.ClearOptions();
        dropdown.AddOptions(options);
        // IndexOf returns -1 when the current value's text is not among the options, for example a
        // current resolution missing from AvailableResolutions. With duplicate texts it picks the
        // first.
        dropdown.value = options.IndexOf(currentOption);
        dropdown.RefreshShownValue();
        // The int argument is dropped; the handlers read the control's value themselves.
        dropdown.onValueChanged.AddListener((a) => onChanged());
    }

    private void InitToggle(Toggle toggle, bool isOn, UnityAction onChanged)
    {
        toggle.onValueChanged.RemoveAllListeners();
        toggle.isOn = isOn;
        toggle.onValueChanged.AddListener((a) => onChanged());
    }

    private void InitResolution()
    {
        List<string> resolutions = _settings.AvailableResolutions.Select(r => r.width + " x " + r.height).ToList();
        Resolution current = _settings.CurrentResolution;
        InitDropdown(ResolutionDropdown, resolutions, current.width + " x " + current.height, OnResolutionChanged);
    }

    private void InitFullScreen()
    {
        InitToggle(FullScreenToggle, _settings.FullScreen, OnFullScreenChanged);
    }

    private void InitQualityLevel()
    {
        // The current option is found by name, so the dropdown index equals the quality level
        // unless two levels share a name.
        InitDropdown(QualityDropdown, _settings.QualityNames.ToList(), _settings.QualityNames[_settings.CurrentQualityLevel], OnQualityLevelChanged);
    }

    private void InitTextureResolution()
    {
        InitDropdown(TextureResolutionDropdown, TextureResolutionFormatter.GetAllDisplayValues(), TextureResolutionFormatter.GetDisplayValue(_settings.TextureQuality), OnTextureResolutionChanged);
    }

    private void InitAnisotropicFiltering()
    {
        InitDropdown(AnisotropicFilteringDropdown, AnisotropicFilteringFormatter.GetAllDisplayValues(), AnisotropicFilteringFormatter.GetDisplayValue(_settings.AnisotropicFiltering), OnAnisotropicFilteringChanged);
    }

    private void InitAntiAliasing()
    {
        InitDropdown(AntiAliasingDropdown, AntiAliasingFormatter.GetAllDisplayValues(), AntiAliasingFormatter.GetDisplayValue(_settings.AntiAliasing), OnAntiAliasingChanged);
    }

    private void InitSoftParticles()
    {
        InitToggle(SoftParticlesToggle, _settings.SoftParticles, OnSoftParticlesChanged);
    }

    private void InitShadowQuality()
    {
        InitDropdown(ShadowQualityDropdown, ShadowQualityFormatter.GetAllDisplayValues(), ShadowQualityFormatter.GetDisplayValue(_settings.ShadowQuality), OnShadowQualityChanged);
    }

    private void InitShadowResolution()
    {
        // ShadowResolution is an enum, and the formatter takes its int value.
        InitDropdown(ShadowResolutionDropdown, ShadowResolutionFormatter.GetAllDisplayValues(), ShadowResolutionFormatter.GetDisplayValue((int)_settings.ShadowResolution), OnShadowResolutionChanged);
    }

    private void InitVSync()
    {
        // VSync is stored as an int in the settings. The formatter maps it to the toggle's bool
        // here, and GetValueFromToggle maps it back in OnVSyncChanged.
        InitToggle(VSyncToggle, VSyncFormatter.GetDisplayValue(_settings.VSync), OnVSyncChanged);
    }
}
