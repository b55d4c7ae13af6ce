/*
 * Checks weapon behaviour in play. It covers switching weapons by mouse wheel and pad d-pad, pad
 * vibration while firing, and what each weapon does to people, loose objects, cars, buildings and
 * grenades. Kills and destruction are checked through ragdolls, materials, components and the coin
 * total. Weapons are marked Owned before a switch because cycling passes only through owned ones.
 */
using System.Linq;
using Example;
using InControl;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

namespace Tests
{
    public class WeaponTests
    {
        private static WeaponController Weapon(string name)
        {
            // First throws if no weapon has this Name, so a renamed weapon fails the test at this
            // lookup.
            return InventoryManager.Instance.AllWeapons.First(w => w.Name == name);
        }

        // On land, the camera looking 10 degrees down: its aim meets the ground's people and cars about 10 m ahead
        private static void OnLandFacing(Run run, Vector3 target)
        {
            Run.Head(new Vector3(target.x, 0.75f, target.z - 10));
            run.Do("mouse 0 -20", "wait 0.1");
        }

        [Fact]
        public void TheWheelChangesToTheNextOrPreviousOwnedWeaponAndTheAimCursorFollows()
        {
            using var run = new Run();
            run.Do("wait 0.1");
            Assert.Equal("Machine Gun", SharkController.Instance.EquippedWeapon.Name);
            Assert.True(GameObject.Find("AimCursor") != null);
            // With these two added, the owned set is Machine Gun, Flail and Grenade Launcher.
            Weapon("Flail").State = WeaponState.Owned;
            Weapon("Grenade Launcher").State = WeaponState.Owned;

            // Scrolling down steps Machine Gun → Flail → Grenade Launcher and wraps back to
            // Machine Gun. Scrolling up from there wraps the other way, to Grenade Launcher.
            run.Do("scroll -1");
            Assert.Equal("Flail", SharkController.Instance.EquippedWeapon.Name);
            // The previous weapon's object is made inactive. The aim cursor is gone while the
            // Flail is held and is back with the Grenade Launcher.
            Assert.False(Weapon("Machine Gun").gameObject.activeSelf);
            Assert.Null(GameObject.Find("AimCursor"));
            run.Do("scroll -1");
            Assert.Equal("Grenade Launcher", SharkController.Instance.EquippedWeapon.Name);
            run.Do("scroll -1");
            Assert.Equal("Machine Gun", SharkController.Instance.EquippedWeapon.Name);
            run.Do("scroll 1");
            Assert.Equal("Grenade Launcher", SharkController.Instance.EquippedWeapon.Name);
            Assert.True(GameObject.Find("AimCursor") != null);
        }

        [Fact]
        public void ThePadsDPadChangesWeaponsAndVibratesWhileFiring()
        {
            using var run = new Run();
            // A virtual InControl device lets the test set control values directly instead of
            // needing real hardware.
            var pad = new InputDevice("Pad");
            InputManager.AttachDevice(pad);
            Weapon("Flail").State = WeaponState.Owned;
            // Each d-pad press lasts 0.05 s and makes one switch: right goes forward to Flail,
            // left goes back to Machine Gun.
            pad.SetControl(InputControlType.DPadRight, 1);
            run.Do("wait 0.05");
            pad.SetControl(InputControlType.DPadRight, 0);
            Assert.Equal("Flail", SharkController.Instance.EquippedWeapon.Name);
            pad.SetControl(InputControlType.DPadLeft, 1);
            run.Do("wait 0.05");
            Assert.Equal("Machine Gun", SharkController.Instance.EquippedWeapon.Name);

            pad.SetControl(InputControlType.RightTrigger, 1);
            run.Do("wait 0.1");
            // Vibration is 0.5 while the trigger is held and drops to 0 within 0.1 s of release.
            Assert.Equal(0.5f, pad.VibrationIntensity);
            pad.SetControl(InputControlType.RightTrigger, 0);
            run.Do("wait 0.1");
            Assert.Equal(0, pad.VibrationIntensity);
        }

        [Fact]
        public void TheMachineGunKillsAPerson()
        {
            using var run = new Run();
            AICharacterController man = GameObject.Find("Civilian_men").GetComponent<AICharacterController>();
            OnLandFacing(run, man.transform.position);
            run.Do("hold Mouse0 0.3");
            Assert.True(man.RagdollEnabled);
            Assert.True(BloodSplatterPoolController.Instance.GetComponentsInChildren<FXParticleElementController>().Length > 0);
            // The 50 coins are checked only after 3 s, after the hit itself has ragdolled the man.
            run.Do("wait 3");
            Assert.Equal(50, CoinsController.Instance.TotalCoins);
        }

        [Fact]
        public void TheMachineGunPushesObjects()
        {
            using var run = new Run();
            Rigidbody barrel = GameObject.Find("Barrel").GetComponent<Rigidbody>();
            Run.Head(new Vector3(0, -5, 20));
            run.Do("wait 0.1", "hold Mouse0 0.2");
            // A z velocity above 1 means the shots pushed the barrel along +z.
            Assert.True(barrel.velocity.z > 1);
        }

        [Fact]
        public void TheMachineGunBlowsUpACar()
        {
            using var run = new Run();
            GameObject car = GameObject.Find("TrafficCar");
            // Clearing the target keeps the car where it is, so the position OnLandFacing reads
            // still holds during the 2.5 s burst.
            car.GetComponent<CarAIControl>().SetTarget(null);
            run.Do("wait 2");
            OnLandFacing(run, car.transform.position);
            run.Do("hold Mouse0 2.5", "wait 2");
            // A destroyed car gets the "Burnt" material and loses its CarController, and the total
            // reaches 250 coins.
            Assert.Equal("Burnt", car.GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.Null(car.GetComponent<CarController>());
            Assert.Equal(250, CoinsController.Instance.TotalCoins);
        }

        [Fact]
        public void TheMachineGunFracturesABuilding()
        {
            using var run = new Run();
            GameObject building = GameObject.Find("Building");
            Run.Head(new Vector3(30, 0.75f, -50));
            // A single press, not a hold, is enough to fracture the building.
            run.Do("wait 0.1", "press Mouse0", "wait 2");
            Assert.True(building.GetComponent<FracturedObject>().Exploded);
            // The building's own collider is turned off once it has exploded.
            Assert.False(building.GetComponent<Collider>().enabled);
            Assert.Equal(100, CoinsController.Instance.TotalCoins);
        }

        [Fact]
        public void AGrenadeExplodesOnImpactAndHitsWhatIsNear()
        {
            using var run = new Run();
            AICharacterController man = GameObject.Find("Civilian_men").GetComponent<AICharacterController>();
            Weapon("Grenade Launcher").State = WeaponState.Owned;
            InventoryManager.Instance.EquipWeapon(Weapon("Grenade Launcher"));
            run.Do("wait 1");
            // The head stands 31 m short of the man on z, not the 10 m used by OnLandFacing.
            Run.Head(new Vector3(man.transform.position.x, 0.75f, man.transform.position.z - 31));
            run.Do("mouse 0 -20", "wait 0.1", "press Mouse0");
            // Exactly one grenade exists right after firing. By 2.5 s it has exploded, leaving the
            // man ragdolled and one effect in the explosion pool.
            Assert.Single(Object.FindObjectsOfType<GrenadeController>());
            run.Do("wait 2.5");
            Assert.Empty(Object.FindObjectsOfType<GrenadeController>());
            Assert.True(man.RagdollEnabled);
            Assert.Single(Object.FindObjectOfType<ExplosionPoolController>().GetComponentsInChildren<FXParticleElementController>());
        }

        [Fact]
        public void AGrenadeThatHitsNothingExplodesAfterFourSeconds()
        {
            using var run = new Run();
            var launcher = (GrenadeLauncherController)Weapon("Grenade Launcher");
            // The grenade starts 50 m up with gravity off, so it meets nothing and only its timer
            // can set it off. ParentLauncher is set the way firing it would set it.
            GameObject grenade = Object.Instantiate(launcher.GrenadePrefab, new Vector3(0, 50, 100), Quaternion.identity);
            grenade.GetComponent<GrenadeController>().ParentLauncher = launcher;
            grenade.GetComponent<Rigidbody>().useGravity = false;
            // Unity's == makes a destroyed object equal null. The grenade is still there at 3.9 s
            // and gone by 4.1 s, so it explodes between those times.
            run.Do("wait 3.9");
            Assert.True(grenade != null);
            run.Do("wait 0.2");
            Assert.True(grenade == null);
        }

        [Fact]
        public void TheBigSwordSpinsIntoAPerson()
        {
            using var run = new Run();
            Weapon("Big Sword").State = WeaponState.Owned;
            AICharacterController man = GameObject.Find("Civilian_men").GetComponent<AICharacterController>();
            Run.Head(new Vector3(0, 0.75f, -20));
            run.Do("wait 2");
            InventoryManager.Instance.EquipWeapon(Weapon("Big Sword"));
            // The man is put 2 m along x from the sword and 0.75 m lower, inside the spin after
            // the press.
            man.transform.position = Weapon("Big Sword").transform.position + new Vector3(2, -0.75f, 0);
            run.Do("press Mouse0", "wait 0.5");
            Assert.True(man.RagdollEnabled);
        }

        [Fact]
        public void TheFlailSpinsItsBallIntoAPerson()
        {
            using var run = new Run();
            Weapon("Flail").State = WeaponState.Owned;
            AICharacterController man = GameObject.Find("Civilian_men").GetComponent<AICharacterController>();
            Run.Head(new Vector3(0, 0.75f, -20));
            // One downward scroll from the Machine Gun equips the Flail, the next owned weapon.
            run.Do("wait 2", "scroll -1");
            var flail = (FlailController)SharkController.Instance.EquippedWeapon;
            // The man is placed relative to the ball's body, not the weapon's transform, so the
            // spinning ball sweeps through him within 0.8 s.
            man.transform.position = flail.BallRigidbody.position + new Vector3(-1, -0.75f, 1.5f);
            run.Do("press Mouse0", "wait 0.8");
            Assert.True(man.RagdollEnabled);
        }
    }
}
