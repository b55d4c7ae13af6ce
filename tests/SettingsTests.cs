/*
 * Covers audio, video and control settings: they are applied to the engine when changed, shown in
 * the options UI, and restored on the next start. The "data" runs reuse one DataPath so a second
 * Run reads what the first stored. Volumes go through AudioSettingsManager into the AudioMixer and
 * PlayerPrefs. Video settings are read back from Screen and QualitySettings. Control settings are
 * read back from InputBindingManager and the shark's bindings.
 */
using Example;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void AudioSettingsManagerSetsTheMixerAndRestoresIt()
        {
            using var run = new Run(Scenes.MainMenu);
            var mixer = new AudioMixer("Mixer", "master_volume", "music_volume", "fx_volume");
            var go = new GameObject("Settings");
            // Unity holds back Awake and OnEnable on a component added to an inactive object.
            // Adding the component while the object is inactive lets AudioMixer be assigned before
            // the manager starts up.
            go.SetActive(false);
            go.AddComponent<AudioSettingsManager>().AudioMixer = mixer;
            go.SetActive(true);

            // Setting MasterVolume writes -20 both to the mixer parameter and to PlayerPrefs under
            // the same "master_volume" key.
            AudioSettingsManager.Instance.MasterVolume = -20;
            Assert.True(mixer.GetFloat("master_volume", out float volume));
            Assert.Equal(-20, volume);
            Assert.Equal(-20, PlayerPrefs.GetFloat("master_volume"));

            // The second manager gets a new mixer that was never set, so a MasterVolume of -20 can
            // only come from PlayerPrefs.
            var freshMixer = new AudioMixer("Mixer", "master_volume", "music_volume", "fx_volume");
            var fresh = new GameObject("FreshSettings");
            fresh.SetActive(false);
            fresh.AddComponent<AudioSettingsManager>().AudioMixer = freshMixer;
            fresh.SetActive(true);
            Assert.Equal(-20, AudioSettingsManager.Instance.MasterVolume);
            // The expected values fit a straight-line map from -80..0 dB to 0..100 percent. 0 dB
            // gives 100, -20 gives 75, -40 gives 50 and -8 gives 90.
            Assert.Equal(100, AudioSettingsManager.DBToPercentageValue(0));
            Assert.Equal(75, AudioSettingsManager.DBToPercentageValue(-20));
        }

        [Fact]
        public void AudioSlidersSetTheMixerShowPercentAndAreKept()
        {
            string data;
            using (var run = new Run(Scenes.MainMenu))
            {
                data = run.DataPath;
                run.Do("click Options", "click Audio", "set MasterVolume -40", "set MusicVolume -100", "set FXVolume -8");
                Assert.Contains("Text MasterVolumeValue \"50\"", run.Screen());
                Assert.Contains("Slider MusicVolume -80", run.Screen());
                Assert.Contains("Text MusicVolumeValue \"0\"", run.Screen());
                Scenes.Mixer.GetFloat("fx_volume", out float fx);
                Assert.Equal(-8, fx);
                run.Do("click Back");
            }

            // On the second start the mixer already holds -40 before any menu opens, so the saved
            // volumes are applied at startup.
            using (var run = new Run(Scenes.MainMenu, data))
            {
                Scenes.Mixer.GetFloat("master_volume", out float master);
                Assert.Equal(-40, master);
                run.Do("click Options", "click Audio");
                Assert.Contains("Slider MasterVolume -40", run.Screen());
                Assert.Contains("Text FXVolumeValue \"90\"", run.Screen());
            }
        }

        [Fact]
        public void VideoOptionsShowAndChangeTheSettingsAndKeepThem()
        {
            string data;
            using (var run = new Run(Scenes.MainMenu))
            {
                data = run.DataPath;
                // The run starts at 1920 wide, full screen and on quality level 5 ("Ultra"). On
                // this machine, 1920 x 1080 is at index 3 of the resolution list.
                Assert.Equal(1920, Screen.width);
                run.Do("click Options", "click Video");
                string screen = run.Screen();
                Assert.Contains("Dropdown Resolution 3 \"1920 x 1080\"", screen);
                Assert.Contains("Toggle FullScreen true", screen);
                Assert.Contains("Dropdown Quality 5 \"Ultra\"", screen);

                // Each "set" takes effect at once: resolution index 1 gives a width of 1280, and
                // quality index 2 becomes the active level.
                run.Do("set Resolution 1", "set FullScreen false", "set Quality 2");
                Assert.Equal(1280, Screen.width);
                Assert.False(Screen.fullScreen);
                Assert.Equal(2, QualitySettings.GetQualityLevel());

                // Changing any single detailed setting moves the Quality dropdown to index 6,
                // "Custom".
                run.Do("set TextureResolution 1", "set AnisotropicFiltering 2", "set AntiAliasing 3", "set SoftParticles false",
                    "set ShadowQuality 1", "set ShadowResolution 0", "set VSync false");
                Assert.Contains("Dropdown Quality 6 \"Custom\"", run.Screen());
                // These are Unity's own values. A texture limit of 1 is half resolution.
                // Anisotropic index 2 is ForceEnable. Anti-aliasing index 3 is 8 samples. Shadow
                // index 1 is HardOnly. Shadow resolution index 0 is Low.
                Assert.Equal(1, QualitySettings.masterTextureLimit);
                Assert.Equal(AnisotropicFiltering.ForceEnable, QualitySettings.anisotropicFiltering);
                Assert.Equal(8, QualitySettings.antiAliasing);
                Assert.False(QualitySettings.softParticles);
                Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
                Assert.Equal(ShadowResolution.Low, QualitySettings.shadowResolution);
                Assert.Equal(0, QualitySettings.vSyncCount);
                run.Do("click Back");
            }

            using (var run = new Run(Scenes.MainMenu, data))
            {
                // The second start restores the 1280 width, the Custom level and its detailed
                // values before the menu is opened.
                Assert.Equal(1280, Screen.width);
                Assert.Equal(6, QualitySettings.GetQualityLevel());
                Assert.Equal(8, QualitySettings.antiAliasing);
                Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
                run.Do("click Options", "click Video");
                string screen = run.Screen();
                Assert.Contains("Dropdown Resolution 1 \"1280 x 720\"", screen);
                Assert.Contains("Dropdown TextureResolution 1 \"Half Res\"", screen);
                Assert.Contains("Dropdown AntiAliasing 3 \"8x\"", screen);
                Assert.Contains("Toggle VSync false", screen);
            }
        }

        [Fact]
        public void DetailedVideoSettingsAreRestoredOnlyOnTheCustomLevel()
        {
            string data;
            using (var run = new Run(Scenes.MainMenu))
            {
                data = run.DataPath;
                // Anti-aliasing is changed first and a preset quality level is picked afterwards,
                // so the level that gets saved is 1, not Custom.
                run.Do("click Options", "click Video", "set AntiAliasing 1", "set Quality 1", "click Back");
            }

            using (var run = new Run(Scenes.MainMenu, data))
            {
                Assert.Equal(1, QualitySettings.GetQualityLevel());
                // Since level 1 is not Custom, the anti-aliasing chosen earlier must not be
                // reapplied over the preset.
                Assert.NotEqual(2, QualitySettings.antiAliasing);
            }
        }

        [Fact]
        public void SensitivityAndInvertYTurnTheCameraAndAreKept()
        {
            string data;
            using (var run = new Run())
            {
                data = run.DataPath;
                // At the default sensitivity, a horizontal mouse move of 10 turns the camera 5
                // degrees.
                run.Do("mouse 10 0");
                float turn = Camera.main.transform.eulerAngles.y;
                Assert.Equal(5, turn, 2);

                run.Do("press Escape", "click Options", "click Controls", "set XSensitivity 12", "set InvertY true");
                Assert.Contains("Text XSensitivityValue \"60\"", run.Screen());
                // Two Backs close Controls and then Options, with a wait for the deferred close.
                // Resume then returns to play before the mouse move.
                run.Do("click Back", "click Back", "wait 0.05", "click Resume", "wait 0.05", "mouse 10 10");
                // The same 10-unit move now turns the camera 10 degrees instead of 5. With
                // InvertY, a positive vertical move pitches the camera to about +5 degrees.
                Assert.Equal(turn + 10, Camera.main.transform.eulerAngles.y, 2);
                Assert.InRange(Camera.main.transform.eulerAngles.x, 4.9f, 5.1f);
            }

            using (var run = new Run(Scenes.City, data))
            {
                Assert.Equal(600, InputBindingManager.Instance.XSensitivity);
                Assert.True(InputBindingManager.Instance.InvertY);
            }
        }

        [Fact]
        public void RebindingJumpToJIsUsedShownAndKept()
        {
            string data;
            using (var run = new Run(Scenes.MainMenu))
            {
                data = run.DataPath;
                run.Do("click Options", "click Controls");
                Assert.Contains("Button Jump [Space]", run.Screen());
                // Clicking Jump makes the menu wait for the next key. J becomes the binding, and
                // the Controls menu stays on top.
                run.Do("click Jump", "press J");
                Assert.Contains("Button Jump [J]", run.Screen());
                Assert.True(MenuManager.Instance.IsMenuOnTop<ControlOptionsMenu>());
                run.Do("click Back");
            }

            using (var run = new Run(Scenes.City, data))
            {
                Assert.Equal("J", InputBindingManager.Instance.SharkInputActionSet.Jump.Bindings[0].Name);
                float y = Run.Head().position.y;
                run.Do("press J", "wait 0.1");
                // The rebinding is used in play: within 0.1 s, pressing J lifts the head more than
                // 0.1 units.
                Assert.True(Run.Head().position.y > y + 0.1f);
                run.Do("press Escape", "click Options", "click Controls");
                Assert.Contains("Button Jump [J]", run.Screen());
            }
        }

        [Fact]
        public void EscapeCancelsARebindWithoutLeavingTheMenu()
        {
            using var run = new Run(Scenes.MainMenu);
            // Escape while the menu waits for a key cancels the rebind instead of closing the
            // menu.
            run.Do("click Options", "click Controls", "click Fire", "press Escape");
            Assert.Contains("Button Fire [LeftButton]", run.Screen());
            Assert.True(MenuManager.Instance.IsMenuOnTop<ControlOptionsMenu>());
            // K is pressed after the cancel and must not be taken as a binding. The button shows
            // "[LeftButton]", while the binding's Name is "Left Button".
            run.Do("press K");
            Assert.Equal("Left Button", InputBindingManager.Instance.SharkInputActionSet.Fire.Bindings[0].Name);
        }

        [Fact]
        public void ResetBringsTheDefaultBindingsBack()
        {
            string data;
            using (var run = new Run(Scenes.MainMenu))
            {
                data = run.DataPath;
                run.Do("click Options", "click Controls", "click OpenJaw", "press Q");
                Assert.Contains("Button OpenJaw [Q]", run.Screen());
                run.Do("click Reset");
                Assert.Contains("Button OpenJaw [E]", run.Screen());
                Assert.Equal("E", InputBindingManager.Instance.SharkInputActionSet.OpenJaw.Bindings[0].Name);
                run.Do("click Back");
            }

            using (var run = new Run(Scenes.City, data))
            {
                Assert.Equal("E", InputBindingManager.Instance.SharkInputActionSet.OpenJaw.Bindings[0].Name);
            }
        }
    }
}
