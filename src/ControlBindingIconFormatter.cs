/*
 * Maps InControl binding names to icon sprites. On the first lookup it builds three name-to-sprite
 * tables by loading a Resources sprite for every value of the Key, Mouse and InputControlType
 * enums, plus two tables that rename certain binding names. A lookup strips spaces, applies the
 * rename table for the device class, then reads that class's sprite table. An unknown class or
 * name gives null. All tables are static and shared by every caller.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;

public class ControlBindingIconFormatter
{
    private static Dictionary<string, Sprite> _keyIconBindings;
    private static Dictionary<string, Sprite> _mouseIconBindings;
    private static Dictionary<string, Sprite> _controllerIconBindings;
    private static Dictionary<string, string> _xboxSpecificWorkarounds;
    private static Dictionary<string, string> _keyboardSpecificWorkarounds;
    private static string _keyboardAssetDir = "UI/KeyIcons/Keyboard/";
    private static string _controllerAssetDir = "UI/KeyIcons/Pad/";

    public static Sprite GetSpriteFromBinding(InputDeviceClass deviceClass, string bindingName)
    {
        // Only the keyboard table is checked because InitDictionary builds all five tables
        // together.
        if (_keyIconBindings == null)
        {
            InitDictionary();
        }

        // For example, a keyboard "Num 5" becomes "Num5", which the rename table turns into "Key5"
        // before the sprite lookup.
        bindingName = bindingName.Replace(" ", string.Empty);
        bindingName = CheckSpecificWorkaround(deviceClass, bindingName);

        Sprite keyIcon = null;
        switch (deviceClass)
        {
            case InputDeviceClass.Controller:
                // Controller and Stick devices both read the pad table.
                _controllerIconBindings.TryGetValue(bindingName, out keyIcon);
                break;
            case InputDeviceClass.Keyboard:
                _keyIconBindings.TryGetValue(bindingName, out keyIcon);
                break;
            case InputDeviceClass.Mouse:
                _mouseIconBindings.TryGetValue(bindingName, out keyIcon);
                break;
            case InputDeviceClass.Stick:
                _controllerIconBindings.TryGetValue(bindingName, out keyIcon);
                break;
            case InputDeviceClass.Unknown:
                break;
            default:
                break;
        }


        return keyIcon;
    }

    private static void InitDictionary()
    {
        InitKeysDictionary();
        InitMouseDictionary();
        InitControllerDictionary();
        InitSpecificWorkarounds();
    }

    private static void InitKeysDictionary()
    {
        _keyIconBindings = new Dictionary<string, Sprite>();

        foreach (Key key in System.Enum.GetValues(typeof(Key)))
        {
            string keyName = key.ToString();
            string assetPath = _keyboardAssetDir + keyName;
            Sprite keyIcon = Resources.Load<Sprite>(assetPath);

            // Resources.Load returns null when no asset exists at the path, so a key without an
            // icon still gets an entry and the lookup yields null.
            _keyIconBindings.Add(key.ToString(), keyIcon);
        }
    }

    private static void InitMouseDictionary()
    {
        _mouseIconBindings = new Dictionary<string, Sprite>();

        foreach (Mouse key in System.Enum.GetValues(typeof(Mouse)))
        {
            string keyName = key.ToString();
            // Mouse icons are loaded from the keyboard asset folder.
            string assetPath = _keyboardAssetDir + keyName;
            Sprite keyIcon = Resources.Load<Sprite>(assetPath);

            _mouseIconBindings.Add(key.ToString(), keyIcon);
        }
    }

    private static void InitControllerDictionary()
    {
        _controllerIconBindings = new Dictionary<string, Sprite>();

        foreach (InputControlType key in System.Enum.GetValues(typeof(InputControlType)))
        {
            string keyName = key.ToString();
            string assetPath = _controllerAssetDir + keyName;
            Sprite keyIcon = Resources.Load<Sprite>(assetPath);

            _controllerIconBindings.Add(key.ToString(), keyIcon);
        }
    }

    private static void InitSpecificWorkarounds()
    {
        //xBox specific
        _xboxSpecificWorkarounds = new Dictionary<string, string>();
        // Pad names A, B, X and Y are rewritten to InControl's Action1, Action2, Action3 and
        // Action4 before the pad table is read.
        _xboxSpecificWorkarounds.Add("A", "Action1");
        _xboxSpecificWorkarounds.Add("X", "Action3");
        _xboxSpecificWorkarounds.Add("B", "Action2");
        _xboxSpecificWorkarounds.Add("Y", "Action4");

        //Keyboard specific
        _keyboardSpecificWorkarounds = new Dictionary<string, string>();
        // Num0 to Num9 become Key0 to Key9. This table is applied to both keyboard and mouse
        // lookups.
        for (int i = 0; i < 10; i++)
        {
            _keyboardSpecificWorkarounds.Add("Num" + i, "Key" + i);
        }
    }

    private static string CheckSpecificWorkaround(InputDeviceClass deviceClass, string sourceValue)
    {
        string returnValue = sourceValue;
        string workaround = null;
        if (sourceValue != null)
        {
            switch (deviceClass)
            {
                case InputDeviceClass.Controller:
                    _xboxSpecificWorkarounds.TryGetValue(sourceValue, out workaround);
                    break;
                case InputDeviceClass.Keyboard:
                    _keyboardSpecificWorkarounds.TryGetValue(sourceValue, out workaround);
                    break;
                case InputDeviceClass.Mouse:
                    _keyboardSpecificWorkarounds.TryGetValue(sourceValue, out workaround);
                    break;
                case InputDeviceClass.Stick:
                    _xboxSpecificWorkarounds.TryGetValue(sourceValue, out workaround);
                    break;
                case InputDeviceClass.Unknown:
                    break;
                default:
                    break;
            }


            // Names with no rename entry pass through unchanged.
            if (workaround != null)
                returnValue = workaround;
        }
        return returnValue;
    }
}
