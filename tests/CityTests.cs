/*
 * Plays the City scene through Run and checks civilians, police, traffic and a building by moving
 * the shark's head with Run.Head, letting time pass with "wait" commands and reading object state
 * or the Screen text. Murders are staged by calling TakeDamageFromRangeWeapon on a civilian. The
 * police level is read from the star images, so a full Star1 followed by an empty Star2 means one
 * star. Objects that get switched off far from the shark are fetched before the head moves away,
 * since Unity's GameObject.Find returns only active objects.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

namespace Tests
{
    public class CityTests
    {
        /// <summary>
        /// Fails with a NullReferenceException if no active object has that name.
        /// </summary>
        private static AICharacterController Civilian(string name)
        {
            return GameObject.Find(name).GetComponent<AICharacterController>();
        }

        [Fact]
        public void CiviliansWalkTheirPathAndPanicAfterANearbyMurder()
        {
            using var run = new Run();
            AICharacterController man = Civilian("Civilian_men");
            AICharacterController woman = Civilian("Civilian_women");
            run.Do("wait 3");
            // With precision 0 both values are rounded to whole units, so after three seconds the
            // man must stand at about x -7.5 to -6.5 on his path.
            Assert.Equal(-7, man.transform.position.x, 0);
            Assert.Equal(7, woman.transform.position.x, 0);

            Run.Head(new Vector3(man.transform.position.x - 10, 0.75f, -10));
            woman.TakeDamageFromRangeWeapon(Vector3.forward, woman.HipsTransform.position, null);
            // No frame passes between the kill and this check, so the panic must be set within the
            // damage call itself.
            Assert.True(man.IsPanicking);
            float distance = Vector3.Distance(man.transform.position, Run.Head().position);
            run.Do("wait 1");
            Assert.Equal(7, man.GetComponent<NavMeshAgent>().speed);
            // The man must end more than 3 units farther from the head than before, showing he
            // fled at the raised speed.
            Assert.True(Vector3.Distance(man.transform.position, Run.Head().position) > distance + 3);
        }

        [Fact]
        public void ACivilianInDeepWaterDrowns()
        {
            using var run = new Run();
            AICharacterController man = Civilian("Civilian_men");
            man.transform.position = new Vector3(-10, -3, 5);
            run.Do("wait 0.2");
            Assert.True(man.RagdollEnabled);
            // Ragdoll on and gravity off on the hips is what this test takes as drowning at y =
            // -3.
            Assert.False(man.HipsTransform.GetComponent<Rigidbody>().useGravity);
        }

        [Fact]
        public void CiviliansDisappearFarFromTheSharkAndComeBack()
        {
            using var run = new Run();
            AICharacterController man = Civilian("Civilian_men");
            Run.Head(new Vector3(0, -3, 195));
            run.Do("wait 0.1");
            Assert.False(man.gameObject.activeSelf);
            Run.Head(new Vector3(0, -3, 20));
            run.Do("wait 0.1");
            Assert.True(man.gameObject.activeSelf);
        }

        [Fact]
        public void MurdersCallThePoliceWhoComeShootAndGoWhenTheSharkIsUnseen()
        {
            using var run = new Run();
            run.Do("wait 1");
            AICharacterController man = Civilian("Civilian_men");
            Run.Head(new Vector3(-30, 0.75f, -10));
            man.TakeDamageFromRangeWeapon(Vector3.forward, man.HipsTransform.position, null);
            // The star must still be empty 1.9 seconds after the kill and full by 2.1, which pins
            // when the police are called.
            run.Do("wait 1.9");
            Assert.Contains("Image Star1 [StarEmpty]", run.Screen());
            run.Do("wait 0.2");
            Assert.Contains("Image Star1 [StarFull]\nImage Star2 [StarEmpty]", run.Screen());
            Assert.Contains(PoliceManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.clip.name == "COP_PHONE_CALL" && s.isPlaying);
            PoliceVehicleController car = Object.FindObjectOfType<PoliceVehicleController>();
            Assert.Equal(-100, car.transform.position.x, 0);

            run.Do("wait 15");
            Assert.Equal(4, Object.FindObjectsOfType<AIPoliceCharacterController>().Length);
            Assert.True(Vector3.Distance(car.transform.position, man.transform.position) < 15);
            run.Do("wait 5");
            // A full bar reads 100, so any value up to 99 shows the cops have hit the shark.
            Assert.InRange(Run.Find<UnityEngine.UI.Slider>("LifeBar").value, 0, 99);

            Run.Head(new Vector3(0, -3, 190));
            run.Do("wait 11");
            Assert.Contains("Image Star1 [StarEmpty]", run.Screen());
            Assert.Empty(Object.FindObjectsOfType<AIPoliceCharacterController>());
        }

        [Fact]
        public void MoreMurdersRaiseTheLevelAndABlownUpPoliceCarCountsItsCops()
        {
            using var run = new Run();
            AICharacterController woman = Civilian("Civilian_women");
            run.Do("wait 1");
            Run.Head(new Vector3(-30, 0.75f, -10));
            Civilian("Civilian_men").TakeDamageFromRangeWeapon(Vector3.forward, Vector3.zero, null);
            run.Do("wait 2.1");
            PoliceVehicleController car = Object.FindObjectOfType<PoliceVehicleController>();
            car.GetComponent<ExplodableCar>().TakeDamageFromRangeWeapon(3000);
            run.Do("wait 2.1");
            Assert.Contains("Image Star2 [StarFull]\nImage Star3 [StarEmpty]", run.Screen());
            Assert.Equal("Burnt", car.GetComponent<MeshRenderer>().sharedMaterial.name);

            // Unseen, the level falls back to one star; five murders raise it again, and the cars that come
            // only fill the room that the twelve cops (less the four killed) leave under two stars' sixteen
            Run.Head(new Vector3(0, -3, 190));
            // Polls every half second for up to 60 seconds and stops once Star2 is empty; if it
            // never empties, the next assertion fails.
            for (int i = 0; i < 120 && !run.Screen().Contains("Star2 [StarEmpty]"); i++)
            {
                run.Do("wait 0.5");
            }
            Assert.Contains("Image Star1 [StarFull]\nImage Star2 [StarEmpty]", run.Screen());
            Assert.Equal(12, Object.FindObjectsOfType<AIPoliceCharacterController>().Length);
            Run.Head(woman.transform.position + new Vector3(0, 0.75f, -20));
            run.Do("wait 0.1");
            woman.TakeDamageFromRangeWeapon(Vector3.forward, woman.HipsTransform.position, null);
            // FindObjectsOfType gives no set order, so these are any four cops.
            foreach (AIPoliceCharacterController cop in Object.FindObjectsOfType<AIPoliceCharacterController>().Take(4))
            {
                cop.TakeDamageFromRangeWeapon(Vector3.forward * 600, cop.HipsTransform.position, null);
            }
            Run.Head(new Vector3(0, -3, 190));
            // A set keeps each car seen over the 15 seconds once, even when it turns up in many
            // polls.
            var cars = new HashSet<PoliceVehicleController>();
            for (int i = 0; i < 30; i++)
            {
                run.Do("wait 0.5");
                cars.UnionWith(Object.FindObjectsOfType<PoliceVehicleController>());
            }
            Assert.Contains("Image Star2 [StarFull]\nImage Star3 [StarEmpty]", run.Screen());
            Assert.Equal(2, cars.Count);
        }

        [Fact]
        public void TrafficFollowsItsWaypointsAndDisappearsFarFromTheShark()
        {
            using var run = new Run();
            GameObject car = GameObject.Find("TrafficCar");
            run.Do("wait 16");
            // After 16 seconds the traffic car must be past x 40 and z -45, a point its waypoints
            // lead to.
            Assert.True(car.transform.position.x > 40 && car.transform.position.z < -45);

            Run.Head(new Vector3(0, 0.75f, 500));
            // A shorter wait than for the civilians: the car must be hidden, and shown again,
            // within 0.05 seconds.
            run.Do("wait 0.05");
            Assert.False(car.activeSelf);
            Run.Head(new Vector3(0, -3, 20));
            run.Do("wait 0.05");
            Assert.True(car.activeSelf);
        }

        [Fact]
        public void ABuildingHitHardFractures()
        {
            using var run = new Run();
            Run.Head(new Vector3(30, 5, -40));
            // The head is launched at 20 units a second along z; half a second later the object
            // named Building must have fractured.
            SharkController.Instance.HeadRigidbody.velocity = new Vector3(0, 0, 20);
            run.Do("wait 0.5");
            Assert.True(GameObject.Find("Building").GetComponent<FracturedObject>().Exploded);
        }
    }
}
