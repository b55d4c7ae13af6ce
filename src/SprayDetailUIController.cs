/*
 * Drives one spray shop entry the same way as the clothing entry. Assigning a color fills the
 * title, the price and the state icons. Hover or keyboard focus selects the entry in the spray
 * shop menu, and a click buys an unowned color or equips an owned one. Enabling the linked color
 * object through SetClothActive runs its OnEnable, which paints the shark's spray materials.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class SprayDetailUIController : MonoBehaviour, ISelectHandler, IPointerEnterHandler {

    public Button Button;

    public GameObject OwnedIcon;
    public GameObject EquippedIcon;

    public Text TitleText;
    public Text PriceValueText;

    private SprayColorController _associatedColor;

    void Start() {
        // Remove all listeners
        Button.onClick.RemoveAllListeners();

        // And assign correct one
        Button.onClick.AddListener(() => PressButton());
    }

    public SprayColorController AssociatedColor {
        get {
            return _associatedColor;
        }

        set {
            // The setter refreshes the labels at once, so a null color would fail when its Name is
            // read.
            _associatedColor = value;

            RefreshValues();
        }
    }

    public void RefreshValues() {
        TitleText.text = _associatedColor.Name;
        // Example: a price of 0 is shown as "$0".
        PriceValueText.text = "$" + _associatedColor.Price;

        switch (_associatedColor.State) {
            case ClothState.None:
                OwnedIcon.SetActive(false);
                EquippedIcon.SetActive(false);
                break;

            case ClothState.Owned:
                OwnedIcon.SetActive(true);
                EquippedIcon.SetActive(false);
                break;

            case ClothState.Equipped:
                OwnedIcon.SetActive(true);
                EquippedIcon.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Activating the color object triggers SprayColorController.OnEnable, which recolors the
    /// shark; deactivating it leaves the current colors as they are.
    /// </summary>
    public void SetClothActive(bool active) {
        _associatedColor.gameObject.SetActive(active);
    }

    // Mouse Hover
    public void OnPointerEnter(PointerEventData eventData) {
        HighlightElement();
    }

    // Keyboard focus
    public void OnSelect(BaseEventData eventData) {
        HighlightElement();
    }

    private void HighlightElement() {
        SprayShopDetailMenu.Instance.SelectElement(this);
    }

    private void PressButton() {
        // A click on an equipped color is ignored; only the None and Owned states lead to a menu
        // call.
        switch (_associatedColor.State) {
            case ClothState.None:
                SprayShopDetailMenu.Instance.BuyElement(this);
                break;

            case ClothState.Owned:
                SprayShopDetailMenu.Instance.EquipElement(this, true);
                break;

            case ClothState.Equipped:
                break;
        }
    }
}
