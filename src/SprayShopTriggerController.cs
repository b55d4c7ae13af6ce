/*
 * Opens a spray shop when the shark enters this trigger, wrapping the switch in a fade to black
 * and back.
 */
using System.Collections;
using UnityEngine;

public class SprayShopTriggerController : MonoBehaviour
{
    private SharkController _shark;

    public Transform ShopCameraTransform;

    public int ShopID;

    public string ShopName;

    private void Start()
    {
        _shark = FindObjectOfType<SharkController>();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Entry is ignored while the shop menu is already on top or a fade is running, so one
        // visit opens one menu.
        if (other.gameObject.layer.Equals(LayerMask.NameToLayer("Shark")) && !MenuManager.Instance.IsMenuOnTop<SprayShopDetailMenu>() && !FadeToBlackController.Instance.IsFading)
        {
            StartCoroutine(EnterShopCoroutine());
        }
    }

    private IEnumerator EnterShopCoroutine()
    {
        FadeToBlackController.Instance.GoBlack();
        // Polls every 0.1 s of real time until the screen is fully black, so the menu opens while
        // hidden.
        while (!FadeToBlackController.Instance.IsBlack)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }
        SprayShopDetailMenu.Open();
        // Passes this trigger, along with its ID and name, to the menu.
        SprayShopDetailMenu.Instance.InitDetails(this, ShopID, ShopName);
        FadeToBlackController.Instance.GoTransparent();
    }
}
