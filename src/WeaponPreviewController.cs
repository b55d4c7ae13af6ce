/*
 * Holds a shop ID and weapon name and shows or hides its child weapon object.
 */
using UnityEngine;

public class WeaponPreviewController : MonoBehaviour
{
   public int ShopID;
   public string WeaponName;
   public GameObject ChildWeapon;

   public void SetWeaponPreviewActive(bool active)
   {
      ChildWeapon.SetActive(active);
   }
}
