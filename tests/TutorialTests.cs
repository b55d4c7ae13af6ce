/*
 * Drives the game with timed waits and key presses and checks that tutorial panels appear showing
 * their key bindings, move off screen once their action is used, and are followed by the next
 * panel. Each test builds its own disposable Run, and reads screen text and the tutorial parent's
 * x position to see what is shown.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests
    {
        [Fact]
        public void UpDownThenJumpThenOpenJawSlideInWithTheirKeysAndHideWhenUsed()
        {
            using var run = new Run();
            // At 2.9 s the up/down panel is not yet in the scene, but by 3.4 s its keys are
            // listed, so its timer ends between the two.
            run.Do("wait 2.9");
            Assert.Null(GameObject.Find("UpDownTuto"));
            run.Do("wait 0.5");
            Assert.Contains("Image UpKey [LeftShift]\nImage UpPad [RightBumper]\nImage DownKey [LeftControl]", run.Screen());
            // An x of 0 puts the panels' parent in view. After the shift press it has reached
            // -600, which is 600 units to the left.
            Assert.Equal(0, TutorialManager.Instance.AllTutosParent.anchoredPosition.x);

            run.Do("press LeftShift", "wait 1.5");
            Assert.Equal(-600, TutorialManager.Instance.AllTutosParent.anchoredPosition.x);
            run.Do("wait 2.5");
            Assert.Contains("Image JumpKey [Space]", run.Screen());
            // GameObject.Find skips inactive objects, so null here means the up/down panel is
            // hidden or destroyed once the jump panel shows.
            Assert.Null(GameObject.Find("UpDownTuto"));

            run.Do("press Space", "wait 4");
            Assert.Contains("Image OpenJawKey [E]", run.Screen());
            run.Do("press E", "wait 1.5");
            Assert.Equal(-600, TutorialManager.Instance.AllTutosParent.anchoredPosition.x);
        }

        [Fact]
        public void HealthKitWeaponAndEquipmentPanelsComeOnTheirTriggers()
        {
            using var run = new Run();
            run.Do("press LeftShift", "wait 0.1");
            // Clearing the timed tutorials here means only the triggers below can show the next
            // panels.
            TutorialManager.Instance.HideAndCancelAllTutos();
            Run.Head(GameObject.Find("HealthKit").transform.position + new Vector3(0, 0, -1.5f));
            run.Do("wait 0.5");
            Assert.Contains("Image HealthKitKey [F]", run.Screen());

            TutorialManager.Instance.TriggerShowWeapon();
            TutorialManager.Instance.TriggerShowEquipment();
            run.Do("wait 24");
            Assert.Contains("Image FireKey [LeftButton]", run.Screen());
            run.Do("press Mouse0", "wait 3.5");
            Assert.Contains("Image DropKey [R]", run.Screen());
            Assert.Null(GameObject.Find("WeaponTuto"));
        }
    }
}
