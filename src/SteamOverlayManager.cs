/*
 * Pauses the game whenever the Steam overlay opens, unless it is already paused. Closing the
 * overlay leaves the pause in place.
 */
using UnityEngine;
using Steamworks;

public class SteamOverlayManager : MonoBehaviour
{
    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

    private void OnEnable()
    {
        if (!SteamManager.Initialized)
            return;

        m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
    }

    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
        // m_bActive is a byte flag that is nonzero when the overlay opens.
        if (pCallback.m_bActive != 0)
        {
            // The game has pause, display pause screen if needed
            if (!GameController.Instance.IsPaused)
                GameController.Instance.TogglePause(true);
        }
    }
}
