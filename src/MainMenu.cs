using UnityEngine;

public class MainMenu : Menu<MainMenu>
{
    public void OnPlayPressed()
    {
        Menu<LoadingMenu>.Open();
    }

    public void OnOptionsPressed()
    {
        Menu<OptionsMenu>.Open();
    }

    public void OnCreditsPressed()
    {
        Menu<CreditsMenu>.Open();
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
