/*
 * Pooled bullet that flies straight along its forward axis at 400 units per second for up to five
 * seconds. Each frame it first casts a five-unit ray ahead, and any hit recycles it. If the hit
 * also lies on EnnemyLayerMask, the shark takes five damage at that point.
 */
using UnityEngine;

public class PoliceBulletFXElementController : FXParticleElementController
{
    private float _currentLifetime;

    private float _maximumLifetime = 5f;

    private float _raycastLength = 5f;

    private float _bulletSpeed = 400f;

    private float _damagePoints = 5f;

    public LayerMask EnnemyLayerMask;

    protected override void Update()
    {
        if (_initialized)
        {
            _currentLifetime += Time.deltaTime;
            DetectCollision();
            Move();
        }
        if (_currentLifetime > _maximumLifetime)
        {
            RecycleElement();
        }
    }

    public override void InitElement(FXPoolController parentPool)
    {
        base.InitElement(parentPool);
        // Lifetime restarts each time the bullet is reused from the pool.
        _currentLifetime = 0f;
    }

    protected void Move()
    {
        transform.position += transform.forward * _bulletSpeed * Time.deltaTime;
    }

    protected void DetectCollision()
    {
        if (Physics.Raycast(transform.position, transform.forward, out RaycastHit hitInfo, _raycastLength))
        {
            // Damage is dealt only when the cast restricted to EnnemyLayerMask also hits within
            // the same five units.
            if (Physics.Raycast(transform.position, transform.forward, out hitInfo, _raycastLength, EnnemyLayerMask.value))
            {
                SharkController.Instance.TakeDamageFromRangeWeapon(_damagePoints, hitInfo.point, transform.forward);
            }
            RecycleElement();
        }
    }
}
