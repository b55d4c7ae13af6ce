/*
 * A buyable spray color: whenever its object is enabled, it repaints the shark's two spray
 * materials, and ForceActivateColor reapplies the colors without toggling the object.
 */
using UnityEngine;

public class SprayColorController : MonoBehaviour {

    private SharkController _shark;

    public int ShopID;
    public string Name;
    public int Price;
    public ClothState State;

    public Color BottomColor;
    public Color TopColor;

    void Awake() {
        _shark = GameObject.FindObjectOfType<SharkController>();
    }

    void OnEnable() {
        SetColorsOnShark();
    }

    public void ForceActivateColor() {
        SetColorsOnShark();
    }

    private void SetColorsOnShark() {
        _shark.SprayMaterialTop.color = TopColor;
        _shark.SprayMaterialBottom.color = BottomColor;
    }
}
