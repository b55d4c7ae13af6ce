/*
 * Checks that progress written when leaving through the pause menu comes back on the next start.
 * Coins, health kits, clothes, spray colours, weapons and the tutorial flag are all covered. The
 * first Run sets up the state and exits, which writes save.dat into its DataPath. A second Run
 * then starts the City with that same path. The second test plants a save.dat that cannot be read
 * and checks that a later exit still writes a good one.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests
    {
        [Fact]
        public void ProgressSavedOnExitComesBackAtTheNextStart()
        {
            string data;
            using (var run = new Run())
            {
                data = run.DataPath;
                // The item states are set directly and each manager's Save*States method is
                // called. This puts the clothes, spray and weapon states in place before the exit
                // writes save.dat.
                CoinsController.Instance.InitCoins(321);
                HealthKitManager.Instance.PickUpHealthKit();
                HealthKitManager.Instance.PickUpHealthKit();

                ClothController cap = ClothesManager.Instance.AllClothes.First(c => c.Name == "Cap");
                cap.State = ClothState.Equipped;
                ClothesManager.Instance.AllClothes.First(c => c.Name == "Bandana").State = ClothState.Owned;
                ClothesManager.Instance.SaveClothStates();
                SprayColorController red = SprayManager.Instance.AllSprayColors.First(c => c.Name == "Red");
                red.State = ClothState.Equipped;
                SprayManager.Instance.AllSprayColors.First(c => c.Name == "Grey").State = ClothState.Owned;
                SprayManager.Instance.SaveSprayStates();
                InventoryManager.Instance.EquipWeapon(InventoryManager.Instance.AllWeapons.First(w => w.Name == "Flail"));
                InventoryManager.Instance.SaveWeaponStates();

                // Escape, Exit and a short wait: leaving through the pause menu is the step that
                // writes save.dat.
                run.Do("press Escape", "click Exit", "wait 0.1");
                Assert.True(File.Exists(Path.Combine(data, "save.dat")));
            }

            // Passing the first run's DataPath makes the second start read the same save.dat.
            using (var run = new Run(Scenes.City, data))
            {
                run.Do("wait 1");
                Assert.Contains("Text Coins \"321\"", run.Screen());
                Assert.Contains("Text HealthKits \"2\"", run.Screen());
                Assert.True(GameObject.Find("Cap") != null);
                // Bandana was only Owned and never Equipped, so it must not be worn after loading.
                // Cap was Equipped, so it is.
                Assert.Null(GameObject.Find("Bandana"));
                Assert.True(GameObject.Find("Red") != null);
                Assert.Equal("Flail", SharkController.Instance.EquippedWeapon.Name);
                // Equipping Flail moves the previous Machine Gun back to Owned, and that state
                // must survive the save.
                Assert.Equal(WeaponState.Owned, InventoryManager.Instance.AllWeapons.First(w => w.Name == "Machine Gun").State);
                // The health kit tutorial was already shown when the kits were picked up
                Assert.True(TutorialManager.Instance.SerializedTutoData.AlreadyShownHealthKit);
            }
        }

        [Fact]
        public void WithACorruptSaveThePauseMenuStillExitsAndSaves()
        {
            string data = Directory.CreateTempSubdirectory("shark").FullName;
            File.WriteAllText(Path.Combine(data, "save.dat"), "not a save");
            using (var run = new Run(Scenes.City, data))
            {
                // Reading the bad save.dat has to log an exception and still let the City start.
                Assert.Contains(run.Logs, l => l.StartsWith("Exception"));
                // The log is emptied after the load exception has been checked.
                run.Logs.Clear();
                CoinsController.Instance.InitCoins(55);
                run.Do("press Escape", "click Exit", "wait 0.1");
                Assert.Equal(Scenes.MainMenu, run.Scene);
            }

            using (var run = new Run(Scenes.City, data))
            {
                run.Do("wait 1");
                // The second start must read the save written on exit (55 coins), not the planted
                // bad content.
                Assert.Contains("Text Coins \"55\"", run.Screen());
            }
        }
    }
}
