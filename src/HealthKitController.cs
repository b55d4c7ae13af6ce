/*
 * Drives one health pickup in the world: it spins around the Y axis, and when a collider belonging
 * to a shark enters, it hides itself, adds a kit through HealthKitManager and comes back after a
 * delay.
 */
using System.Collections;
using UnityEngine;

public class HealthKitController : MonoBehaviour
{
    private bool _isActive;
    private float _rotationSpeed = 50;
    /// <summary>
    /// Counted in scaled seconds by WaitForSeconds, so pause stops the 300-second countdown and a
    /// lower time scale stretches it in real time.
    /// </summary>
    private float _respawnDelay = 300;
    
    private Collider _boxCollider;
    private MeshRenderer _meshRenderer;

    void Start()
    {
        _boxCollider = GetComponent<BoxCollider>();
        _meshRenderer = GetComponent<MeshRenderer>();
        
        SetKitActive(true);
    }

    void Update()
    {
        transform.Rotate(new Vector3(0, _rotationSpeed * Time.deltaTime, 0));
    }

    private void OnTriggerEnter(Collider other)
    {
        if (_isActive)
        {
            // GetComponentInParent also searches the collider's ancestors, so touching any child
            // collider of the shark counts.
            SharkController shark = other.GetComponentInParent<SharkController>();

            if (shark != null)
            {
                SetKitActive(false);
                StartCoroutine(ReSpawnKitInSeconds());

                HealthKitManager.Instance.PickUpHealthKit();
            }
        }
    }
    
    private void SetKitActive(bool active)
    {
        _boxCollider.enabled = active;
        _meshRenderer.enabled = active;

        _isActive = active;
    }

    private IEnumerator ReSpawnKitInSeconds()
    {
        yield return new WaitForSeconds(_respawnDelay);
        SetKitActive(true);
    }
}
