/*
 * Runs the spray colour shop that a trigger zone opens. InitDetails places the shark head and the
 * camera at the zone, turns the zone off, builds one grid entry per colour of the given shop ID,
 * and selects the first entry after a short real-time delay. Selecting, buying and equipping
 * change each entry's ClothState and the help label. Equipping demotes the previously equipped
 * colour to Owned and saves the states. Back turns the zone back on, waits for a fade to black,
 * reloads spray states from saved data, closes the menu and fades back in.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SprayShopDetailMenu : Menu<SprayShopDetailMenu>
{
    private SharkController _shark;
    private Transform _sharkHeadTransform;
    private SprayShopTriggerController _triggerZone;
    private CameraController _cameraController;
    private List<SprayDetailUIController> _UIElements;

    public Text WindowTitle;
    public Text HelpInfoLabel;
    public GameObject BuyHelpInfo;
    public GameObject EquipHelpInfo;
    public Transform ContentGrid;
    public GameObject ElementPrefab;

    /// <summary>
    /// triggerZone must not be null, because its gameObject is read right after the shark is
    /// positioned.
    /// </summary>
    public void InitDetails(SprayShopTriggerController triggerZone, int shopID, string windowTitle)
    {
        AudioShopMenuManager.Instance.PlayShopEnterAudio();

        _triggerZone = triggerZone;
        InitSharkPosition();
        GameController.Instance.DeActivateClothesShopTriggerZone(triggerZone.gameObject);
        GameController.Instance.TogglePause(false);
        WindowTitle.text = windowTitle;

        // The query is lazy and runs inside the foreach. Colours priced 50 "Red", 10 "Blue" and 10
        // "Aqua" come out as Aqua, Blue, Red.
        IEnumerable<SprayColorController> colors = SprayManager.Instance.AllSprayColors
            .Where(c => c.ShopID == shopID)
            .OrderBy(c => c.Price).ThenBy(c => c.Name);

        // A fresh list on each call means the selection and equip loops see only the entries built
        // for this opening.
        _UIElements = new List<SprayDetailUIController>();

        // Add all element to grid
        foreach (SprayColorController color in colors)
        {
            GameObject element = Instantiate(ElementPrefab, ContentGrid);

            SprayDetailUIController controller = element.GetComponent<SprayDetailUIController>();
            controller.AssociatedColor = color;

            _UIElements.Add(controller);
            
        }

        // Passing null empties the label and hides both pad hints until an entry is selected.
        RefreshHelpInfoLabel(null);
        // WaitForSecondsRealtime lets the delay elapse even when the time scale is 0.
        StartCoroutine(SelectFirstElement());
    }

    /// <summary>
    /// Every entry is turned off first, so only one stays highlighted. EventSystem selection is
    /// cleared only when no selection is already in progress, because Unity rejects
    /// SetSelectedGameObject during one.
    /// </summary>
    public void SelectElement(SprayDetailUIController elementToSelect)
    {
        foreach (SprayDetailUIController controller in _UIElements)
        {
            controller.SetClothActive(false);
        }

        if (!EventSystem.current.alreadySelecting)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }

        elementToSelect.SetClothActive(true);
        RefreshHelpInfoLabel(elementToSelect);
    }

    /// <summary>
    /// The check uses &gt;=, so an exact balance still buys: 100 coins for a price of 100 leaves 0.
    /// The purchase equips the colour at once and passes false so only the buy sound plays.
    /// </summary>
    public void BuyElement(SprayDetailUIController elementToBuy)
    {
        if (CoinsController.Instance.TotalCoins >= elementToBuy.AssociatedColor.Price)
        {
            CoinsController.Instance.EarnCoins(-elementToBuy.AssociatedColor.Price, false);
            EquipElement(elementToBuy, false);
            AudioShopMenuManager.Instance.PlayShopBuySuccessAudio();
        }
        else
        {
            // This text stays until the next RefreshHelpInfoLabel call replaces it.
            HelpInfoLabel.text = "YOU CAN'T AFFORD THIS!";
            AudioShopMenuManager.Instance.PlayShopBuyFailAudio();
        }
    }

    /// <summary>
    /// Every equipped entry is demoted first, even when it is the one being equipped, so exactly
    /// one ends up Equipped. The states are saved on every equip, so the reload from serialized
    /// data on close keeps this choice.
    /// </summary>
    public void EquipElement(SprayDetailUIController elementToEquip, bool playEquipSound = true)
    {
        foreach (SprayDetailUIController controller in _UIElements)
        {
            if (controller.AssociatedColor.State == ClothState.Equipped)
            {
                controller.AssociatedColor.State = ClothState.Owned;
                controller.RefreshValues();
            }
        }

        elementToEquip.AssociatedColor.State = ClothState.Equipped;
        elementToEquip.RefreshValues();
        RefreshHelpInfoLabel(elementToEquip);
        SprayManager.Instance.SaveSprayStates();
        if (playEquipSound) { AudioShopMenuManager.Instance.PlayShopEquipAudio(); }
    }

    public override void OnBackPressed()
    {
        AudioShopMenuManager.Instance.PlayShopExitAudio();
        StartCoroutine(CloseShopMenu());
    }

    /// <summary>
    /// With an empty shop nothing gets selected.
    /// </summary>
    private IEnumerator SelectFirstElement()
    {
        yield return new WaitForSecondsRealtime(0.1f);

        if (_UIElements.Count > 0)
        {
            _UIElements[0].GetComponent<Button>().Select();
        }
    }

    /// <summary>
    /// None shows only the buy hint with empty text. Owned shows its text and the equip hint, and
    /// Equipped shows text only. Any other state leaves everything cleared.
    /// </summary>
    private void RefreshHelpInfoLabel(SprayDetailUIController elementSelected)
    {
        string helpInfo = string.Empty;
        bool showBuyPadInfo = false;
        bool showEquipPadInfo = false;

        if (elementSelected != null)
        {
            switch (elementSelected.AssociatedColor.State)
            {
                case ClothState.None:
                    showBuyPadInfo = true;
                    break;
                case ClothState.Owned:
                    helpInfo = "ITEM OWNED BUT NOT EQUIPPED.";
                    showEquipPadInfo = true;
                    break;
                case ClothState.Equipped:
                    helpInfo = "ITEM EQUIPPED.";
                    break;
            }
        }

        HelpInfoLabel.text = helpInfo;
        EquipHelpInfo.SetActive(showEquipPadInfo);
        BuyHelpInfo.SetActive(showBuyPadInfo);
    }

    /// <summary>
    /// The coroutine polls every 0.1 s of real time until the screen is black. The spray reload and
    /// the close then happen behind the fade, and GoTransparent comes last.
    /// </summary>
    private IEnumerator CloseShopMenu()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        GameController.Instance.ReActivateShopTriggerZone(_triggerZone.gameObject);
        FadeToBlackController.Instance.GoBlack();

        while(!FadeToBlackController.Instance.IsBlack)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }

        SprayManager.Instance.ResetSprayFromSerializedData();
        GameController.Instance.TogglePause(false);
        SprayShopDetailMenu.Close();
        FadeToBlackController.Instance.GoTransparent();
    }

    /// <summary>
    /// A SharkController and a CameraController must exist in the scene. The head goes 2 units
    /// above the zone, takes the zone's rotation, and is then turned -90° about X and Z. The camera
    /// is moved only when a zone is set.
    /// </summary>
    private void InitSharkPosition()
    {
        _shark = FindObjectOfType<SharkController>();
        _sharkHeadTransform = _shark.HeadRigidbody.transform;
        _cameraController = FindObjectOfType<CameraController>();

        if (_triggerZone != null)
        {
            _sharkHeadTransform.position = _triggerZone.transform.position + new Vector3(0, 2f, 0);
            _sharkHeadTransform.rotation = _triggerZone.transform.rotation;
            _sharkHeadTransform.Rotate(new Vector3(-90f, 0, -90f));

            _cameraController.InitCameraForClothesShop(_triggerZone.ShopCameraTransform);
        }
    }
}
