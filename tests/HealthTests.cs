/*
 * Checks the shark's health and what hangs on it: police bullets lowering the LifeBar slider,
 * health kits picked up, used with F and shown again, game over with its save file and restart,
 * and coins counting up to a total behind a notification. Values are read from the Screen text,
 * such as "Slider LifeBar 80" or "Text HealthKits \"1\"", after the head is moved and time has
 * passed.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class HealthTests
    {
        [Fact]
        public void ACopsBulletsTakeLifeOffTheBar()
        {
            using var run = new Run();
            // Every bullet of the pool flies out its lifetime once, then is fired again by the cop
            for (int i = 0; i < PoliceBulletPoolController.Instance.NbElements; i++)
            {
                PoliceBulletPoolController.Instance.InstantiateElement(new Vector3(0, 50, 0), Vector3.up);
            }
            run.Do("wait 6");
            Run.Head(new Vector3(0, 0.75f, -30));
            // A cop is spawned 20 units along -z from the head; within 5 seconds the bar must have
            // lost at least 5 of its 100.
            Object.Instantiate(PoliceManager.Instance.CopPrefabs[0], new Vector3(0, 0, -50), Quaternion.identity);
            run.Do("wait 5");
            Assert.InRange(Run.Find<Slider>("LifeBar").value, 0, 95);
        }

        [Fact]
        public void AHealthKitIsPickedUpComesBackAndHeals()
        {
            using var run = new Run();
            HealthKitController kit = Run.Find<HealthKitController>("HealthKit");
            Run.Head(kit.transform.position + new Vector3(0, 0, -1.5f));
            run.Do("wait 0.1");
            Assert.Contains("Text HealthKits \"1\"", run.Screen());
            Assert.False(kit.GetComponent<MeshRenderer>().enabled);

            // At full health F fails: the kit count stays 1 and the fail sound plays.
            run.Do("press F");
            Assert.Contains("Text HealthKits \"1\"", run.Screen());
            Assert.Contains(HealthKitManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.clip.name == "HEALTH_USE_FAIL" && s.isPlaying);

            SharkController.Instance.TakeDamageFromRangeWeapon(70, Vector3.zero, Vector3.forward);
            run.Do("press F");
            Assert.Contains("Text HealthKits \"0\"", run.Screen());
            // From 100, 70 damage leaves 30 and using the kit gives 80, so a kit restored 50 here.
            Assert.Contains("Slider LifeBar 80", run.Screen());

            SharkController.Instance.TakeDamageFromRangeWeapon(10, Vector3.zero, Vector3.forward);
            Run.Head(new Vector3(0, -3, 60));
            run.Do("wait 300");
            Assert.True(kit.GetComponent<MeshRenderer>().enabled);
            Run.Head(kit.transform.position + new Vector3(0, 0, -1.5f));
            run.Do("wait 0.1", "press F");
            // 80 less 10 is 70; a second kit would make 120, but the bar must show 100.
            Assert.Contains("Slider LifeBar 100", run.Screen());
        }

        [Fact]
        public void AtZeroTheGameIsOverSavedAndAKeyRestartsIt()
        {
            using var run = new Run(Scenes.MainMenu);
            run.Do("click Play", "wait 1");
            CoinsController.Instance.InitCoins(77);
            SharkController.Instance.TakeDamageFromRangeWeapon(100, Vector3.zero, Vector3.forward);
            run.Do("wait 0.5");
            Assert.True(GameController.Instance.GameOver);
            Assert.Contains("Text GameOver \"GAME OVER\"", run.Screen());
            // The save lands in this Run's data folder, which the harness made fresh for this
            // session.
            Assert.True(File.Exists(Path.Combine(run.DataPath, "save.dat")));
            Assert.False(MusicManager.Instance.GetComponent<AudioSource>().isPlaying);

            run.Do("press W");
            Assert.Equal(Scenes.City, run.Scene);
            int loads = 0;
            // Kept in a variable so the very same delegate can be removed afterwards; only loads
            // caused by these commands are counted.
            UnityAction<Scene, LoadSceneMode> counter = (scene, mode) => loads++;
            SceneManager.sceneLoaded += counter;
            run.Do("wait 1", "hold W 0.2", "wait 0.2");
            SceneManager.sceneLoaded -= counter;
            Assert.Equal(Scenes.GameOver, run.Scene);
            // Holding W for 0.2 seconds must trigger one scene load, not one per frame it is held.
            Assert.Equal(1, loads);
            Assert.False(GameController.Instance.GameOver);
            Assert.Contains("Text Coins \"77\"", run.Screen());
            Assert.True(MusicManager.Instance.GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void CoinsShowANotificationAndRiseToTheirTotal()
        {
            using var run = new Run();
            Run.Head(new Vector3(0, -3, 29));
            run.Do("hold E 0.1", "wait 0.7");
            Assert.Contains("Text CoinNotificationValue \"+10\"", run.Screen());
            // Partway through, the total is still climbing, between 1 and 9 of the 10 coins.
            Assert.InRange(CoinsController.Instance.TotalCoins, 1, 9);
            run.Do("wait 0.5");
            Assert.Contains("Text Coins \"10\"", run.Screen());
            run.Do("wait 2");
            Assert.DoesNotContain("CoinNotificationValue", run.Screen());
        }
    }
}
