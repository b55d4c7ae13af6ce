/*
 * Drives the main menu, options menus, pause menu and music through Run, which starts a scene and
 * plays text commands such as "click", "press" and "wait" in order. The tests assert on the menu
 * on top of MenuManager, on the text dump from Run.Screen, and on timing. A few checks need a wait
 * before the assertion because closing a menu or loading a scene takes effect a frame or more
 * later. Each test opens its own Run in a using block.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void MainMenuShowsVersionAndPlayLoadsTheGameWithTheBar()
        {
            using var run = new Run(Scenes.MainMenu);
            Assert.Contains("Text Version \"V 0.5.0.3\"", run.Screen());

            run.Do("click Play");
            Slider bar = Run.Find<Slider>("LoadingBar");
            // A 0.02 s wait falls in the middle of the load, so the bar must already be past 0.29
            // and still below 0.91. A bar that jumps straight to full, or that stays at zero,
            // fails this check.
            run.Do("wait 0.02");
            Assert.InRange(bar.value, 0.29f, 0.91f);
            run.Do("wait 1");
            Assert.Equal(Scenes.City, run.Scene);
            // Once the City is loaded, no menu may be open, and the HUD must show a full life bar
            // of 100.
            Assert.Null(MenuManager.Instance.GetMenuOnTop());
            Assert.Contains("Slider LifeBar 100", run.Screen());
        }

        [Fact]
        public void CreditsOpenAndBackClosesThem()
        {
            using var run = new Run(Scenes.MainMenu);
            run.Do("click Credits");
            Assert.True(MenuManager.Instance.IsMenuOnTop<CreditsMenu>());
            // Credits replaces the main menu on screen instead of drawing over it, so the Play
            // button must be gone.
            Assert.DoesNotContain("Button Play", run.Screen());

            run.Do("click Back");
            Assert.True(MenuManager.Instance.IsMenuOnTop<MainMenu>());
            Assert.Contains("Button Play", run.Screen());
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            using var run = new Run(Scenes.MainMenu);
            run.Do("click Exit");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void EscapeInTheMainMenuKeepsIt()
        {
            using var run = new Run(Scenes.MainMenu);
            // On the root menu, Escape has nothing to go back to and must leave the main menu on
            // top.
            run.Do("press Escape");
            Assert.True(MenuManager.Instance.IsMenuOnTop<MainMenu>());
        }

        [Fact]
        public void OptionsOpenEachScreenAndBackClosesThemAFrameLater()
        {
            using var run = new Run(Scenes.MainMenu);
            run.Do("click Options", "click Video");
            Assert.True(MenuManager.Instance.IsMenuOnTop<VideoOptionsMenu>());
            run.Do("click Back", "click Audio");
            Assert.True(MenuManager.Instance.IsMenuOnTop<AudioOptionsMenu>());
            run.Do("click Back", "click Controls");
            Assert.True(MenuManager.Instance.IsMenuOnTop<ControlOptionsMenu>());
            run.Do("click Back");

            // OnBackPressed is called directly instead of through a click, to show that the close
            // is deferred. Options stays on top at first and only gives way to the main menu after
            // the 0.02 s wait.
            OptionsMenu.Instance.OnBackPressed();
            Assert.True(MenuManager.Instance.IsMenuOnTop<OptionsMenu>());
            run.Do("wait 0.02");
            Assert.True(MenuManager.Instance.IsMenuOnTop<MainMenu>());
        }

        [Fact]
        public void EscapeInTheOptionsOfThePauseMenuGoesBackWithoutResuming()
        {
            using var run = new Run();
            // The order matters here: the first Escape opens pause, Options opens on top of it,
            // and the second Escape must pop only Options. The game stays paused.
            run.Do("press Escape", "click Options", "press Escape");
            Assert.True(MenuManager.Instance.IsMenuOnTop<PauseMenu>());
            Assert.True(GameController.Instance.IsPaused);
        }

        [Fact]
        public void EscapePausesTimeSoundsAndMusicAndResumes()
        {
            using var run = new Run(Scenes.MainMenu);
            run.Do("click Play", "wait 1");
            // The underwater loop is picked by its clip name from the audio sources under the
            // camera.
            AudioSource loop = Camera.main.GetComponentsInChildren<AudioSource>().First(s => s.clip.name == "SHARK_UNDERWATER_LOOP");
            Assert.True(loop.isPlaying);
            Assert.True(MusicManager.Instance.GetComponent<AudioSource>().isPlaying);

            run.Do("press Escape");
            Assert.True(GameController.Instance.IsPaused);
            // Pausing sets timeScale to 0 and stops both the loop and the music. The next Escape
            // must undo all three and close the menu.
            Assert.Equal(0, Time.timeScale);
            Assert.True(MenuManager.Instance.IsMenuOnTop<PauseMenu>());
            Assert.False(loop.isPlaying);
            Assert.False(MusicManager.Instance.GetComponent<AudioSource>().isPlaying);

            run.Do("press Escape");
            Assert.False(GameController.Instance.IsPaused);
            Assert.Equal(1, Time.timeScale);
            Assert.Null(MenuManager.Instance.GetMenuOnTop());
            Assert.True(loop.isPlaying);
            Assert.True(MusicManager.Instance.GetComponent<AudioSource>().isPlaying);

            // The same resume done through the Resume button needs a short wait before the menu is
            // gone.
            run.Do("press Escape", "click Resume", "wait 0.05");
            Assert.False(GameController.Instance.IsPaused);
            Assert.Null(MenuManager.Instance.GetMenuOnTop());
        }

        [Fact]
        public void PauseExitSavesAndReturnsToTheMainMenuWithANewSong()
        {
            using var run = new Run(Scenes.MainMenu);
            run.Do("click Play", "wait 1");
            AudioSource music = MusicManager.Instance.GetComponent<AudioSource>();
            string song = music.clip.name;

            run.Do("press Escape", "click Exit", "wait 0.1");
            Assert.Equal(Scenes.MainMenu, run.Scene);
            // The save file is written under the run's own DataPath, so separate tests do not
            // share save data.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(run.DataPath, "save.dat")));
            // The music object survives the scene change, because the same AudioSource is checked.
            // Going back to the menu picks a different song. FindObjectsOfType counts only active
            // objects, so Single means the menu scene does not leave a second MusicManager
            // running.
            Assert.NotEqual(song, music.clip.name);
            Assert.True(music.isPlaying);
            Assert.Single(Object.FindObjectsOfType<MusicManager>());
        }

        [Fact]
        public void MusicPlaysItsSongsOneAfterAnother()
        {
            using var run = new Run(Scenes.MainMenu);
            AudioSource music = MusicManager.Instance.GetComponent<AudioSource>();
            Assert.Equal("Song1", music.clip.name);
            // 151 s of play time must carry the player past the end of Song1, and Song2 must start
            // and play.
            run.Do("wait 151");
            Assert.Equal("Song2", music.clip.name);
            Assert.True(music.isPlaying);
        }
    }
}
