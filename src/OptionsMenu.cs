/*
 * A hub that opens the video, audio and control option menus. Back closes it through a coroutine,
 * one frame after the press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionsMenu : Menu<OptionsMenu>
{
    public override void OnBackPressed()
    {
        OptionsMenu.Instance.StartCoroutine(OptionsMenu.Instance.CloseOnNextFrame());
    }

    public void OnVideoPressed()
    {
        VideoOptionsMenu.Open();
    }

    public void OnAudioPressed()
    {
        AudioOptionsMenu.Open();
    }

    public void OnControlsPressed()
    {
        ControlOptionsMenu.Open();
    }

    /// <summary>
    /// yield null resumes on the next frame, and then the base Back handling closes the menu.
    /// </summary>
    private IEnumerator CloseOnNextFrame()
    {
        yield return null;
        base.OnBackPressed();
    }
}
