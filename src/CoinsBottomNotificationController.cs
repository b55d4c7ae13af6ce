/*
 * Holds one Text reference for other code to set; it has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsBottomNotificationController : MonoBehaviour
{
    public Text TextValue;
}
