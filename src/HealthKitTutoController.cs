/*
 * When the health-kit tutorial panel is enabled, it shows the keyboard and gamepad icons for the
 * use-health-kit action's current bindings.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class HealthKitTutoController : TutoController {
    public Image KeyIcon;
    public Image PadIcon;

    void OnEnable()
    {
        // Index 0 is taken as the keyboard binding and index 1 as the gamepad binding.
        var keyboardControlBinding = InputBindingManager.Instance.SharkInputActionSet.UseHealthKit.Bindings[0];
        var joystickControlBinding = InputBindingManager.Instance.SharkInputActionSet.UseHealthKit.Bindings[1];

        KeyIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardControlBinding.DeviceClass, keyboardControlBinding.Name);
        PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(joystickControlBinding.DeviceClass, joystickControlBinding.Name);
    }
	
}
