/*
 * Starts loading the scene named in SceneName as soon as the menu wakes, and copies the
 * operation's progress onto the slider every frame. Back does nothing, so loading cannot be left.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingMenu : Menu<LoadingMenu>
{
    private AsyncOperation _loadingOperation;

    public string SceneName;
    public Slider LoadingBar;

    protected override void Awake()
    {
        base.Awake();
        _loadingOperation = SceneManager.LoadSceneAsync(SceneName);
    }

    public override void OnBackPressed()
    {
        // Don't do anything on Back Press
    }

    void Update()
    {
        if(_loadingOperation != null)
        {
            LoadingBar.value = _loadingOperation.progress;
        }
    }
}
