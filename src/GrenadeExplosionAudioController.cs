/*
 * Lets an explosion sound outlive its grenade: it detaches from its parent in Start, then destroys
 * its own object once DestroyOnceFinishedPlaying has been called and the AudioSource on the same
 * object has stopped.
 */
using UnityEngine;

public class GrenadeExplosionAudioController : MonoBehaviour
{
    AudioSource _audioSource;
    bool _shouldDestroy;

    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
        // Once the object is unparented, destroying its former parent does not destroy this
        // object.
        transform.parent = null;
    }

    void Update()
    {
        if(_shouldDestroy && _audioSource.isPlaying == false)
        {
            Destroy(gameObject);
        }
    }

    public void DestroyOnceFinishedPlaying()
    {
        _shouldDestroy = true;
    }
}
