/*
 * When the up-down tutorial panel is enabled, it fills four icons: keyboard and gamepad for the
 * move-up action, then keyboard and gamepad for the move-down action.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class UpDownTutoController : TutoController {

    public Image UpKeyIcon;
    public Image UpPadIcon;
    public Image DownKeyIcon;
    public Image DownPadIcon;

    void OnEnable()
    {
        // For each action, binding 0 is treated as the keyboard binding and binding 1 as the
        // gamepad binding.
        var keyboardControlBinding = InputBindingManager.Instance.SharkInputActionSet.MoveUp.Bindings[0];
        var joystickControlBinding = InputBindingManager.Instance.SharkInputActionSet.MoveUp.Bindings[1];

        UpKeyIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardControlBinding.DeviceClass, keyboardControlBinding.Name);
        UpPadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(joystickControlBinding.DeviceClass, joystickControlBinding.Name);

        // The same two locals are reused for the move-down bindings, so the up icons must be set
        // before this line.
        keyboardControlBinding = InputBindingManager.Instance.SharkInputActionSet.MoveDown.Bindings[0];
        joystickControlBinding = InputBindingManager.Instance.SharkInputActionSet.MoveDown.Bindings[1];

        DownKeyIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardControlBinding.DeviceClass, keyboardControlBinding.Name);
        DownPadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(joystickControlBinding.DeviceClass, joystickControlBinding.Name);
    }
}
