/*
 * Builds the main menu scene's menus in code. Each factory creates a menu component, adds its
 * labels, buttons, sliders, dropdowns and toggles, and stores the ones it needs later in the
 * menu's public fields. Manager gathers menu prefabs into a MenuManager, and Menu<T>.Open later
 * instantiates them from there by type. MainMenu is instead placed under a given parent, so it is
 * in the scene from the start. Buttons are wired to the menu's own handlers here, while most
 * dropdowns, toggles and key bindings are left for the menu itself to fill and wire. ShopMenu
 * fills a shop menu and its element prefab through dynamic field access.
 */
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
    // The menu prefabs that the MenuManager of each scene holds.
    public static class Menus
    {
        /// <summary>
        /// Copies the prefabs into a new list so callers can append more later, as BuildMainMenu
        /// does with AddRange. MenuManager.CreateInstance picks the first prefab of the requested
        /// type in this list order.
        /// </summary>
        public static MenuManager Manager(params Menu[] prefabs)
        {
            var manager = Go("Menus").AddComponent<MenuManager>();
            manager.MenuPrefabs = new List<Menu>(prefabs);
            return manager;
        }

        /// <summary>
        /// Returns the four options menus as one array, so a scene can add them all to a manager's
        /// prefabs with a single AddRange.
        /// </summary>
        public static Menu[] Options()
        {
            return new Menu[] { OptionsMenu(), AudioOptionsMenu(), VideoOptionsMenu(), ControlOptionsMenu() };
        }

        /// <summary>
        /// Built under the given parent rather than through Menu&lt;T&gt;. When that parent is the
        /// MenuManager, InitSceneMenus pushes it as the menu already open.
        /// </summary>
        public static MainMenu MainMenu(Transform parent)
        {
            var menu = Go("MainMenu", parent).AddComponent<MainMenu>();
            Label(menu.transform, "Version").gameObject.AddComponent<VersionLabelController>();
            Button(menu.transform, "Play", menu.OnPlayPressed);
            Button(menu.transform, "Options", menu.OnOptionsPressed);
            Button(menu.transform, "Credits", menu.OnCreditsPressed);
            Button(menu.transform, "Exit", menu.OnExitPressed);
            return menu;
        }

        public static LoadingMenu LoadingMenu(string sceneName)
        {
            var menu = Menu<LoadingMenu>("LoadingMenu");
            // Stores the scene name the loading menu is built for; BuildMainMenu passes
            // Scenes.City here.
            menu.SceneName = sceneName;
            Label(menu.transform, "Loading", "LOADING");
            menu.LoadingBar = Slider(menu.transform, "LoadingBar");
            return menu;
        }

        public static CreditsMenu CreditsMenu()
        {
            var menu = Menu<CreditsMenu>("CreditsMenu");
            Label(menu.transform, "Credits", "A SHARK IN THE CITY");
            Button(menu.transform, "Back", menu.OnBackPressed);
            return menu;
        }

        public static PauseMenu PauseMenu()
        {
            var menu = Menu<PauseMenu>("PauseMenu");
            Label(menu.transform, "Title", "PAUSE");
            Button(menu.transform, "Resume", menu.OnResumePressed);
            Button(menu.transform, "Options", menu.OnOptionsPressed);
            Button(menu.transform, "Exit", menu.OnExitPressed);
            return menu;
        }

        public static OptionsMenu OptionsMenu()
        {
            var menu = Menu<OptionsMenu>("OptionsMenu");
            Button(menu.transform, "Video", menu.OnVideoPressed);
            Button(menu.transform, "Audio", menu.OnAudioPressed);
            Button(menu.transform, "Controls", menu.OnControlsPressed);
            Button(menu.transform, "Back", menu.OnBackPressed);
            return menu;
        }

        public static AudioOptionsMenu AudioOptionsMenu()
        {
            var menu = Menu<AudioOptionsMenu>("AudioOptionsMenu");
            // Each volume slider is wired to its own change handler, and its value label is stored
            // on the menu beside it. All three labels start with the text 100.
            menu.MasterVolumeSlider = Slider(menu.transform, "MasterVolume", menu.OnMasterVolumeChanged);
            menu.MasterVolumeValueText = Label(menu.transform, "MasterVolumeValue", "100");
            menu.MusicVolumeSlider = Slider(menu.transform, "MusicVolume", menu.OnMusicVolumeChanged);
            menu.MusicVolumeValueText = Label(menu.transform, "MusicVolumeValue", "100");
            menu.FXVolumeSlider = Slider(menu.transform, "FXVolume", menu.OnFXVolumeChanged);
            menu.FXVolumeValueText = Label(menu.transform, "FXVolumeValue", "100");
            Button(menu.transform, "Back", menu.OnBackPressed);
            return menu;
        }

        public static VideoOptionsMenu VideoOptionsMenu()
        {
            var menu = Menu<VideoOptionsMenu>("VideoOptionsMenu");
            // Only the controls are created and stored here, with no handlers passed.
            // VideoOptionsMenu.Start later fills their options and attaches their change
            // listeners.
            menu.ResolutionDropdown = Dropdown(menu.transform, "Resolution");
            menu.FullScreenToggle = Toggle(menu.transform, "FullScreen");
            menu.QualityDropdown = Dropdown(menu.transform, "Quality");
            menu.TextureResolutionDropdown = Dropdown(menu.transform, "TextureResolution");
            menu.AnisotropicFilteringDropdown = Dropdown(menu.transform, "AnisotropicFiltering");
            menu.AntiAliasingDropdown = Dropdown(menu.transform, "AntiAliasing");
            menu.SoftParticlesToggle = Toggle(menu.transform, "SoftParticles");
            menu.ShadowQualityDropdown = Dropdown(menu.transform, "ShadowQuality");
            menu.ShadowResolutionDropdown = Dropdown(menu.transform, "ShadowResolution");
            menu.VSyncToggle = Toggle(menu.transform, "VSync");
            Button(menu.transform, "Back", menu.OnBackPressed);
            return menu;
        }

        public static ControlOptionsMenu ControlOptionsMenu()
        {
            var menu = Menu<ControlOptionsMenu>("ControlOptionsMenu");
            // The sensitivity sliders, the invert toggle and the key bindings are created without
            // handlers; only Reset and Back are wired to the menu here.
            menu.XSensitivitySlider = Slider(menu.transform, "XSensitivity");
            menu.XSensitivityText = Label(menu.transform, "XSensitivityValue");
            menu.YSensitivitySlider = Slider(menu.transform, "YSensitivity");
            menu.YSensitivityText = Label(menu.transform, "YSensitivityValue");
            menu.InvertYToggle = Toggle(menu.transform, "InvertY");
            menu.MoveForward = KeyBinding(menu.transform, "MoveForward");
            menu.MoveLeft = KeyBinding(menu.transform, "MoveLeft");
            menu.MoveBackward = KeyBinding(menu.transform, "MoveBackward");
            menu.MoveRight = KeyBinding(menu.transform, "MoveRight");
            menu.MoveUp = KeyBinding(menu.transform, "MoveUp");
            menu.MoveDown = KeyBinding(menu.transform, "MoveDown");
            menu.Jump = KeyBinding(menu.transform, "Jump");
            menu.OpenJaw = KeyBinding(menu.transform, "OpenJaw");
            menu.UseEquipment = KeyBinding(menu.transform, "UseEquipment");
            menu.DropEquipment = KeyBinding(menu.transform, "DropEquipment");
            menu.Fire = KeyBinding(menu.transform, "Fire");
            menu.PreviousWeapon = KeyBinding(menu.transform, "PreviousWeapon");
            menu.NextWeapon = KeyBinding(menu.transform, "NextWeapon");
            menu.UseHealthKit = KeyBinding(menu.transform, "UseHealthKit");
            menu.UnstuckShark = KeyBinding(menu.transform, "UnstuckShark");
            Button(menu.transform, "Reset", menu.OnResetPressed);
            Button(menu.transform, "Back", menu.OnBackPressed);
            return menu;
        }

        /// <summary>
        /// Builds one row per action: a container named after the action plus Binding, holding a
        /// keyboard button named after the action and an image named with a Pad suffix. For
        /// example, MoveForward gives MoveForwardBinding, MoveForward and MoveForwardPad.
        /// </summary>
        private static KeyBindingMenuItem KeyBinding(Transform parent, string action)
        {
            var item = Go(action + "Binding", parent).AddComponent<KeyBindingMenuItem>();
            item.KeyboardButton = Button(item.transform, action);
            item.PadIcon = Image(item.transform, action + "Pad");
            return item;
        }

        // Shops: the list menu and the prefab of one of its elements. The three shop menus, and their elements,
        // share their fields' names but not a type.
        public static TMenu ShopMenu<TMenu, TElement>(string name, string elementName) where TMenu : Menu where TElement : Component
        {
            TMenu shop = Menu<TMenu>(name);
            // The fields are set through dynamic, so their names bind at run time. A TMenu lacking
            // a field of one of these names, or of an assignable type, throws only when this
            // method runs.
            dynamic menu = shop;
            menu.WindowTitle = Label(shop.transform, "WindowTitle");
            menu.HelpInfoLabel = Label(shop.transform, "HelpInfo");
            // The help hints are stored as GameObjects rather than labels, so the menu can show or
            // hide each one with SetActive.
            menu.BuyHelpInfo = Label(shop.transform, "BuyHelp", "BUY").gameObject;
            menu.EquipHelpInfo = Label(shop.transform, "EquipHelp", "EQUIP").gameObject;
            menu.ContentGrid = Go("Grid", shop.transform).transform;
            Button(shop.transform, "Back", shop.OnBackPressed);

            // The Button sits on the element's root object. WeaponShopDetailMenu relies on this
            // when it selects the first element with GetComponent<Button>().
            var go = Prefab(elementName);
            go.AddComponent<UnityEngine.UI.Image>();
            var button = go.AddComponent<UnityEngine.UI.Button>();
            var owned = Image(go.transform, "Owned", Icon("Owned")).gameObject;
            var equipped = Image(go.transform, "Equipped", Icon("Equipped")).gameObject;
            var title = Label(go.transform, "Title");
            var price = Label(go.transform, "Price");
            // TElement is added after the children it references exist, and its fields are
            // likewise bound by name at run time.
            dynamic element = go.AddComponent<TElement>();
            element.Button = button;
            element.OwnedIcon = owned;
            element.EquippedIcon = equipped;
            element.TitleText = title;
            element.PriceValueText = price;
            // WeaponShopDetailMenu instantiates this prefab once per listed weapon, under
            // ContentGrid.
            menu.ElementPrefab = go;
            return shop;
        }
    }
}
