// Stand-in for Unity Standard Assets' CarAudio as this game changed it (asset package, not available here): engine sound is not simulated; PreventPlayingSound only silences it for good.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarAudio : MonoBehaviour
    {
        public void PreventPlayingSound()
        {
        }
    }
}
