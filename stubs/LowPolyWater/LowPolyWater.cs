// Stand-in for the LowPolyWater asset's water script (asset store, not available here): marks the water surface,
// whose height is its transform's y; it makes no waves.
using UnityEngine;

public class LowPolyWater : MonoBehaviour
{
}
