/*
 * A credits screen that adds nothing to the shared Menu base behaviour.
 */
using UnityEngine;

public class CreditsMenu : Menu<CreditsMenu>
{
}
