/*
 * Runs the scene-wide game loop: it hides and confines the cursor, loads saved progress at Start,
 * and each frame checks for a restart after game over and for the pause input. Pausing freezes
 * time through TimeScaleManager, pauses every audio source and the music, and opens PauseMenu;
 * resuming is allowed only when one of four specific menus is on top. SaveProgress gathers
 * serialized state from several manager singletons into one SaveData and writes it with
 * BinaryFormatter, the same format LoadProgress reads back.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other scripts read null once this controller is
    /// gone.
    /// </summary>
    public static GameController Instance;

    /// <summary>
    /// Both SaveProgress and LoadProgress build the same path from this name under
    /// Application.persistentDataPath.
    /// </summary>
    private string _saveFileName = "save.dat";
    private string _gameOverSceneName = "gameOver";

    protected AudioSource _audioSourceToggle;
    
    /// <summary>
    /// Flipped only at the end of TogglePause, so code that runs during the toggle, such as
    /// PlayTogglePauseAudio, still sees the state from before it.
    /// </summary>
    public bool IsPaused;
    public bool GameOver;
    /// <summary>
    /// Must be true together with GameOver before any button press reloads the scene;
    /// ManageGameOver clears it after the first press.
    /// </summary>
    public bool CanRestartGame;
    
    /// <summary>
    /// Passing false changes the time scale, the cursor and IsPaused but skips the menu, the toggle
    /// sound and the music.
    /// </summary>
    public void TogglePause(bool openPauseMenu = true)
    {
        if (!IsPaused)
        {
            // Pause the game
            TimeScaleManager.Instance.EnablePause();
            Cursor.visible = true;

            if (openPauseMenu)
            {
                PlayTogglePauseAudio();
                
                PauseMenu.Open();

                if (MusicManager.Instance != null)
                {
                    MusicManager.Instance.PauseMusic();
                }
            }

            IsPaused = true;
        }
        else
        {
            // Resume the game
            if (MenuManager.Instance.IsMenuOnTop<PauseMenu>()
                || MenuManager.Instance.IsMenuOnTop<ClothesShopDetailMenu>()
                || MenuManager.Instance.IsMenuOnTop<WeaponShopDetailMenu>()
                || MenuManager.Instance.IsMenuOnTop<SprayShopDetailMenu>())
            {
                // Reached only when one of the four menus is on top; otherwise the call does
                // nothing and the game stays paused.
                Cursor.visible = false;
                TimeScaleManager.Instance.DisablePause();

                if (openPauseMenu)
                {
                    PlayTogglePauseAudio();
                    
                    PauseMenu.Close();
                    
                    if (MusicManager.Instance != null)
                    {
                        MusicManager.Instance.UnpauseMusic();
                    }
                }

                IsPaused = false;
            }
        }
    }

    /// <summary>
    /// Must be run through StartCoroutine; yielding null defers the toggle to the next frame's
    /// coroutine step, after this frame's Update calls.
    /// </summary>
    public IEnumerator TogglePauseNextFrame(bool openPauseMenu = true)
    {
        yield return null;
        TogglePause(openPauseMenu);
    }

    /// <summary>
    /// Serialize state
    /// </summary>
    public void SaveProgress()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create overwrites any existing file, so each save fully replaces the previous
        // one.
        FileStream fs = File.Open(Application.persistentDataPath + "/" + _saveFileName, FileMode.Create);

        SaveData data = new SaveData();
        data.Coins = CoinsController.Instance.TotalCoins;
        data.ClothesData = ClothesManager.Instance.SerializedClothesData;
        data.WeaponsData = InventoryManager.Instance.SerializedWeaponsData;
        data.SprayColorsData = SprayManager.Instance.SerializedSprayColorsData;
        
        // Health kits and tutorial states are snapshotted first because their SerializedData is
        // refreshed only by these calls; the other managers' data is read as it stands.
        HealthKitManager.Instance.SaveHealthKit();
        data.HealthKitData = HealthKitManager.Instance.SerializedData;

        TutorialManager.Instance.SaveTutoStates();
        data.TutoData = TutorialManager.Instance.SerializedTutoData;

        bf.Serialize(fs, data);

        fs.Close();

        SteamAchievementsManager.Instance.StoreStats();
    }

    public void DeActivateClothesShopTriggerZone(GameObject triggerZone)
    {
        triggerZone.SetActive(false);
    }

    public void ReActivateShopTriggerZone(GameObject triggerZone)
    {
        // The coroutine runs on this controller rather than on the zone, so it keeps running while
        // the zone is inactive.
        StartCoroutine(DoReActivateShopTriggerZone(triggerZone));
    }

    void Awake()
    {
        Instance = this;
    }
    
    void Start()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;
        
        // force 60 fps to prevent fps deaths
        Application.targetFrameRate = 60;

        // LoadProgress reads other managers' Instance fields; HealthKitManager sets its own in
        // Awake, which runs before any Start.
        InitAudio();
        LoadProgress();
    }

    void OnDestroy()
    {
        Instance = null;
    }
    
    void Update()
    {
        // Game over is checked first, and ManagePause returns early while GameOver is set, so
        // Start cannot pause a finished game.
        ManageGameOver();
        ManagePause();
    }

    private void ManagePause()
    {
        if (GameOver)
        {
            return;
        }

        if (InputBindingManager.Instance.MenuInputActionSet.Start.WasPressed)
        {
            // open pause menu if only game controller stuff are on the screen
            if (MenuManager.Instance.GetMenuOnTop() == null || MenuManager.Instance.IsMenuOnTop<PauseMenu>())
            {
                TogglePause();
            }
        }
    }

    private void ManageGameOver()
    {
        if (!GameOver || !CanRestartGame)
        {
            return;
        }

        // Any gamepad button or any key counts as the restart input.
        if (InControl.InputManager.ActiveDevice.AnyButtonWasPressed || InControl.InputManager.AnyKeyIsPressed)
        {
            SceneManager.LoadSceneAsync(_gameOverSceneName);
            // Cleared right away so presses in the frames while the scene loads do not start more
            // loads.
            CanRestartGame = false;
            
            if (MusicManager.Instance != null)
            {
                MusicManager.Instance.ForceNewSong();
            }
        }
    }

    /// <summary>
    /// Retrieve state from file system and init all controllers with the consumed data
    /// </summary>
    private void LoadProgress()
    {
        BinaryFormatter bf = new BinaryFormatter();

        // With no save file nothing is initialised here, and each controller keeps the starting
        // values it already has.
        if (File.Exists(Application.persistentDataPath + "/" + _saveFileName))
        {
            using FileStream fs = File.Open(Application.persistentDataPath + "/" + _saveFileName, FileMode.Open);

            SaveData data = (SaveData)bf.Deserialize(fs);

            CoinsController.Instance.InitCoins(data.Coins);
            ClothesManager.Instance.LoadSavedData(data.ClothesData);
            InventoryManager.Instance.LoadSavedData(data.WeaponsData);
            SprayManager.Instance.LoadSavedData(data.SprayColorsData);
            HealthKitManager.Instance.LoadSavedData(data.HealthKitData);
            TutorialManager.Instance.LoadSavedData(data.TutoData);
        }
    }

    private IEnumerator DoReActivateShopTriggerZone(GameObject triggerZone)
    {
        // A real-time wait, so the 5 seconds elapse even while Time.timeScale is 0 during pause or
        // reduced in bullet time.
        yield return new WaitForSecondsRealtime(5.0f);
        
        triggerZone.SetActive(true);
    }
    
    private void InitAudio()
    {
        _audioSourceToggle = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceToggle.clip = AudioManager.Instance.UI_PAUSE_TOGGLE;
        // A spatialBlend of 0 makes the sound fully 2D, so its volume does not depend on the
        // distance to the listener.
        _audioSourceToggle.spatialBlend = 0;
        _audioSourceToggle.volume = 0.05f;
    }

    private void PlayTogglePauseAudio()
    {
        // This search finds every AudioSource in the scene, including the toggle source itself.
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();

        foreach (var source in allAudioSources)
        {
            // IsPaused still holds the state from before the toggle: false means the game is being
            // paused, so all sources pause.
            if (!IsPaused)
            {
                source.Pause();
            }
            else
            {
                source.UnPause();
            }
        }
            
        // The toggle source was paused along with the others, so it is unpaused and restarted to
        // play the sound in both directions.
        _audioSourceToggle.UnPause();
        _audioSourceToggle.Play();
    }
}
