/*
 * Runs a weapon shop screen. InitDetails moves the shark and camera to the trigger zone, lists the
 * weapons of one shop ID as instances of ElementPrefab, and selects the first after a short
 * real-time delay. Elements call SelectElement, BuyElement and EquipElement, which update the
 * previews, coins, inventory and help texts. Back plays the exit sound and starts CloseShopMenu,
 * which fades to black, resets the weapons from serialized data, closes the menu and fades back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WeaponShopDetailMenu : Menu<WeaponShopDetailMenu>
{
    private SharkController _shark;
    private Transform _sharkHeadTransform;
    private WeaponShopTriggerController _triggerZone;
    private CameraController _cameraController;
    private List<WeaponDetailUIController> _UIElements;
    private WeaponPreviewController[] _weaponPreviews;

    public Text WindowTitle;
    public Text HelpInfoLabel;
    public GameObject BuyHelpInfo;
    public GameObject EquipHelpInfo;
    public Transform ContentGrid;
    public GameObject ElementPrefab;

    public void InitDetails(WeaponShopTriggerController triggerZone, int shopID, string windowTitle)
    {
        AudioShopMenuManager.Instance.PlayShopEnterAudio();

        _triggerZone = triggerZone;
        InitSharkPosition();
        GameController.Instance.DeActivateClothesShopTriggerZone(triggerZone.gameObject);
        GameController.Instance.TogglePause(false);
        WindowTitle.text = windowTitle;

        _weaponPreviews = FindObjectsOfType<WeaponPreviewController>();

        // Lists only this shop's weapons, cheapest first and by name on equal price. For example,
        // prices 50, 20 and 20, with names B and A for the 20s, give A, B, then the 50 weapon.
        IEnumerable<WeaponController> weapons = InventoryManager.Instance.AllWeapons
            .Where(w => w.ShopID == shopID)
            .OrderBy(w => w.Price).ThenBy(w => w.Name);

        _UIElements = new List<WeaponDetailUIController>();

        foreach (WeaponController weapon in weapons)
        {
            GameObject element = Instantiate(ElementPrefab, ContentGrid);

            WeaponDetailUIController controller = element.GetComponent<WeaponDetailUIController>();
            controller.AssociatedWeapon = weapon;

            _UIElements.Add(controller);
        }

        // No element is selected yet, so the help text and both hints start cleared.
        RefreshHelpInfoLabel(null);
        // The wait uses real time, so the time scale does not delay it, and it runs after the
        // elements exist.
        StartCoroutine(SelectFirstElement());
    }

    public void SelectElement(WeaponDetailUIController elementToSelect)
    {
        // Every element is deactivated first, so only the chosen one ends up active.
        foreach (WeaponDetailUIController controller in _UIElements)
        {
            controller.SetWeaponActive(false);
        }

        if (!EventSystem.current.alreadySelecting)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }

        elementToSelect.SetWeaponActive(true);
        SetWeaponPreviewActive(elementToSelect.AssociatedWeapon);
        RefreshHelpInfoLabel(elementToSelect);
    }

    public void BuyElement(WeaponDetailUIController elementToBuy)
    {
        // Buying needs coins at least equal to the price: 100 coins buy a 100-coin weapon and
        // leave 0, while 99 coins do not.
        if (CoinsController.Instance.TotalCoins >= elementToBuy.AssociatedWeapon.Price)
        {
            // EarnCoins with a negative amount deducts the price. The bought weapon is equipped at
            // once without the equip sound, since the buy sound plays instead.
            CoinsController.Instance.EarnCoins(-elementToBuy.AssociatedWeapon.Price, false);
            EquipElement(elementToBuy, false);
            AudioShopMenuManager.Instance.PlayShopBuySuccessAudio();
            TutorialManager.Instance.TriggerShowWeapon();
        }
        else
        {
            HelpInfoLabel.text = "YOU CAN'T AFFORD THIS!";
            AudioShopMenuManager.Instance.PlayShopBuyFailAudio();
        }
    }

    public void EquipElement(WeaponDetailUIController elementToEquip, bool playEquipSound = true)
    {
        InventoryManager.Instance.EquipWeapon(elementToEquip.AssociatedWeapon);

        // Every element is refreshed, so each one shows the inventory as it is after the equip.
        foreach (WeaponDetailUIController controller in _UIElements)
        {
            controller.RefreshValues();
        }

        RefreshHelpInfoLabel(elementToEquip);
        // Weapon states are saved after each equip; CloseShopMenu later resets the weapons from
        // serialized data.
        InventoryManager.Instance.SaveWeaponStates();
        if (playEquipSound) { AudioShopMenuManager.Instance.PlayShopEquipAudio(); }
    }

    public override void OnBackPressed()
    {
        AudioShopMenuManager.Instance.PlayShopExitAudio();
        StartCoroutine(CloseShopMenu());
    }

    private void SetWeaponPreviewActive(WeaponController weapon)
    {
        foreach (WeaponPreviewController preview in _weaponPreviews)
        {
            // A preview is active only when both its shop ID and weapon name match; null turns all
            // previews off.
            preview.SetWeaponPreviewActive(weapon != null && preview.ShopID == weapon.ShopID && preview.WeaponName == weapon.Name);
        }
    }

    private IEnumerator SelectFirstElement()
    {
        yield return new WaitForSecondsRealtime(0.1f);

        if (_UIElements.Count > 0)
        {
            _UIElements[0].GetComponent<Button>().Select();
        }
    }

    private void RefreshHelpInfoLabel(WeaponDetailUIController elementSelected)
    {
        string helpInfo = string.Empty;
        bool showBuyPadInfo = false;
        bool showEquipPadInfo = false;

        if (elementSelected != null)
        {
            // None shows only the buy hint, Owned shows a text and the equip hint, and Equipped
            // shows only a text; null clears all three.
            switch (elementSelected.AssociatedWeapon.State)
            {
                case WeaponState.None:
                    showBuyPadInfo = true;
                    break;
                case WeaponState.Owned:
                    helpInfo = "ITEM OWNED BUT NOT EQUIPPED.";
                    showEquipPadInfo = true;
                    break;
                case WeaponState.Equipped:
                    helpInfo = "ITEM EQUIPPED.";
                    break;
            }
        }

        HelpInfoLabel.text = helpInfo;
        EquipHelpInfo.SetActive(showEquipPadInfo);
        BuyHelpInfo.SetActive(showBuyPadInfo);
    }

    private IEnumerator CloseShopMenu()
    {
        // Waits and polls in real time. The menu closes only once the screen is fully black, and
        // then the screen fades back.
        yield return new WaitForSecondsRealtime(0.1f);
        GameController.Instance.ReActivateShopTriggerZone(_triggerZone.gameObject);
        FadeToBlackController.Instance.GoBlack();

        while (!FadeToBlackController.Instance.IsBlack)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }

        SetWeaponPreviewActive(null);
        InventoryManager.Instance.ResetWeaponsFromSerializedData();
        GameController.Instance.TogglePause(false);
        WeaponShopDetailMenu.Close();
        FadeToBlackController.Instance.GoTransparent();
    }

    private void InitSharkPosition()
    {
        _shark = FindObjectOfType<SharkController>();
        _sharkHeadTransform = _shark.HeadRigidbody.transform;
        _cameraController = FindObjectOfType<CameraController>();

        // The head is placed 2 units above the trigger zone, turned to match it, then rotated by
        // (-90, 0, -90). Without a trigger zone, the shark and camera are left where they are.
        if (_triggerZone != null)
        {
            _sharkHeadTransform.position = _triggerZone.transform.position + new Vector3(0, 2f, 0);
            _sharkHeadTransform.rotation = _triggerZone.transform.rotation;
            _sharkHeadTransform.Rotate(new Vector3(-90f, 0, -90f));

            _cameraController.InitCameraForClothesShop(_triggerZone.ShopCameraTransform);
        }
    }
}
