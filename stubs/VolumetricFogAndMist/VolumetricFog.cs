// Stand-in for the Volumetric Fog & Mist asset's VolumetricFog (asset store, not available here): keeps its density; draws nothing.
using UnityEngine;

namespace VolumetricFogAndMist
{
    public class VolumetricFog : MonoBehaviour
    {
        [SerializeField] private float _density = 1f;

        public float density { get => _density; set => _density = value; }
    }
}
