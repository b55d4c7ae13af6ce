/*
 * Makes a rigidbody float by swapping its drag and gravity when it enters or leaves water, and
 * spawns a splash from a shared pool at each crossing.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class BoatFloaterController : MonoBehaviour, IWaterCompatible
{
    private Rigidbody _rigidbody;
    private float _normalDrag;
    private float _waterDrag = 1.5F;

    private WaterSplashPoolController _waterSplashPoolController;

    // Use this for initialization
    void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
        // The inspector drag is kept so ExitWater can restore it, and the body starts in the water
        // state, with water drag and no gravity.
        _normalDrag = _rigidbody.drag;
        _rigidbody.drag = _waterDrag;
        _rigidbody.useGravity = false;
        _waterSplashPoolController = FindObjectOfType<WaterSplashPoolController>();

    }

    public void EnterWater()
    {
        _rigidbody.drag = _waterDrag;
        _rigidbody.useGravity = false;
        _waterSplashPoolController.InstantiateElement(transform.position);
    }

    public void ExitWater()
    {
        _rigidbody.drag = _normalDrag;
        _rigidbody.useGravity = true;
        _waterSplashPoolController.InstantiateElement(transform.position);
    }

}
