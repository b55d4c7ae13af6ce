/*
 * Exposes a static instance that other code uses to show a help text panel and to hide it again.
 * At start it registers itself, logs an error if any inspector reference is empty, and fills the
 * key and pad icons from the use-equipment action's bindings.
 */
using UnityEngine;
using UnityEngine.UI;

public class GadgetHelpInfoController : MonoBehaviour
{
    public static GadgetHelpInfoController Instance { get; private set; }

        public GameObject HelpObject;
        public Text HelpText;
        public Image PadIcon;
        public Image KeyIcon;

        

        // Use this for initialization
        void Start ()
        {
            // Instance is set in Start, not Awake, and OnDestroy clears it again.
            Instance = this;

            if (HelpObject == null || HelpText == null || PadIcon == null || KeyIcon == null)
            {
                Debug.LogError("Missing references in GadgetHelpInfoController!!! ");
            }

            InitControlIcons();
        }

        void OnDestroy() {
            Instance = null;    
        }

        /// <summary>
        /// The text is set before the panel is activated, so the panel shows the new string on the
        /// frame it appears.
        /// </summary>
        public void DisplayHelpInfo(string helpString)
        {
            HelpText.text = helpString;
            HelpObject.SetActive(true);
        }

        public void HideHelpInfo()
        {
            HelpObject.SetActive(false);
        }
        

        /// <summary>
        /// Binding 0 feeds the keyboard icon and binding 1 feeds the pad icon.
        /// </summary>
        public void InitControlIcons()
        {
            var keyboardControlBinding = InputBindingManager.Instance.SharkInputActionSet.UseEquipment.Bindings[0];
            var joystickControlBinding = InputBindingManager.Instance.SharkInputActionSet.UseEquipment.Bindings[1];

            KeyIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardControlBinding.DeviceClass, keyboardControlBinding.Name);
            PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(joystickControlBinding.DeviceClass, joystickControlBinding.Name);
        }

}
