/*
 * Creates the four InControl action sets for menus, camera, shark and camera tools, adds their
 * default keyboard, mouse and gamepad bindings in Awake, and keeps player settings in PlayerPrefs.
 * Only the shark set can be rebound: saved bindings are loaded over its defaults, rebinding
 * listens only to keys and mouse buttons, and each accepted binding is passed to the matching
 * KeyBindingMenuItem and saved. Sensitivity and invert-Y are read from PlayerPrefs on every access
 * and fall back to defaults.
 */
using System.Linq;
using InControl;
using UnityEngine;

public class InputBindingManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake before the sets are built, and cleared in OnDestroy.
    /// </summary>
    public static InputBindingManager Instance;
    
    public CameraInputActionSet CameraInputActionSet;
    public SharkInputActionSet SharkInputActionSet;
    public MenuInputActionSet MenuInputActionSet;
    public CameraToolsActionSet CameraToolsActionSet;

    private string _xSensitivityKey = "x_sensitivity";
    private string _ySensitivityKey = "y_sensitivity";
    private string _invertYKey = "invert_Y";
    private string _keyBindingsKey = "key_bindings";
    private float _xSensitivityDefaultValue = 300;
    private float _ySensitivityDefaultValue = 300;
    private bool _invertYDefaultValue;
    
    public float XSensitivity
    {
        // Reads PlayerPrefs on each get; with no stored key it returns 300 without writing it.
        get { return PlayerPrefs.HasKey(_xSensitivityKey) ? PlayerPrefs.GetFloat(_xSensitivityKey) : _xSensitivityDefaultValue;}
        // The setters only stage values in PlayerPrefs; SaveSettings flushes them to disk.
        set { PlayerPrefs.SetFloat(_xSensitivityKey, value); }
    }

    public float YSensitivity
    {
        get { return PlayerPrefs.HasKey(_ySensitivityKey) ? PlayerPrefs.GetFloat(_ySensitivityKey) : _ySensitivityDefaultValue; }
        set { PlayerPrefs.SetFloat(_ySensitivityKey, value); }
    }

    public bool InvertY
    {
        // Stored as an int: 1 means true, and any other stored value means false.
        get { return PlayerPrefs.HasKey(_invertYKey) ? (PlayerPrefs.GetInt(_invertYKey) == 1 ? true : false) : _invertYDefaultValue; }
        set { PlayerPrefs.SetInt(_invertYKey, value ? 1 : 0); }
    }

    void Awake()
    {
        Instance = this;
        
        // Every set is created in Awake, so other scripts can read them from their own Start.
        InitMenuActionBindings();
        InitCameraActionBindings();
        InitSharkActionBindings();
        InitCameraToolsActionBindings();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Persist all changed inputs into the file system, if not saved there this will be offer by default on each startup.
    /// </summary>
    public void SaveSettings()
    {
        SaveSharkBindings();
        // Stores the shark bindings string and then flushes all staged PlayerPrefs, including
        // sensitivity and invert-Y.
        PlayerPrefs.Save();
    }

    private void InitCameraToolsActionBindings()
    {
        CameraToolsActionSet = new CameraToolsActionSet();
        
        CameraToolsActionSet.MoveForward.AddDefaultBinding(Key.UpArrow);
        CameraToolsActionSet.MoveBackward.AddDefaultBinding(Key.DownArrow);
        CameraToolsActionSet.MoveLeft.AddDefaultBinding(Key.LeftArrow);
        CameraToolsActionSet.MoveRight.AddDefaultBinding(Key.RightArrow);
    }
    
    private void InitCameraActionBindings()
    {
        // Mouse axes and the right stick feed the same four actions, so either device drives the
        // combined Rotate axis.
        CameraInputActionSet = new CameraInputActionSet();
        
        // mouse
        CameraInputActionSet.RotateLeft.AddDefaultBinding(Mouse.NegativeX);
        CameraInputActionSet.RotateRight.AddDefaultBinding(Mouse.PositiveX);

        CameraInputActionSet.RotateUp.AddDefaultBinding(Mouse.PositiveY);
        CameraInputActionSet.RotateDown.AddDefaultBinding(Mouse.NegativeY);

        // joystick right
        CameraInputActionSet.RotateLeft.AddDefaultBinding(InputControlType.RightStickLeft);
        CameraInputActionSet.RotateRight.AddDefaultBinding(InputControlType.RightStickRight);

        CameraInputActionSet.RotateUp.AddDefaultBinding(InputControlType.RightStickUp);
        CameraInputActionSet.RotateDown.AddDefaultBinding(InputControlType.RightStickDown);
    }

    private void InitSharkActionBindings()
    {
        SharkInputActionSet = new SharkInputActionSet();
        
        // keyboard
        SharkInputActionSet.MoveLeft.AddDefaultBinding(Key.A);
        SharkInputActionSet.MoveRight.AddDefaultBinding(Key.D);
        SharkInputActionSet.MoveForward.AddDefaultBinding(Key.W);
        SharkInputActionSet.MoveBackward.AddDefaultBinding(Key.S);

        // joystick left
        SharkInputActionSet.MoveLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
        SharkInputActionSet.MoveRight.AddDefaultBinding(InputControlType.LeftStickRight);
        SharkInputActionSet.MoveForward.AddDefaultBinding(InputControlType.LeftStickUp);
        SharkInputActionSet.MoveBackward.AddDefaultBinding(InputControlType.LeftStickDown);

        // keyboard
        SharkInputActionSet.MoveUp.AddDefaultBinding(Key.LeftShift);
        SharkInputActionSet.MoveDown.AddDefaultBinding(Key.LeftControl);

        // joysticks
        SharkInputActionSet.MoveUp.AddDefaultBinding(InputControlType.RightBumper);
        SharkInputActionSet.MoveDown.AddDefaultBinding(InputControlType.LeftBumper);
        
        // keyboard
        SharkInputActionSet.Jump.AddDefaultBinding(Key.Space);

        // joysticks
        SharkInputActionSet.Jump.AddDefaultBinding(InputControlType.Action1);

        // keyboard
        SharkInputActionSet.OpenJaw.AddDefaultBinding(Key.E);
            
        // joystick
        SharkInputActionSet.OpenJaw.AddDefaultBinding(InputControlType.Action3);

        // keyboard
        SharkInputActionSet.DropEquipment.AddDefaultBinding(Key.R);
            
        // joystick
        SharkInputActionSet.DropEquipment.AddDefaultBinding(InputControlType.Action2);

        // keyboard and mouse
        SharkInputActionSet.UseEquipment.AddDefaultBinding(Mouse.RightButton);

            
        // joystick
        SharkInputActionSet.UseEquipment.AddDefaultBinding(InputControlType.LeftTrigger);

        // keyboard and mouse
        SharkInputActionSet.Fire.AddDefaultBinding(Mouse.LeftButton);

        // joystick
        SharkInputActionSet.Fire.AddDefaultBinding(InputControlType.RightTrigger);

        // keyboard and mouse
        SharkInputActionSet.PreviousWeapon.AddDefaultBinding(Mouse.PositiveScrollWheel);
            
        // joystick
        SharkInputActionSet.PreviousWeapon.AddDefaultBinding(InputControlType.DPadLeft);

        // keyboard and mouse
        SharkInputActionSet.NextWeapon.AddDefaultBinding(Mouse.NegativeScrollWheel);
            
        // joystick
        SharkInputActionSet.NextWeapon.AddDefaultBinding(InputControlType.DPadRight);

        // keyboard and mouse
        SharkInputActionSet.UseHealthKit.AddDefaultBinding(Key.F);
            
        // joystick
        SharkInputActionSet.UseHealthKit.AddDefaultBinding(InputControlType.DPadUp);
        
        // keyboard
        SharkInputActionSet.UnstuckShark.AddDefaultBinding(Key.U);
        
        // joysticks
        SharkInputActionSet.UnstuckShark.AddDefaultBinding(InputControlType.Action4);
        
        // These options govern interactive rebinding only: gamepads and non-standard or unknown
        // controllers are ignored, so only keyboard keys, including modifiers on their own, and
        // mouse buttons can be captured, and the same input may go to several actions in the set.
        SharkInputActionSet.ListenOptions.IncludeControllers = false;
        SharkInputActionSet.ListenOptions.IncludeNonStandardControls = false;
        SharkInputActionSet.ListenOptions.IncludeUnknownControllers = false;
        SharkInputActionSet.ListenOptions.IncludeModifiersAsFirstClassKeys = true;
        SharkInputActionSet.ListenOptions.IncludeKeys = true;
        SharkInputActionSet.ListenOptions.IncludeMouseButtons = true;
        SharkInputActionSet.ListenOptions.AllowDuplicateBindingsPerSet = true;

        // Loaded after every default is added, so a saved string restores the player's bindings in
        // place of the defaults; with no saved key the defaults stay.
        LoadSharkBindings();

        SharkInputActionSet.ListenOptions.OnBindingFound = (action, newBinding) =>
        {
            // Pressing Escape while listening cancels: the matching menu item is told there is no
            // new binding, and returning false keeps the binding from being added.
            if (newBinding == new KeyBindingSource(Key.Escape))
            {
                var replacedItem = FindObjectsOfType<KeyBindingMenuItem>().FirstOrDefault(k => k.PlayerAction == action);

                replacedItem.OnBindingReplaced(null);

                return false;
            }

            return true;
        };

        // Replace binding on conflicts
        SharkInputActionSet.ListenOptions.OnBindingAdded = (action, newBinding) =>
        {
            // The menu item showing this action is found by a scene search and given the new
            // binding to display.
            var replacedItem = FindObjectsOfType<KeyBindingMenuItem>().FirstOrDefault(k => k.PlayerAction == action);

            replacedItem.OnBindingReplaced(newBinding);
            
            // Saving after every accepted binding stages it in PlayerPrefs at once;
            // PlayerPrefs.Save in SaveSettings writes it to disk.
            SaveSharkBindings();
        };
    }

    private void InitMenuActionBindings()
    {
        MenuInputActionSet = new MenuInputActionSet();
        // Escape is both Start and Back; GameController reads Start, so Escape toggles pause when
        // no menu or only the pause menu is on top.
        MenuInputActionSet.Start.AddDefaultBinding(Key.Escape);
        MenuInputActionSet.Back.AddDefaultBinding(Key.Escape);
        
        MenuInputActionSet.Start.AddDefaultBinding(InputControlType.Start);
        // Action2 is also the shark's DropEquipment default, so both sets react to that button.
        MenuInputActionSet.Back.AddDefaultBinding(InputControlType.Action2);
    }

    private void SaveSharkBindings()
    {
        // Only the shark set is persisted; the menu, camera and camera-tools sets start from their
        // defaults on every launch.
        PlayerPrefs.SetString(_keyBindingsKey, SharkInputActionSet.Save());
    }

    private void LoadSharkBindings()
    {
        if (PlayerPrefs.HasKey(_keyBindingsKey))
        {
            SharkInputActionSet.Load(PlayerPrefs.GetString(_keyBindingsKey));
        }
    }
}
