/*
 * Sends title-screen buttons to the loading, options or credits menus or to Application.Quit. Back
 * does nothing here.
 */
using UnityEngine;

public class MainMenu : Menu<MainMenu>
{
    public void OnPlayPressed()
    {
        LoadingMenu.Open();
    }

    public void OnOptionsPressed()
    {
        OptionsMenu.Open();
    }

    public void OnCreditsPressed()
    {
        CreditsMenu.Open();
    }

    public void OnExitPressed()
    {
        Application.Quit();
    }

    public override void OnBackPressed()
    {
        // Don't do anything when 'Back' is pressed
    }
}
