/*
 * When a collider enters this trigger and belongs to a shark holding a HarpoonController, the
 * rooftop-with-harpoon achievement is declared.
 */
using UnityEngine;

public class SkyscraperAchievementZoneController : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        SharkController sharkController = HierarchyHelper.GetComponentInParents<SharkController>(other.gameObject);

        if ((sharkController != null) && (sharkController.EquippedUsableItem is HarpoonController))
        {
            SteamAchievementsManager.Instance.DeclareRooftopReachWithHarpoon();
        }
    }
}
