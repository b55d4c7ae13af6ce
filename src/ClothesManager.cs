/*
 * Builds a price-ordered list of the ClothController objects found in memory that carry no hide
 * flags, and converts their shop state to and from a ClothesData snapshot. SaveClothStates copies
 * each item into a new snapshot. LoadSavedData stores a snapshot and reapplies it, matching items
 * by name and shop ID and showing each matched item only if it is equipped. Without a snapshot,
 * only free items stay visible.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ClothesManager : MonoBehaviour {

    public static ClothesManager Instance;

    public List<ClothController> AllClothes;

    public ClothesData SerializedClothesData {
        get;
        private set;
    }

    void Awake() {
        Instance = this;
    }

    void Start() {
        InitClothesList();
    }

    void OnDestroy() {
        Instance = null;
    }

    public void SaveClothStates() {
        // Reset any saved data
        SerializedClothesData = new ClothesData();
        SerializedClothesData.Clothes = new List<ClothData>();

        foreach (ClothController cloth in AllClothes) {
            ClothData clothData = new ClothData();
            clothData.Name = cloth.Name;
            clothData.Price = cloth.Price;
            clothData.ShopID = cloth.ShopID;
            clothData.State = cloth.State;

            SerializedClothesData.Clothes.Add(clothData);
        }
    }

    public void ResetClothesFromSerializedData() {
        // If there's any data for the equipped clothes, search and equip
        if (SerializedClothesData != null) {
            foreach (ClothData clothData in SerializedClothesData.Clothes) {
                // An item must match on both Name and ShopID; entries with no matching item are
                // skipped, and items missing from the snapshot keep their current state and
                // visibility.
                ClothController cloth = AllClothes.FirstOrDefault(c => 
                    c.Name == clothData.Name && 
                    c.ShopID == clothData.ShopID);

                if (cloth != null) {
                    cloth.State = clothData.State;

                    // Deactivate all but "Equipped" state
                    cloth.gameObject.SetActive(cloth.State == ClothState.Equipped);
                }
            }

        } else {
            // If not, force nothing to be equipped
            UnEquipAllClothes();
        }
    }

    public void LoadSavedData(ClothesData savedData) {
        SerializedClothesData = savedData;
        ResetClothesFromSerializedData();
    }

    public void UnEquipAllClothes() {
        foreach (ClothController cloth in AllClothes) {
            // Price 0 marks default clothing that stays shown when nothing is equipped; every
            // priced item is hidden, but no item's State is changed.
            if (cloth.Price == 0) {
                cloth.gameObject.SetActive(true);
            } else {
                cloth.gameObject.SetActive(false);
            }
        }
    }

    private void InitClothesList() {
        AllClothes = new List<ClothController>();

        // Order By Price
        IEnumerable<ClothController> orderedClothes = new List<ClothController>(Resources.FindObjectsOfTypeAll<ClothController>()).OrderBy(c => c.Price);

        foreach (ClothController clothController in orderedClothes) {
            // Keep only objects without hide flags
            if (clothController.gameObject.hideFlags == HideFlags.None) {
                AllClothes.Add(clothController);
            }
        }
    }
}
