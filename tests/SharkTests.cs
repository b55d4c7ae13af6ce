/*
 * Plays the shark in the default scene through Run and checks the results on its head Rigidbody,
 * the camera and other scene objects. Movement, camera orbit and zoom, the water switch, the
 * floating boat and biting are covered. Run.Head() returns the head transform, and
 * Run.Head(position) moves it there. Timed "hold" and "wait" commands let physics run before each
 * assertion.
 */
using System.Linq;
using Example;
using UnityEngine;
using VolumetricFogAndMist;
using Xunit;

namespace Tests
{
    public class SharkTests
    {
        [Fact]
        public void SharkSwimsRelativeToTheCameraUpDownJumpsAndUnsticks()
        {
            using var run = new Run();
            Vector3 start = Run.Head().position;
            // One second of W moves the head more than 3 units along +z, and x must not change at
            // one-decimal precision.
            run.Do("hold W 1");
            Assert.True(Run.Head().position.z > start.z + 3);
            Assert.Equal(start.x, Run.Head().position.x, 1);

            // A horizontal mouse move of 180 turns the yaw to 90 degrees, so the same W now moves
            // the head along +x. Movement follows the camera.
            run.Do("mouse 180 0", "hold W 1");
            Assert.Equal(90, Camera.main.transform.eulerAngles.y, 1);
            Assert.True(Run.Head().position.x > start.x + 3);

            float y = Run.Head().position.y;
            // LeftControl sinks the head and LeftShift raises it. Space must also give an upward
            // speed above 3.
            run.Do("hold LeftControl 0.5");
            Assert.True(Run.Head().position.y < y - 0.5f);
            run.Do("hold LeftShift 1");
            Assert.True(SharkController.Instance.HeadRigidbody.velocity.y > 3);

            run.Do("press Space");
            Assert.True(SharkController.Instance.HeadRigidbody.velocity.y > 3);

            // U must put the head back within 0.5 units of where it started.
            run.Do("press U");
            Assert.True(Vector3.Distance(start, Run.Head().position) < 0.5f);
        }

        [Fact]
        public void CameraOrbitsWithSensitivityAndInvertY()
        {
            using var run = new Run();
            run.Do("mouse 0 10");
            // eulerAngles wrap into 0..360, so 355 means a pitch of -5. After InvertY and a
            // YSensitivity of 600, the same move gives +5.
            Assert.Equal(355, Camera.main.transform.eulerAngles.x, 1);
            InputBindingManager.Instance.InvertY = true;
            InputBindingManager.Instance.YSensitivity = 600;
            run.Do("mouse 0 10");
            Assert.Equal(5, Camera.main.transform.eulerAngles.x, 1);
        }

        [Fact]
        public void CameraZoomsInFrontOfAWall()
        {
            using var run = new Run();
            // At this spot a wall stands behind the head, so the camera has to sit closer than 7.9
            // units to the head plus two units up. It must still stay at least 2 units away.
            Run.Head(new Vector3(30, 1, -20.5f));
            run.Do("wait 0.5");
            Assert.InRange(Vector3.Distance(Camera.main.transform.position, Run.Head().position + Vector3.up * 2), 2, 7.9f);
        }

        [Fact]
        public void CameraFogsAndPlaysTheUnderwaterLoopOnlyUnderWater()
        {
            using var run = new Run();
            run.Do("wait 0.5");
            VolumetricFog fog = Camera.main.GetComponent<VolumetricFog>();
            AudioSource loop = Camera.main.GetComponentsInChildren<AudioSource>().First(s => s.clip.name == "SHARK_UNDERWATER_LOOP");
            // Under water, the fog density is 0.15 and the loop plays. At (0,1,-10), out of the
            // water, the fog drops to 0 and the loop stops.
            Assert.Equal(0.15f, fog.density, 3);
            Assert.True(loop.isPlaying);

            Run.Head(new Vector3(0, 1, -10));
            run.Do("wait 1");
            Assert.Equal(0, fog.density);
            Assert.False(loop.isPlaying);
        }

        [Fact]
        public void LeavingAndEnteringWaterSwitchGravityDragSplashesAndSounds()
        {
            using var run = new Run();
            // The 1.5 s wait lets the shark settle under water. Under water there is no gravity
            // and the drag is 1.5.
            run.Do("wait 1.5");
            Rigidbody head = SharkController.Instance.HeadRigidbody;
            Assert.True(SharkController.Instance.IsUnderwater);
            Assert.False(head.useGravity);
            Assert.Equal(1.5f, head.drag);

            // Lifting the head out of the water switches gravity on, sets drag to 0 and plays
            // WATER_EXIT.
            Run.Head(new Vector3(0, 3, 20));
            run.Do("wait 0.05");
            Assert.False(SharkController.Instance.IsUnderwater);
            Assert.True(head.useGravity);
            Assert.Equal(0, head.drag);
            Assert.Contains(head.GetComponentsInChildren<AudioSource>(), s => s.clip.name == "WATER_EXIT" && s.isPlaying);
            // GetComponentsInChildren counts only active children here. Single means exactly one
            // splash is live after the exit, and again after the re-entry.
            Assert.Single(WaterSplashPoolController.Instance.GetComponentsInChildren<FXParticleElementController>());

            // With gravity on, one second is enough for the head to fall back in, which plays
            // WATER_ENTER.
            run.Do("wait 1");
            Assert.True(SharkController.Instance.IsUnderwater);
            Assert.Contains(head.GetComponentsInChildren<AudioSource>(), s => s.clip.name == "WATER_ENTER" && s.isPlaying);
            Assert.Single(WaterSplashPoolController.Instance.GetComponentsInChildren<FXParticleElementController>());
        }

        [Fact]
        public void TheBoatFloats()
        {
            using var run = new Run();
            Transform boat = GameObject.Find("Boat").transform;
            run.Do("wait 5");
            // After 5 s the boat's height settles at 0.3, at one-decimal precision.
            Assert.Equal(0.3f, boat.position.y, 1);
        }

        [Fact]
        public void BitingCarriesTheObjectWithCoinsAndReleasesIt()
        {
            using var run = new Run();
            Transform barrel = GameObject.Find("Barrel").transform;
            // Swimming forward 1.1 s reaches the barrel, and holding E bites it. The bite parents
            // the barrel to BitingDetectPosition.
            run.Do("hold W 1.1", "hold E 0.2");
            Assert.Equal(SharkController.Instance.BitingDetectPosition, barrel.parent);
            run.Do("hold W 0.5", "wait 2");
            // The barrel is carried past z 33, and carrying it pays 10 coins.
            Assert.True(barrel.position.z > 33);
            Assert.Equal(10, CoinsController.Instance.TotalCoins);

            run.Do("press E");
            // Pressing E again lets go: the barrel loses its parent and becomes non-kinematic, so
            // physics moves it again.
            Assert.Null(barrel.parent);
            Assert.False(barrel.GetComponent<Rigidbody>().isKinematic);
        }

        [Fact]
        public void BitingAPersonMakesBloodAndCarriesTheBody()
        {
            using var run = new Run();
            AICharacterController man = GameObject.Find("Civilian_men").GetComponent<AICharacterController>();
            // The head is placed 2.5 units behind the civilian's hips, so a short E hold bites
            // him. He goes ragdoll, is carried, and blood splatter appears.
            Run.Head(man.HipsTransform.position + new Vector3(0, 0, -2.5f));
            run.Do("hold E 0.1");
            Assert.True(man.IsBeingBitten);
            Assert.True(man.RagdollEnabled);
            Assert.Equal(SharkController.Instance.BitingDetectPosition, man.HipsTransform.parent);
            Assert.True(BloodSplatterPoolController.Instance.GetComponentsInChildren<FXParticleElementController>().Length > 0);
            run.Do("wait 2");
            // Holding a person for 2 s pays 50 coins, where the barrel paid 10.
            Assert.Equal(50, CoinsController.Instance.TotalCoins);

            run.Do("press E");
            Assert.False(man.IsBeingBitten);
        }
    }
}
