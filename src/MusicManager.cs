/*
 * Plays its Songs one after another, in order and looping, across scene loads. Only one instance
 * survives; later copies destroy themselves.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance;

    public List<AudioClip> Songs;

    private AudioSource _audioSource;
    private int _currentSongIndex = -1;
    private bool _isPaused;

    void Awake()
    {
        // The music lives across scenes: a manager of a scene loaded later gives way to it
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        InitAudio();
    }

    void OnDestroy()
    {
        // The check stops a destroyed duplicate from clearing the reference to the surviving
        // instance.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        // _isPaused is needed because a paused AudioSource reports isPlaying as false; without it,
        // Update would start the next song.
        if (!_isPaused && !_audioSource.isPlaying)
        {
            PlayNextSong();
        }
    }

    public void PauseMusic()
    {
        _isPaused = true;
        _audioSource.Pause();
    }

    public void UnpauseMusic()
    {
        _isPaused = false;
        _audioSource.UnPause();
    }

    public void ForceNewSong()
    {
        _isPaused = false;
        PlayNextSong();
    }

    private void InitAudio()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    private void PlayNextSong()
    {
        // The index starts at -1, so the first call plays index 0; with three songs it runs 0, 1,
        // 2, 0. An empty list makes the modulo throw DivideByZeroException.
        _currentSongIndex = (_currentSongIndex + 1) % Songs.Count;
        _audioSource.clip = Songs[_currentSongIndex];
        _audioSource.Play();
    }
}
