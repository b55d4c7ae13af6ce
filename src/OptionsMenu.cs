using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionsMenu : Menu<OptionsMenu>
{
    public override void OnBackPressed()
    {
        Menu<OptionsMenu>.Instance.StartCoroutine(Menu<OptionsMenu>.Instance.CloseOnNextFrame());
    }

    public void OnVideoPressed()
    {
        Menu<VideoOptionsMenu>.Open();
    }

    public void OnAudioPressed()
    {
        Menu<AudioOptionsMenu>.Open();
    }

    public void OnControlsPressed()
    {
        Menu<ControlOptionsMenu>.Open();
    }

    private IEnumerator CloseOnNextFrame()
    {
        yield return null;
        base.OnBackPressed();
    }
}
