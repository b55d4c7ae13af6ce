/*
 * Drives a standard-assets car from the shark's input actions, but only while the driven flag is
 * set. EnterCar and ExitCar set and clear that flag, and FixedUpdate forwards the input on each
 * physics step.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using InControl;

[RequireComponent(typeof (CarController))]
public class BatMobileUserInputController : MonoBehaviour
{
    private bool _isDriven;
    private CarController _car; 

    // Use this for initialization
    void Start () {
        _car = GetComponent<CarController>();
    }

    void FixedUpdate()
    {
        if (_isDriven)
        {

            // The vertical axis of the movement stick is passed as both the second and third Move
            // arguments, and the jump action's value as the fourth.
            _car.Move(InputBindingManager.Instance.SharkInputActionSet.HorizontalMove.Value.x,
                    InputBindingManager.Instance.SharkInputActionSet.HorizontalMove.Value.y,
                    InputBindingManager.Instance.SharkInputActionSet.HorizontalMove.Value.y,
                    InputBindingManager.Instance.SharkInputActionSet.Jump.Value);
        }
    }

    public void EnterCar()
        {
            _isDriven = true;
        }

        public void ExitCar()
        {
            _isDriven = false;
        }
}
