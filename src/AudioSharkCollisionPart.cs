/*
 * Relays every physics collision on a shark body part to the SharkController that HierarchyHelper
 * finds among this object's parents.
 */
using UnityEngine;

public class AudioSharkCollisionPart : MonoBehaviour {

    private SharkController _parentShark;

    private void Start()
    {
        _parentShark = HierarchyHelper.GetComponentInParents<SharkController>(gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        _parentShark.PlayCollisionAudio();
    }
}
