/*
 * Builds FX audio sources by cloning a prefab under a given parent, and publishes itself through a
 * static Instance set in Awake.
 */
using UnityEngine;

public class AudioSourceFactory : MonoBehaviour {

    public static AudioSourceFactory Instance;

    public GameObject FXAudioSourcePrefab;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// The prefab needs an AudioSource on its root, otherwise this returns null. The clone moves
    /// with the parent and is destroyed along with it.
    /// </summary>
    public AudioSource CreateFXAudioSource(GameObject parent)
    {
        return Instantiate(FXAudioSourcePrefab, parent.transform).GetComponent<AudioSource>();
    }

}
