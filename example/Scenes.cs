/*
 * Defines the scene names and layer numbers, and builds the main menu scene from code. Register
 * must run before any scene loads: it names the layers, creates the shared mixer and maps each
 * scene name to the builder the host calls when that scene loads. BuildMainMenu assembles the
 * camera, event system, managers, music and menus.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using static Example.Build;

namespace Example
{
    // The game's scenes, built in code as the scene files would hold them.
    public static partial class Scenes
    {
        public const string MainMenu = "mainMenu";
        public const string City = "city";
        public const string GameOver = "gameOver";

        /// <summary>
        /// These numbers are named in Register, which keeps the layer numbers and their names in
        /// step.
        /// </summary>
        public const int SharkLayer = 8;
        public const int GroundLayer = 9;
        public const int CiviliansLayer = 10;
        public const int VehiclesLayer = 11;
        public const int BuildingsLayer = 12;

        public static AudioMixer Mixer;

        public static void Register()
        {
            EngineHost.SetLayerName(SharkLayer, "Shark");
            EngineHost.SetLayerName(GroundLayer, "Ground");
            EngineHost.SetLayerName(CiviliansLayer, "Civilians");
            EngineHost.SetLayerName(VehiclesLayer, "Vehicles");
            EngineHost.SetLayerName(BuildingsLayer, "Buildings");

            // The mixer is an asset shared by every scene
            Mixer = new AudioMixer("Mixer", "master_volume", "music_volume", "fx_volume");

            EngineHost.RegisterScene(MainMenu, BuildMainMenu);
            EngineHost.RegisterScene(City, BuildCity);
            EngineHost.RegisterScene(GameOver, BuildCity);
        }

        private static void BuildMainMenu()
        {
            Go("Main Camera", tag: "MainCamera").AddComponent<Camera>();
            Go("EventSystem").AddComponent<EventSystem>();
            Managers();

            var music = Go("Music");
            music.AddComponent<AudioSource>().playOnAwake = false;
            var musicManager = music.AddComponent<MusicManager>();
            // Three songs for MusicManager, which plays them in this order and loops back to the
            // first.
            musicManager.Songs = new System.Collections.Generic.List<AudioClip> { Clip("Song1", 150), Clip("Song2", 120), Clip("Song3", 180) };

            // The loading menu targets the city scene. The main menu is built last, as a child of
            // the manager, so it is the menu that is open when the scene starts.
            var menus = Menus.Manager(Menus.LoadingMenu(City), Menus.CreditsMenu());
            menus.MenuPrefabs.AddRange(Menus.Options());
            Menus.MainMenu(menus.transform);
        }

        // Managers that every scene holds
        private static void Managers()
        {
            var managers = Go("Managers");
            managers.AddComponent<InputBindingManager>();
            managers.AddComponent<AudioSettingsManager>().AudioMixer = Mixer;
            managers.AddComponent<VideoSettingsManager>();

            var audio = managers.AddComponent<AudioManager>();
            // Reflection fills every public AudioClip field of AudioManager with a clip named
            // after the field, so a new clip field needs no change here. Names containing LOOP,
            // matched case-sensitively, get 10 as the second Clip argument; all others get 1.
            foreach (FieldInfo field in typeof(AudioManager).GetFields())
            {
                if (field.FieldType == typeof(AudioClip))
                {
                    field.SetValue(audio, Clip(field.Name, field.Name.Contains("LOOP") ? 10 : 1));
                }
            }

            var fxAudioSource = Prefab("FXAudioSource");
            fxAudioSource.AddComponent<AudioSource>().playOnAwake = false;
            fxAudioSource.AddComponent<AudioSourcePitchController>();
            managers.AddComponent<AudioSourceFactory>().FXAudioSourcePrefab = fxAudioSource;
        }
    }
}
