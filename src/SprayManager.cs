/*
 * Tracks every spray color controller in the scene and saves or restores which ones are equipped.
 * Start gathers them, cheapest first. SaveSprayStates copies each into a SprayColorsData snapshot.
 * ResetSprayFromSerializedData and LoadSavedData apply a snapshot back onto the live controllers,
 * matched by name and shop. Without a snapshot, only free colors are shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SprayManager : MonoBehaviour
{
    public static SprayManager Instance;

    public List<SprayColorController> AllSprayColors;

    public SprayColorsData SerializedSprayColorsData
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        InitSprayColorList();
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public void SaveSprayStates()
    {
        // Each call builds a fresh snapshot that replaces the previous one. Colors are stored
        // channel by channel as separate floats.
        SerializedSprayColorsData = new SprayColorsData();
        SerializedSprayColorsData.SprayColors = new List<SprayColorData>();
        foreach (SprayColorController sprayColorController in AllSprayColors)
        {
            SprayColorData sprayColorData = new SprayColorData();
            sprayColorData.Name = sprayColorController.Name;
            sprayColorData.Price = sprayColorController.Price;
            sprayColorData.ShopID = sprayColorController.ShopID;
            sprayColorData.State = sprayColorController.State;
            sprayColorData.TopColorR = sprayColorController.TopColor.r;
            sprayColorData.TopColorG = sprayColorController.TopColor.g;
            sprayColorData.TopColorB = sprayColorController.TopColor.b;
            sprayColorData.TopColorA = sprayColorController.TopColor.a;
            sprayColorData.BottomColorR = sprayColorController.BottomColor.r;
            sprayColorData.BottomColorG = sprayColorController.BottomColor.g;
            sprayColorData.BottomColorB = sprayColorController.BottomColor.b;
            sprayColorData.BottomColorA = sprayColorController.BottomColor.a;
            SerializedSprayColorsData.SprayColors.Add(sprayColorData);
        }
    }

    public void ResetSprayFromSerializedData()
    {
        if (SerializedSprayColorsData != null)
        {
            foreach (SprayColorData sprayData in SerializedSprayColorsData.SprayColors)
            {
                // Entries are matched on both Name and ShopID, taking the first match. Saved
                // entries with no live controller are skipped, and controllers missing from the
                // snapshot keep their current state.
                SprayColorController sprayColorController = AllSprayColors.FirstOrDefault(c => c.Name == sprayData.Name && c.ShopID == sprayData.ShopID);
                if (sprayColorController != null)
                {
                    sprayColorController.State = sprayData.State;
                    // Only equipped colors stay active, and they are forced to apply their color.
                    sprayColorController.gameObject.SetActive(sprayColorController.State == ClothState.Equipped);
                    if (sprayColorController.State == ClothState.Equipped)
                    {
                        sprayColorController.ForceActivateColor();
                    }
                }
            }
        }
        else
        {
            UnEquipAllSprayColors();
        }
    }

    /// <summary>
    /// Passing null makes the reset fall through to UnEquipAllSprayColors.
    /// </summary>
    public void LoadSavedData(SprayColorsData savedData)
    {
        SerializedSprayColorsData = savedData;
        ResetSprayFromSerializedData();
    }

    /// <summary>
    /// Changes only which objects are active, not their State: price-0 colors are shown and all
    /// others are hidden.
    /// </summary>
    public void UnEquipAllSprayColors()
    {
        foreach (SprayColorController c in AllSprayColors)
        {
            if (c.Price == 0)
            {
                c.gameObject.SetActive(true);
            }
            else
            {
                c.gameObject.SetActive(false);
            }
        }
    }

    private void InitSprayColorList()
    {
        AllSprayColors = new List<SprayColorController>();
        // FindObjectsOfTypeAll also finds inactive controllers. The hideFlags check keeps only
        // those with no hide flags set, and OrderBy puts them cheapest first.
        IEnumerable<SprayColorController> orderedSprayColors = Resources.FindObjectsOfTypeAll<SprayColorController>().OrderBy(c => c.Price);
        foreach (SprayColorController sprayColorController in orderedSprayColors)
        {
            if (sprayColorController.gameObject.hideFlags == HideFlags.None)
            {
                AllSprayColors.Add(sprayColorController);
            }
        }
    }
}
