/*
 * Represents one entry in the weapon shop list. Assigning AssociatedWeapon fills in its title,
 * price and owned or equipped icons. Selecting or hovering it asks WeaponShopDetailMenu to
 * highlight it, and pressing its button asks the menu to buy an unowned weapon or equip an owned
 * one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WeaponDetailUIController : MonoBehaviour, ISelectHandler, IPointerEnterHandler
{
   private WeaponController _associatedWeapon;

   public Button Button;
   public GameObject OwnedIcon;
   public GameObject EquippedIcon;
   public Text TitleText;
   public Text PriceValueText;

   private void Start()
   {
      // Removing existing listeners first leaves PressButton as the only click handler, including
      // over any set in the inspector.
      Button.onClick.RemoveAllListeners();
      Button.onClick.AddListener(PressButton);
   }

   public WeaponController AssociatedWeapon
   {
      get => _associatedWeapon;
      set
      {
         _associatedWeapon = value;
         // The display refreshes only on assignment; a later change to the weapon's state needs an
         // explicit RefreshValues call.
         RefreshValues();
      }
   }

   public void RefreshValues()
   {
      TitleText.text = _associatedWeapon.Name;
      // A price of 150 shows as "$150".
      PriceValueText.text = "$" + _associatedWeapon.Price;
      
      switch (_associatedWeapon.State)
      {
         case WeaponState.None:
            OwnedIcon.SetActive(false);
            EquippedIcon.SetActive(false);
            break;
         case WeaponState.Owned:
            OwnedIcon.SetActive(true);
            EquippedIcon.SetActive(false);
            break;
         // An equipped weapon also shows the owned icon.
         case WeaponState.Equipped:
            OwnedIcon.SetActive(true);
            EquippedIcon.SetActive(true);
            break;
      }
   }

   public void SetWeaponActive(bool active)
   {
      _associatedWeapon.gameObject.SetActive(active);
   }

   /// <summary>
   /// Gamepad or keyboard selection and mouse hover lead to the same highlight.
   /// </summary>
   public void OnSelect(BaseEventData eventData)
   {
      HighlightElement();
   }

   public void OnPointerEnter(PointerEventData eventData)
   {
      HighlightElement();
   }

   private void HighlightElement()
   {
      WeaponShopDetailMenu.Instance.SelectElement(this);
   }

   private void PressButton()
   {
      switch (_associatedWeapon.State)
      {
         case WeaponState.None:
            WeaponShopDetailMenu.Instance.BuyElement(this);
            break;
         case WeaponState.Owned:
            WeaponShopDetailMenu.Instance.EquipElement(this);
            break;
         // Pressing an already equipped weapon does nothing.
         case WeaponState.Equipped:
            break;
      }
   }
}
