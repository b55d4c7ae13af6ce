/*
 * Writes "V " followed by VersionManager.Version into the Text component on this object at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionLabelController : MonoBehaviour
{
    private Text _label;

    void Start()
    {
        _label = GetComponent<Text>();
        _label.text = "V " + VersionManager.Version;
    }
}
