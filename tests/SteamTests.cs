/*
 * Checks the Steamworks stats and achievements flow through the log lines SteamAchievementsManager
 * writes. Stats are received at start, ach_medic unlocks, and stats are stored on exit. A second
 * start reads the values back. A separate test checks that the Steam overlay key pauses the game.
 */
using System.Linq;
using Example;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SteamTests
    {
        [Fact]
        public void StatsAreCountedUnlockAchievementsAndAreStoredForTheNextStart()
        {
            string data;
            using (var run = new Run())
            {
                data = run.DataPath;
                run.Do("wait 0.1");
                Assert.Contains("Log: Received stats and achievements from Steam\n", run.Logs);

                // 19 declared uses plus one real pickup make the 20th health kit use, which is the
                // count that unlocks ach_medic.
                for (int i = 0; i < 19; i++)
                {
                    SteamAchievementsManager.Instance.DeclareHealthKitUse();
                }
                Run.Head(GameObject.Find("HealthKit").transform.position + new Vector3(0, 0, -1.5f));
                // Taking 20 damage first gives the kit a reason to be used when F is pressed next
                // to it.
                SharkController.Instance.TakeDamageFromRangeWeapon(20, Vector3.zero, Vector3.forward);
                run.Do("wait 0.1", "press F", "wait 0.1");
                Assert.Contains("Log: CUSTOM UNLOCK AChievement : ach_medic", run.Logs);
                Assert.Contains("Log: Achievement 'ach_medic' unlocked!", run.Logs);

                AICharacterController man = GameObject.Find("Civilian_men").GetComponent<AICharacterController>();
                // A single hit with the equipped weapon must count as one machine-gun kill and one
                // civilian killed.
                man.TakeDamageFromRangeWeapon(Vector3.forward, man.HipsTransform.position, SharkController.Instance.EquippedWeapon);
                run.Do("press Escape", "click Exit", "wait 0.1");
                Assert.Contains("Log: StoreStats - success", run.Logs);
            }

            using (var run = new Run(Scenes.City, data))
            {
                run.Do("wait 0.1");
                SteamUserStats.GetStat("health_kit_count", out int kits);
                SteamUserStats.GetStat("machine_gun_kills", out int kills);
                SteamUserStats.GetStat("civilian_killed", out int civilians);
                SteamUserStats.GetAchievement("ach_medic", out bool medic);
                // Comparing one tuple checks the three stats and the achievement together after
                // the restart.
                Assert.Equal((20, 1, 1, true), (kits, kills, civilians, medic));
            }
        }

        [Fact]
        public void TheOverlayPausesTheGame()
        {
            using var run = new Run();
            // Shift+Tab opens the Steam overlay, which must pause the game and bring up the pause
            // menu.
            run.Do("press LeftShift+Tab", "wait 0.1");
            Assert.True(GameController.Instance.IsPaused);
            Assert.True(MenuManager.Instance.IsMenuOnTop<PauseMenu>());
        }
    }
}
