/*
 * Holds the shop data for one clothing item and mirrors its own enabled state onto a list of
 * linked scene objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClothController: MonoBehaviour {
    public int ShopID;
    public string Name;
    public int Price;
    public ClothState State;

    /// <summary>
    /// Optional; when null, enabling or disabling the item leaves every other object as it is.
    /// </summary>
    public List<GameObject> CombinationElements;

    void OnEnable() {
        if (CombinationElements != null) {
            foreach (GameObject combinationElement in CombinationElements) {
                combinationElement.SetActive(true);
            }
        }
    }

    void OnDisable() {
        if (CombinationElements != null) {
            foreach (GameObject combinationElement in CombinationElements) {
                combinationElement.SetActive(false);
            }
        }
    }
}
