/*
 * Drives one shop list entry for a clothing item. Assigning the item fills the title, the price
 * and the owned and equipped icons. Hover or keyboard focus reports the entry to the clothes shop
 * detail menu as selected. A click either buys the item or equips it, depending on its current
 * state. The menu singleton does the actual buying and equipping, and the entry only passes itself
 * along.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class ClothDetailUIController : MonoBehaviour, ISelectHandler, IPointerEnterHandler {

    public Button Button;

    public GameObject OwnedIcon;
    public GameObject EquippedIcon;

    public Text TitleText;
    public Text PriceValueText;

    private ClothController _associatedCloth;

    /// <summary>
    /// Clearing first leaves PressButton as the only runtime listener on this button.
    /// </summary>
    void Start() {
        // Remove all listeners
        Button.onClick.RemoveAllListeners();

        // And assign correct one
        Button.onClick.AddListener (() => PressButton());
    }

    public ClothController AssociatedCloth {
        get {
            return _associatedCloth;
        }

        set {
            // The setter refreshes the display straight away, so it must get a real cloth:
            // RefreshValues reads its Name at once.
            _associatedCloth = value;

            RefreshValues();
        }
    }

    public void RefreshValues() {
        TitleText.text = _associatedCloth.Name;
        // Example: a price of 25 is shown as "$25".
        PriceValueText.text = "$" + _associatedCloth.Price;

        switch (_associatedCloth.State) {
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

    public void SetClothActive(bool active) {
        _associatedCloth.gameObject.SetActive(active);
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
        ClothesShopDetailMenu.Instance.SelectElement(this);
    }

    private void PressButton() {
        // A click on an equipped item does nothing, so there is no unequip action from this entry.
        switch (_associatedCloth.State) {
            case ClothState.None:
                ClothesShopDetailMenu.Instance.BuyElement(this);
                break;

            case ClothState.Owned:
                ClothesShopDetailMenu.Instance.EquipElement(this, true);
                break;

            case ClothState.Equipped:
                break;
        }
    }
}
