/*
 * Owns Time.timeScale for three modes: normal speed, bullet time at 0.3, and pause. Bullet time
 * also shortens the physics step and lowers the pitch of every audio source, and pausing remembers
 * the last mode so resuming returns to it. While bullet time runs, the real time spent in it is
 * reported to SteamAchievementsManager each frame.
 */
using UnityEngine;

public class TimeScaleManager : MonoBehaviour
{
    public static TimeScaleManager Instance;
    
    private float _normalTimeScale = 1.0f;
    private float _bulletTimeScale = 0.3f;
    
    /// <summary>
    /// Never assigned, so it stays 0 and pausing stops scaled time completely.
    /// </summary>
    private float _pauseTimeScale;
    /// <summary>
    /// Example: bullet time sets 0.3, EnablePause sets 0, and DisablePause restores 0.3 instead of
    /// 1.
    /// </summary>
    private float _lastTimeScale;
    private float _defaultFixedDeltaTime;

    public float GlobalAudioPitch { get; private set; }

    void Start()
    {
        Time.timeScale = _normalTimeScale;
        _lastTimeScale = Time.timeScale;
        _defaultFixedDeltaTime = Time.fixedDeltaTime;
        GlobalAudioPitch = _lastTimeScale;

        // Instance is set in Start rather than Awake, so it is null for any code that reads it
        // before this Start runs.
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Update()
    {
        // The exact comparison holds because timeScale is set from this same field; during pause
        // it is 0, so paused time is not counted.
        if (Time.timeScale == _bulletTimeScale)
        {
            SteamAchievementsManager.Instance.DeclareSlowMotionTime(Time.unscaledDeltaTime);
        }
    }

    /// <summary>
    /// Resume the tone with a new mode, the physic slow down
    /// </summary>
    public void EnableBulletTime()
    {
        Time.timeScale = _bulletTimeScale;
        _lastTimeScale = _bulletTimeScale;
        // If fixedDeltaTime started at 0.02, this gives 0.006, which keeps the same number of
        // physics steps per real second.
        Time.fixedDeltaTime = _defaultFixedDeltaTime * _bulletTimeScale;
        GlobalAudioPitch = _bulletTimeScale;
        
        SetAudioPitchOnAllAudioSources(GlobalAudioPitch);
    }

    /// <summary>
    /// Resume the tone with the default mode, normal physic speed
    /// </summary>
    public void DisableBulletTime()
    {
        Time.timeScale = _normalTimeScale;
        _lastTimeScale = _normalTimeScale;
        Time.fixedDeltaTime = _defaultFixedDeltaTime;
        GlobalAudioPitch = _normalTimeScale;
        
        SetAudioPitchOnAllAudioSources(GlobalAudioPitch);
    }

    /// <summary>
    /// Pause game
    /// </summary>
    public void EnablePause()
    {
        Time.timeScale = _pauseTimeScale;
    }
    
    /// <summary>
    /// Resume game
    /// </summary>
    public void DisablePause()
    {
        Time.timeScale = _lastTimeScale;
    }

    /// <summary>
    /// Only sources that exist at call time are changed; sources created later keep their own
    /// pitch.
    /// </summary>
    private void SetAudioPitchOnAllAudioSources(float pitchValue)
    {
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();

        foreach (var source in allAudioSources)
        {
            source.pitch = pitchValue;
        }
    }
}
