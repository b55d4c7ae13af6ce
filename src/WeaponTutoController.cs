/*
 * When the weapon tutorial panel is enabled, it fills four icons: keyboard and gamepad for the
 * fire action, then keyboard and gamepad for the next-weapon action.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class WeaponTutoController : TutoController {

    public Image FireKeyIcon;
    public Image FirePadIcon;
    public Image ChangeKeyIcon;
    public Image ChangePadIcon;

    void OnEnable()
    {
        // For each action, binding 0 is read as the keyboard binding and binding 1 as the gamepad
        // binding.
        var keyboardControlBinding = InputBindingManager.Instance.SharkInputActionSet.Fire.Bindings[0];
        var joystickControlBinding = InputBindingManager.Instance.SharkInputActionSet.Fire.Bindings[1];

        FireKeyIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardControlBinding.DeviceClass, keyboardControlBinding.Name);
        FirePadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(joystickControlBinding.DeviceClass, joystickControlBinding.Name);

        // The locals are reused for the next-weapon bindings, so the fire icons must be assigned
        // before this line.
        keyboardControlBinding = InputBindingManager.Instance.SharkInputActionSet.NextWeapon.Bindings[0];
        joystickControlBinding = InputBindingManager.Instance.SharkInputActionSet.NextWeapon.Bindings[1];

        ChangeKeyIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardControlBinding.DeviceClass, keyboardControlBinding.Name);
        ChangePadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(joystickControlBinding.DeviceClass, joystickControlBinding.Name);
    }
}
