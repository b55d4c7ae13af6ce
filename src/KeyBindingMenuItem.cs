/*
 * Rebinds an action's first binding. The keyboard button starts listening for a replacement of
 * Bindings[0], and OnBindingReplaced then shows the new binding's sprite, or on cancel the current
 * one's.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class KeyBindingMenuItem : MonoBehaviour
{
    public Button KeyboardButton;
    public Image PadIcon;
    public PlayerAction PlayerAction;

    void Start()
    {
        KeyboardButton.onClick.AddListener(OnKeyboardButtonPressed);
    }

    public void OnBindingReplaced(BindingSource binding)
    {
        if (binding == null)
        {
            // Listening cancelled: keep the current binding
            PlayerAction.StopListeningForBinding();
            binding = PlayerAction.Bindings[0];
        }

        KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(binding.DeviceClass, binding.Name);
    }

    private void OnKeyboardButtonPressed()
    {
        PlayerAction.ListenForBindingReplacing(PlayerAction.Bindings[0]);
    }
}
