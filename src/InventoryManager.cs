/*
 * Keeps the list of weapons, which one is equipped and a saved snapshot of their states. At start
 * it gathers the weapons in the loaded scene, including inactive ones, sorts them by price and
 * equips the cheapest. Next and previous input cycle through owned weapons, wrapping at both ends.
 * Equipping marks the old weapon Owned, disables every weapon, marks the new one Equipped and
 * records it on the SharkController. SaveWeaponStates takes a snapshot that
 * ResetWeaponsFromSerializedData or LoadSavedData apply back by matching name and shop ID.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
   private AudioSource _audioSourceChangeWeapon;
   
   public static InventoryManager Instance;
   public List<WeaponController> AllWeapons;

   public WeaponsData SerializedWeaponsData { get; private set; }

   private void Awake()
   {
      // Assigned in Awake so other components can reach it from their own Start.
      Instance = this;
   }

   private void Start()
   {
      InitWeaponList();
      // This has to follow InitWeaponList because it equips the first entry of that list.
      InitEquippedWeapon();
      InitAudio();
   }

   private void OnDestroy()
   {
      Instance = null;
   }

   private void Update()
   {
      // Switching is ignored while paused or after game over, and at most one switch happens per
      // frame, with Next taking priority.
      if (!GameController.Instance.IsPaused
         && !GameController.Instance.GameOver)
      {
         if (InputBindingManager.Instance.SharkInputActionSet.NextWeapon.WasPressed)
         {
            EquipNextWeapon();
         }
         else if (InputBindingManager.Instance.SharkInputActionSet.PreviousWeapon.WasPressed)
         {
            EquipPreviousWeapon();
         }
      }
   }

   public void EquipNextWeapon()
   {
      EquipNextOrPreviousWeapon(true);
   }

   public void EquipPreviousWeapon()
   {
      EquipNextOrPreviousWeapon(false);
   }

   public void EquipWeapon(WeaponController weaponToEquip, bool setWeaponActive = true)
   {
      WeaponController lastEquipped = SharkController.Instance.EquippedWeapon;
      if (lastEquipped != null)
      {
         lastEquipped.State = WeaponState.Owned;
         lastEquipped.DisableWeapon();
      }

      // Every weapon, including the one about to be equipped, is disabled here. The new weapon is
      // set active again only when setWeaponActive is true.
      foreach (WeaponController weapon in AllWeapons)
      {
         weapon.DisableWeapon();
      }

      if (setWeaponActive)
      {
         weaponToEquip.gameObject.SetActive(true);
      }
      weaponToEquip.State = WeaponState.Equipped;
      SharkController.Instance.EquippedWeapon = weaponToEquip;
   }

   public void ResetWeaponsFromSerializedData()
   {
      if (SerializedWeaponsData != null)
      {
         foreach (WeaponData weaponData in SerializedWeaponsData.Weapons)
         {
            // A saved entry with no matching weapon is skipped, and weapons absent from the save
            // keep their current state.
            WeaponController weapon = AllWeapons.FirstOrDefault(w => w.Name == weaponData.Name && w.ShopID == weaponData.ShopID);
            if (weapon != null)
            {
               weapon.State = weaponData.State;
               // If several entries say Equipped, the last one processed ends up equipped, since
               // each call replaces the previous one.
               if (weapon.State == WeaponState.Equipped)
               {
                  EquipWeapon(weapon);
               }
            }
         }
      }
      else
      {
         // If there is no serialized data, just unequip every weapon
         UnEquipAllWeapons();
      }
   }

   public void UnEquipAllWeapons()
   {
      // This equips the first, cheapest weapon, and an empty list leaves everything unchanged.
      if (AllWeapons.Count() > 0)
      {
         WeaponController firstWeapon = AllWeapons.First();
         EquipWeapon(firstWeapon);
      }
   }

   public void SaveWeaponStates()
   {
      // A new object is built on each call, so a snapshot handed out earlier is not altered by
      // later saves.
      SerializedWeaponsData = new WeaponsData();
      SerializedWeaponsData.Weapons = new List<WeaponData>();

      foreach (WeaponController weapon in AllWeapons)
      {
         WeaponData weaponData = new WeaponData();
         weaponData.Name = weapon.Name;
         weaponData.Price = weapon.Price;
         weaponData.ShopID = weapon.ShopID;
         weaponData.State = weapon.State;
         SerializedWeaponsData.Weapons.Add(weaponData);
      }
   }

   public void LoadSavedData(WeaponsData savedData)
   {
      SerializedWeaponsData = savedData;
      ResetWeaponsFromSerializedData();
   }

   private void InitWeaponList()
   {
      AllWeapons = new List<WeaponController>();
      
      // We want to also get disabled weapons, that's why we use a resources call instead of a child call
      IEnumerable<WeaponController> allSortedWeapons = Resources.FindObjectsOfTypeAll<WeaponController>().OrderBy(w => w.Price);
      foreach (WeaponController weapon in allSortedWeapons)
      {
         // FindObjectsOfTypeAll also returns objects carrying hide flags; only those with no flags
         // at all are kept.
         if (weapon.gameObject.hideFlags == HideFlags.None)
         {
            AllWeapons.Add(weapon);
         }
      }
   }

   private void EquipNextOrPreviousWeapon(bool next)
   {
      // The sound plays even when a single weapon is owned and the cycle lands back on it.
      if (!_audioSourceChangeWeapon.isPlaying)
      {
         _audioSourceChangeWeapon.Play();
      }
      
      // The query is lazy and is re-evaluated by the foreach, Count and ElementAt below; no state
      // changes between those passes.
      IEnumerable<WeaponController> ownedWeapons = AllWeapons.Where(w => w.State == WeaponState.Owned || w.State == WeaponState.Equipped);
      // If no owned weapon is marked Equipped, the cycle starts from index 0.
      int currentWeaponIndex = 0;
      int counter = 0;
      foreach (WeaponController weapon in ownedWeapons)
      {
         if (weapon.State == WeaponState.Equipped)
         {
            currentWeaponIndex = counter;
            break;
         }
         counter++;
      }

      int nextWeaponIndex = next ? currentWeaponIndex + 1 : currentWeaponIndex - 1;
      int maxIndex = ownedWeapons.Count() - 1;

      // With three owned weapons, Next from index 2 gives 3, which wraps to 0, and Previous from
      // index 0 gives -1, which wraps to 2.
      if (nextWeaponIndex > maxIndex)
      {
         nextWeaponIndex = 0;
      }
      else if (nextWeaponIndex < 0)
      {
         nextWeaponIndex = maxIndex;
      }

      WeaponController nextWeapon = ownedWeapons.ElementAt(nextWeaponIndex);
      EquipWeapon(nextWeapon);
   }

   private void InitEquippedWeapon()
   {
      if (AllWeapons.Count() > 0)
      {
         WeaponController firstLevelWeapon = AllWeapons.First();
         EquipWeapon(firstLevelWeapon);
      }
   }

   private void InitAudio()
   {
      _audioSourceChangeWeapon = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
      _audioSourceChangeWeapon.clip = AudioManager.Instance.WEAPON_CHANGE;
      _audioSourceChangeWeapon.spatialBlend = 0f; // 100% 2D
      _audioSourceChangeWeapon.volume = 0.1f;
   }
}
