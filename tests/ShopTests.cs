/*
 * Goes through the clothes, spray and weapon shops in the default scene. Each test swims into a
 * shop, previews items, buys some and leaves with Back. Entering a shop pauses the game and places
 * the head and camera at fixed points. Leaving must keep what was bought and undo any preview.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        [Fact]
        public void TheClothesShopListsPreviewsSellsEquipsAndRestoresTheSavedLook()
        {
            using var run = new Run();
            // Three seconds of D reach the clothes shop, and the extra second lets its detail menu
            // open.
            run.Do("hold D 3", "wait 1");
            Assert.True(MenuManager.Instance.IsMenuOnTop<ClothesShopDetailMenu>());
            Assert.True(GameController.Instance.IsPaused);
            Assert.Equal(new Vector3(25, -1, 20), Run.Head().position);
            Assert.Equal(new Vector3(25, -1, 26), Camera.main.transform.position);
            string screen = run.Screen();
            Assert.Contains("Text WindowTitle \"CLOTHES SHOP\"", screen);
            // The items are listed in the order Bandana, Sunglasses, Cap, compared by position in
            // the screen dump.
            Assert.True(screen.IndexOf("\"Bandana\"") < screen.IndexOf("\"Sunglasses\"") && screen.IndexOf("\"Sunglasses\"") < screen.IndexOf("\"Cap\""));

            // The first click only previews the Cap, which replaces the Bandana. The player has no
            // coins, so the help text refuses the purchase.
            run.Do("click Cap");
            Assert.True(GameObject.Find("Cap") != null);
            Assert.Null(GameObject.Find("Bandana"));
            Assert.Contains("Text HelpInfo \"YOU CAN'T AFFORD THIS!\"", run.Screen());

            CoinsController.Instance.InitCoins(120);
            // With 120 coins, clicking again buys the Cap for 100, leaving 20. The Bandana it
            // replaces goes back to Owned.
            run.Do("click Cap", "wait 1");
            Assert.Equal(20, CoinsController.Instance.TotalCoins);
            Assert.Contains("Text HelpInfo \"ITEM EQUIPPED.\"", run.Screen());
            Assert.Equal(ClothState.Owned, ClothesManager.Instance.AllClothes.First(c => c.Name == "Bandana").State);

            // Selecting Sunglasses previews them, but Back restores the saved look, so the Cap is
            // still worn. The shop then unpauses and closes.
            run.Do("select Sunglasses", "click Back", "wait 1");
            Assert.Null(MenuManager.Instance.GetMenuOnTop());
            Assert.False(GameController.Instance.IsPaused);
            Assert.True(GameObject.Find("Cap") != null);
            Assert.Null(GameObject.Find("Sunglasses"));
            Assert.Null(GameObject.Find("ClothesShop"));
            // The ClothesShop object is hidden after leaving and is back within another 4.5 s.
            run.Do("wait 4.5");
            Assert.True(GameObject.Find("ClothesShop") != null);
        }

        [Fact]
        public void TheSprayShopPaintsTheSharkAndBackRestoresItsColours()
        {
            using var run = new Run();
            run.Do("hold A 3", "wait 1");
            Assert.True(MenuManager.Instance.IsMenuOnTop<SprayShopDetailMenu>());
            run.Do("click Red");
            Assert.Equal(Color.red, SharkController.Instance.SprayMaterialTop.color);

            // Back undoes the red preview and puts back the saved grey.
            run.Do("click Back", "wait 1");
            Assert.Equal(Color.grey, SharkController.Instance.SprayMaterialTop.color);
        }

        [Fact]
        public void TheWeaponShopPreviewsSellsAndEquipsAWeapon()
        {
            using var run = new Run();
            CoinsController.Instance.InitCoins(1000);
            run.Do("hold LeftControl 2", "wait 1");
            Assert.True(MenuManager.Instance.IsMenuOnTop<WeaponShopDetailMenu>());
            Assert.Contains("Text WindowTitle \"WEAPON SHOP\"", run.Screen());

            // The first click on Flail previews it: its model shows and Flail replaces MachineGun.
            // The second click buys it for 200 (1000 to 800) and equips it.
            run.Do("click Flail");
            Assert.True(GameObject.Find("FlailModel") != null);
            Assert.True(GameObject.Find("Flail") != null);
            Assert.Null(GameObject.Find("MachineGun"));
            run.Do("click Flail", "wait 1");
            Assert.Equal(800, CoinsController.Instance.TotalCoins);
            Assert.Equal("Flail", SharkController.Instance.EquippedWeapon.Name);
            Assert.Equal(WeaponState.Owned, InventoryManager.Instance.AllWeapons.First(w => w.Name == "Machine Gun").State);

            // Previewing Big Sword and then leaving with Back removes every preview model, and
            // Flail stays equipped.
            run.Do("select Big Sword", "click Back", "wait 1");
            Assert.Null(GameObject.Find("FlailModel"));
            Assert.Null(GameObject.Find("BigSword"));
            Assert.Equal("Flail", SharkController.Instance.EquippedWeapon.Name);
            run.Do("wait 2");
            Assert.True(GameObject.Find("WeaponTuto") != null);
        }
    }
}
