/*
 * Plays its particle system when taken from the pool and returns itself to the pool once the
 * system has stopped playing.
 */
using UnityEngine;

public class FXParticleElementController : FXElementController
{
    public ParticleSystem ParticleSystem;

    protected virtual void Update()
    {
        if (_initialized && !ParticleSystem.isPlaying)
        {
            RecycleElement();
        }
    }

    public override void InitElement(FXPoolController parentPool)
    {
        base.InitElement(parentPool);
        ParticleSystem.Play();
    }
}
