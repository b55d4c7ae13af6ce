using UnityEngine;

public class SettingsManager : MonoBehaviour
{
}
