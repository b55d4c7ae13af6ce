/*
 * Shows the aim cursor object only while the shark has a range weapon equipped and the game is not
 * over, checked every frame.
 */
using UnityEngine;

public class AimCursorUIController : MonoBehaviour {

    public GameObject CursorUIObject;

	// Update is called once per frame
	void Update () {
	    bool shouldDisplayCursor = SharkController.Instance.HasRangeWeaponEquipped && !GameController.Instance.GameOver;

        // SetActive is called only when the wanted state differs from the current one.
        if (CursorUIObject.activeSelf != shouldDisplayCursor)
	    {
	        CursorUIObject.SetActive(shouldDisplayCursor);
	    }

	}
}
