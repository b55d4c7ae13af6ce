/*
 * When a Shark-layer collider enters this trigger, fades to black, opens the clothes shop detail
 * menu, initializes it with this controller, ShopID and ShopName, then fades back; entry is
 * skipped while that menu is already on top or a fade is running.
 */
using UnityEngine;
using System.Collections;

public class ClothesShopTriggerController : MonoBehaviour {

    private SharkController _shark;

    public Transform ShopCameraTransform;
    public int ShopID;
    public string ShopName;

    void Start() {
        _shark = GameObject.FindObjectOfType<SharkController>();
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer.Equals(LayerMask.NameToLayer("Shark"))) {
            if (!MenuManager.Instance.IsMenuOnTop<ClothesShopDetailMenu>() && !FadeToBlackController.Instance.IsFading) {
                StartCoroutine(EnterShopCoroutine());
            }
        }
    }

    IEnumerator EnterShopCoroutine() {
        // Force fade to black
        FadeToBlackController.Instance.GoBlack();

        // Wait for it to be completed
        while (!FadeToBlackController.Instance.IsBlack) {
            // Unscaled real-time waits keep this polling loop running even when Time.timeScale is
            // zero.
            yield return new WaitForSecondsRealtime(.1f);
        }

        // Open menu behind, with associated shop controller, and initialize
        ClothesShopDetailMenu.Open();
        ClothesShopDetailMenu.Instance.InitDetails(this, ShopID, ShopName);

        // Then transparent again
        FadeToBlackController.Instance.GoTransparent();
    }
}
