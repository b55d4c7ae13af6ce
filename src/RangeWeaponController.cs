/*
 * Base for ranged weapons. Each Update aims CannonTransform at whatever is at the centre of the
 * main camera's view, and Fire and NotFire are empty hooks for subclasses.
 */
using UnityEngine;

public class RangeWeaponController : WeaponController {

    public Transform CannonTransform;

    public LayerMask EnemiesLayerMask;

    float _aimRayMaxDistance = 500.0f;

    protected virtual void Update()
    {
        Vector3 cameraPosition = Camera.main.transform.position;
        Vector3 cameraForwardDirection = Camera.main.transform.forward;
        // Fallback target when nothing is hit: a point 500 units straight ahead of the camera.
        Vector3 farDistanceCenter = cameraPosition + cameraForwardDirection * _aimRayMaxDistance;

        RaycastHit hit;
        // Casts against every layer, so the closest collider along the view ray becomes the aim
        // point.
        if (Physics.Raycast(cameraPosition, cameraForwardDirection, out hit, _aimRayMaxDistance))
        {
            farDistanceCenter = hit.point;
        }

        CannonTransform.LookAt(farDistanceCenter);
    }

    public virtual void Fire()
    {
        
    }

    public virtual void NotFire()
    {

    }
}
