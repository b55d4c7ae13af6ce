/*
 * Checks the shark's usable items in the City scene: picking one up by touch, its help text on
 * screen, dropping it with R, and what each item does as Mouse1 is pressed, for the harpoon rope,
 * bullet time, the parachute and the jet pack. PickUp places the head 1.5 units from the item
 * along -z, waits 0.1 seconds and asserts that the item is now the equipped one.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EquipmentTests
    {
        private static T PickUp<T>(Run run, string name) where T : UsableItemController
        {
            T item = GameObject.Find(name).GetComponent<T>();
            Run.Head(item.transform.position + new Vector3(0, 0, -1.5f));
            run.Do("wait 0.1");
            Assert.Equal(item, SharkController.Instance.EquippedUsableItem);
            return item;
        }

        [Fact]
        public void TouchingAnItemPicksItUpWithItsHelpAndRDropsIt()
        {
            using var run = new Run();
            run.Do("wait 0.1");
            Vector3 start = GameObject.Find("Harpoon").transform.position;
            PickUp<HarpoonController>(run, "Harpoon");
            // The help text, keyboard key image and gamepad trigger image must appear as adjacent
            // lines in this order.
            Assert.Contains("Text GadgetHelpText \"Throw harpoon\"\nImage GadgetKey [RightButton]\nImage GadgetPad [LeftTrigger]", run.Screen());

            Run.Head(new Vector3(0, -3, 60));
            run.Do("press R");
            Assert.Null(SharkController.Instance.EquippedUsableItem);
            // Assert.Equal compares Vector3 through Equals, exactly per component, not through the
            // tolerant == operator, so the dropped harpoon must be back at its exact start.
            Assert.Equal(start, GameObject.Find("Harpoon").transform.position);
            Assert.DoesNotContain("GadgetHelpText", run.Screen());
        }

        [Fact]
        public void TheHarpoonRopesToTheNearestTerrainInReachOrFails()
        {
            using var run = new Run();
            run.Do("wait 0.1");
            HarpoonController harpoon = PickUp<HarpoonController>(run, "Harpoon");
            run.Do("press Mouse1");
            // At the pickup spot no terrain is in reach, so the launch fails and plays its fail
            // sound.
            Assert.False(harpoon.HasWebAttached);
            Assert.Contains(harpoon.GetComponentsInChildren<AudioSource>(), s => s.clip.name == "EQUIP_HARPOON_LAUNCH_FAIL" && s.isPlaying);

            Run.Head(new Vector3(-20, 0.75f, -60));
            run.Do("wait 0.1", "press Mouse1");
            Assert.True(harpoon.HasWebAttached);
            // From a head at (-20, 0.75, -60) the rope target must be exactly 15 units along -x
            // and 20 units up.
            Assert.Equal(new Vector3(-35, 20.75f, -60), Object.FindObjectOfType<RopeController>().target.position);
            Assert.False(harpoon.HarpoonArrow.activeSelf);

            run.Do("press Mouse1");
            Assert.False(harpoon.HasWebAttached);
            Assert.True(harpoon.HarpoonArrow.activeSelf);
        }

        [Fact]
        public void BulletTimeSlowsTimeAndAudio()
        {
            using var run = new Run();
            run.Do("wait 0.1");
            BulletTimeController timeMachine = PickUp<BulletTimeController>(run, "TimeMachine");
            run.Do("press Mouse1");
            // Precision 3 rounds to three decimals, so the time scale and every audio pitch must
            // be 0.3 to within about 0.0005.
            Assert.Equal(0.3f, Time.timeScale, 3);
            Assert.All(Object.FindObjectsOfType<AudioSource>(), s => Assert.Equal(0.3f, s.pitch, 3));
            Assert.Equal("Green", timeMachine.ButtonRenderer.sharedMaterial.name);

            run.Do("press Mouse1");
            Assert.Equal(1, Time.timeScale);
            Assert.Equal("Red", timeMachine.ButtonRenderer.sharedMaterial.name);
        }

        [Fact]
        public void TheParachuteOpensInTheAirAndFoldsOnLanding()
        {
            using var run = new Run();
            run.Do("wait 0.1");
            ParachuteController parachute = PickUp<ParachuteController>(run, "Parachute");
            run.Do("press Mouse1");
            // Pressed on the ground, the canopy stays parented to the item; only the press in the
            // air at y = 30 deploys it and frees it from its parent.
            Assert.Equal(parachute.transform, parachute.ParachuteElementsToDeploy.transform.parent);

            Run.Head(new Vector3(0, 30, -20));
            run.Do("wait 0.2", "press Mouse1");
            Assert.True(parachute.ParachuteElementsToDeploy.activeSelf);
            Assert.Null(parachute.ParachuteElementsToDeploy.transform.parent);
            run.Do("wait 3");
            Assert.True(SharkController.Instance.IsGrounded);
            Assert.False(parachute.ParachuteElementsToDeploy.activeSelf);
        }

        [Fact]
        public void TheJetPackTurnsOnAndThrusts()
        {
            using var run = new Run();
            run.Do("wait 0.1");
            JetPackController jetPack = PickUp<JetPackController>(run, "JetPack");
            run.Do("press Mouse1");
            Assert.True(jetPack.TurnedOn);
            float y = Run.Head().position.y;
            run.Do("hold LeftShift 0.5");
            // Half a second of LeftShift must lift the head more than one unit.
            Assert.True(Run.Head().position.y > y + 1);
            Assert.True(SharkController.Instance.RightBottomThrusterSteady.activeSelf);

            run.Do("press Mouse1");
            Assert.False(jetPack.TurnedOn);
            Assert.False(SharkController.Instance.RightBottomThrusterSteady.activeSelf);
        }
    }
}
