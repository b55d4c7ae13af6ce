// Stand-in for the Ultimate Fracturing asset's FracturedObject (asset store, not available here): its chunks are the
// children with a Rigidbody; Explode makes them non-kinematic, pushes them away from the point and hides its own renderer.
using UnityEngine;

public class FracturedObject : MonoBehaviour
{
    // Stand-in only (the asset has no such flag): true once Explode has run, for tests to read.
    public bool Exploded { get; private set; }

    public void Explode(Vector3 v3ExplosionPosition, float fExplosionForce)
    {
        Exploded = true;
        Renderer ownRenderer = GetComponent<Renderer>();
        if (ownRenderer != null)
            ownRenderer.enabled = false;
        foreach (Rigidbody chunk in GetComponentsInChildren<Rigidbody>())
        {
            if (chunk.gameObject == gameObject)
                continue;
            chunk.isKinematic = false;
            chunk.AddExplosionForce(fExplosionForce, v3ExplosionPosition, 0f);
        }
    }
}
