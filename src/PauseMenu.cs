/*
 * Handles pause-screen actions. Back and Resume ask GameController to toggle pause on the next
 * frame, and Options opens the options hub. Exit saves progress, forces a new song if a music
 * manager exists, then loads the main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : Menu<PauseMenu>
{
    private GameController _gameController;
    private string _mainMenuScene = "mainMenu";

    void Start()
    {
        // Found once here. OnExitPressed relies on it to save progress.
        _gameController = FindObjectOfType<GameController>();
    }

    public override void OnBackPressed()
    {
        OnResumePressed();
    }

    public void OnResumePressed()
    {
        StartCoroutine(GameController.Instance.TogglePauseNextFrame(openPauseMenu: true));
    }

    public void OnOptionsPressed()
    {
        OptionsMenu.Open();
    }

    public void OnExitPressed()
    {
        _gameController.SaveProgress();

        if (MusicManager.Instance != null)
        {
            MusicManager.Instance.ForceNewSong();
        }
        SceneManager.LoadScene(_mainMenuScene);
    }
}
