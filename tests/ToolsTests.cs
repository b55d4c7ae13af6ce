/*
 * Checks the developer tools and the drivable Batmobile in the default scene. Function keys toggle
 * the fly camera, the UI, the shark and slow motion, and each second press must restore the
 * earlier state. The car takes input only between EnterCar and ExitCar.
 */
using Example;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

namespace Tests
{
    public class ToolsTests
    {
        [Fact]
        public void FunctionKeysToggleTheFlyCameraTheUITheSharkAndSlowMotion()
        {
            using var run = new Run();
            run.Do("press F1");
            Assert.True(Camera.main.GetComponent<ExtendedFlyCam>().enabled);
            Assert.False(Camera.main.GetComponent<CameraController>().enabled);
            Vector3 start = Camera.main.transform.position;
            // With the fly camera on, one second of UpArrow moves it about 10 units along z. F1
            // then hands control back to CameraController.
            run.Do("hold UpArrow 1");
            Assert.Equal(start.z + 10, Camera.main.transform.position.z, 0);
            run.Do("hold LeftShift 0.1", "press F1");
            Assert.True(Camera.main.GetComponent<CameraController>().enabled);

            run.Do("press F2");
            Assert.DoesNotContain("LifeBar", run.Screen());
            run.Do("press F2");
            Assert.Contains("LifeBar", run.Screen());

            run.Do("press F3");
            Assert.False(SharkController.Instance.gameObject.activeSelf);
            run.Do("press F3");
            Assert.True(SharkController.Instance.gameObject.activeSelf);

            run.Do("press F4");
            // F4 sets timeScale to 0.3, and a second press brings it back to 1.
            Assert.Equal(0.3f, Time.timeScale, 3);
            run.Do("press F4");
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void TheBatmobileIsDrivenOnceEntered()
        {
            using var run = new Run();
            GameObject batmobile = GameObject.Find("Batmobile");
            run.Do("wait 0.5");
            Vector3 start = batmobile.transform.position;
            batmobile.GetComponent<BatMobileUserInputController>().EnterCar();
            run.Do("hold W 1");
            Assert.True(batmobile.transform.position.z > start.z + 2);
            // While the car is entered, holding Space for 2 s brings its speed down to about 0.
            run.Do("hold Space 2");
            Assert.Equal(0, batmobile.GetComponent<Rigidbody>().velocity.magnitude, 1);

            batmobile.GetComponent<BatMobileUserInputController>().ExitCar();
            start = batmobile.transform.position;
            // After ExitCar, W no longer drives the car, so its z stays where it was.
            run.Do("hold W 1");
            Assert.Equal(start.z, batmobile.transform.position.z, 1);
        }
    }
}
