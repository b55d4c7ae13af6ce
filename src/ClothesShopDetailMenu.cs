/*
 * Shop screen that lists the clothes of one shop and lets the player select, buy and equip them.
 * InitDetails plays the enter sound and moves the shark head and camera to the trigger zone, then
 * deactivates that zone. It builds one UI element per visible cloth of the shop and selects the
 * first one after a short real-time delay. Buying spends coins and then equips the item, and
 * equipping saves cloth states. Leaving reactivates the zone, fades to black, resets clothes from
 * serialized data and closes the menu before fading back in.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClothesShopDetailMenu : Menu<ClothesShopDetailMenu>
{
    private SharkController _shark;
    private Transform _sharkHeadTransform;

    private ClothesShopTriggerController _triggerZone;

    CameraController _cameraController;

    List<ClothDetailUIController> _UIElements;

    public Text WindowTitle;
    public Text HelpInfoLabel;
    public GameObject BuyHelpInfo;
    public GameObject EquipHelpInfo;

    public Transform ContentGrid;
    public GameObject ElementPrefab;

    public void InitDetails(ClothesShopTriggerController triggerZone, int shopID, string windowTitle)
    {
        AudioShopMenuManager.Instance.PlayShopEnterAudio();

        // Must be set before InitSharkPosition, which reads _triggerZone to place the shark and
        // camera.
        _triggerZone = triggerZone;

        InitSharkPosition();

        GameController.Instance.DeActivateClothesShopTriggerZone(triggerZone.gameObject);
        GameController.Instance.TogglePause(false);

        WindowTitle.text = windowTitle;

        // Only this shop's clothes, cheapest first, with equal prices ordered by name.
        var clothes = ClothesManager.Instance.AllClothes.Where(c => c.ShopID == shopID).OrderBy(c => c.Price).ThenBy(c => c.Name);

        var clothsShown = new List<ClothController>();

        foreach(var cloth in clothes)
        {
            // A cloth whose GameObject has any hide flag set is left out of the list.
            if (cloth.gameObject.hideFlags == HideFlags.None)
            {
                clothsShown.Add(cloth);
            }
        }

        _UIElements = new List<ClothDetailUIController>();
        foreach(var clothShown in clothsShown)
        {
            var newUIElementGO = GameObject.Instantiate(ElementPrefab, ContentGrid);
            var newUIElement = newUIElementGO.GetComponent<ClothDetailUIController>();
            newUIElement.AssociatedCloth = clothShown;
            _UIElements.Add(newUIElement);
        }

        // Passing null clears the label and hides both the buy and equip prompts until something
        // is selected.
        RefreshHelpInfoLabel(null);

        // Selection is deferred by a coroutine that waits in real time, so it still runs when the
        // game's time scale is changed.
        StartCoroutine(SelectFirstElement());
    }

    public void SelectElement(ClothDetailUIController elementToSelect)
    {
        foreach (var uiElement in _UIElements)
        {
            uiElement.SetClothActive(false);
        }
        // SetSelectedGameObject is not called while the EventSystem is already changing its
        // selection, which Unity refuses.
        if(!EventSystem.current.alreadySelecting)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
        elementToSelect.SetClothActive(true);
        RefreshHelpInfoLabel(elementToSelect);
    }

    public void BuyElement(ClothDetailUIController elementToBuy)
    {
        // Uses >=, so 100 coins can buy a 100-coin item, leaving 0. With 100 coins a 120-coin item
        // only shows the message and plays the fail sound, and no state changes.
        if(CoinsController.Instance.TotalCoins >= elementToBuy.AssociatedCloth.Price)
        {
            CoinsController.Instance.EarnCoins(-elementToBuy.AssociatedCloth.Price, false);

            // The equip sound is suppressed so only the purchase sound plays.
            EquipElement(elementToBuy, false);

            AudioShopMenuManager.Instance.PlayShopBuySuccessAudio();
        }
        else
        {
            HelpInfoLabel.text = "YOU CAN'T AFFORD THIS!";
            AudioShopMenuManager.Instance.PlayShopBuyFailAudio();
        }
    }

    public void EquipElement(ClothDetailUIController elementToEquip, bool playEquipSound = true)
    {
        // Every listed element that is Equipped drops to Owned before the target is marked
        // Equipped. Afterwards at most one element in this list is equipped. Clothes not in this
        // list are not touched.
        foreach(var uiElement in _UIElements)
        {
            if(uiElement.AssociatedCloth.State == ClothState.Equipped)
            {
                uiElement.AssociatedCloth.State = ClothState.Owned;
                uiElement.RefreshValues();
            }
        }
        elementToEquip.AssociatedCloth.State = ClothState.Equipped;
        elementToEquip.RefreshValues();

        RefreshHelpInfoLabel(elementToEquip);

        // States are saved on every equip, and so on every purchase.
        ClothesManager.Instance.SaveClothStates();

        if(playEquipSound)
        {
            AudioShopMenuManager.Instance.PlayShopEquipAudio();
        }
    }
    
    public override void OnBackPressed()
    {
        AudioShopMenuManager.Instance.PlayShopExitAudio();

        StartCoroutine(CloseShopMenu());
    }

    IEnumerator SelectFirstElement()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        // A shop with no visible clothes has no element to select.
        if(_UIElements.Count > 0)
        {
            _UIElements[0].GetComponent<Button>().Select();
        }
    }

    private void RefreshHelpInfoLabel(ClothDetailUIController elementSelected)
    {
        string newInfo = string.Empty;

        bool showBuyHelpInfo = false;
        bool showEquipHelpInfo = false;

        if (elementSelected != null)
        {
            // None shows only the buy prompt, Owned shows text plus the equip prompt, and Equipped
            // shows text only.
            switch (elementSelected.AssociatedCloth.State)
            {
                case ClothState.None:
                    showBuyHelpInfo = true;
                    break;
                case ClothState.Owned:
                    newInfo = "ITEM OWNED BUT NOT EQUIPPED.";
                    showEquipHelpInfo = true;
                    break;
                case ClothState.Equipped:
                    newInfo = "ITEM EQUIPPED.";
                    break;
                default:
                    break;
            }
        }

        HelpInfoLabel.text = newInfo;

        EquipHelpInfo.SetActive(showEquipHelpInfo);
        BuyHelpInfo.SetActive(showBuyHelpInfo);
    }

    IEnumerator CloseShopMenu()
    {
        yield return new WaitForSecondsRealtime(0.1f);

        GameController.Instance.ReActivateShopTriggerZone(_triggerZone.gameObject);

        FadeToBlackController.Instance.GoBlack();
        // Polls every 0.1 s of real time until the fade reports black, so the steps below happen
        // out of sight.
        while (!FadeToBlackController.Instance.IsBlack)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }

        ClothesManager.Instance.ResetClothesFromSerializedData();
        GameController.Instance.TogglePause(false);
        ClothesShopDetailMenu.Close();

        FadeToBlackController.Instance.GoTransparent();
    }

    private void InitSharkPosition()
    {
        _shark = FindObjectOfType<SharkController>();
        _sharkHeadTransform = _shark.HeadRigidbody.transform;

        _cameraController = FindObjectOfType<CameraController>();

        // The head is placed 2 units above the zone with the zone's rotation, then turned -90°
        // about X and Z.
        if (_triggerZone != null)
        {
            _sharkHeadTransform.position = _triggerZone.transform.position + new Vector3(0f, 2f, 0f);
            _sharkHeadTransform.rotation = _triggerZone.transform.rotation;
            _sharkHeadTransform.Rotate(new Vector3(-90f, 0f, -90f));

            _cameraController.InitCameraForClothesShop(_triggerZone.ShopCameraTransform);
        }
    }
}
