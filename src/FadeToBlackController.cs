/*
 * Fades a full-screen image to opaque and back by stepping its alpha in coroutines. It publishes
 * IsFading and IsBlack so other code can wait on them. Instance is assigned in Start and is null
 * before then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeToBlackController : MonoBehaviour {

    [HideInInspector] public static FadeToBlackController Instance;

    public GameObject FadeToBlackCanvas;
    public Image FadeToBlackImage;

    public bool IsBlack;
    public bool IsFading;

    /// <summary>
    /// Waits are realtime, so fades still run when Time.timeScale is 0. At 0.1 alpha per step, a
    /// full fade takes about ten steps, at most one per frame.
    /// </summary>
    private float _fadeStepDelay = 0.005f;
    private float _fadeStepAlphaValue = 0.1f;
	
    void Start()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void GoBlack()
    {
        StartCoroutine(FadeCoroutine());
    }

    public void GoTransparent()
    {
        StartCoroutine(UnfadeCoroutine());
    }

    private IEnumerator FadeCoroutine()
    {
        IsFading = true;

        // Alpha is reset to 0 first, so a fade to black always starts from transparent, whatever
        // the current state.
        FadeToBlackImage.color = new Color(FadeToBlackImage.color.r, FadeToBlackImage.color.g, FadeToBlackImage.color.b, 0); //Start transparent
        FadeToBlackCanvas.SetActive(true);
        while (FadeToBlackImage.color.a < 1) //Stop when fade black is total (bool IsBlack will be true)
        {
            FadeToBlackImage.color = new Color(FadeToBlackImage.color.r, FadeToBlackImage.color.g, FadeToBlackImage.color.b, FadeToBlackImage.color.a + _fadeStepAlphaValue);
            yield return new WaitForSecondsRealtime(_fadeStepDelay);
        }
        IsBlack = true;
        IsFading = false;
    }

    private IEnumerator UnfadeCoroutine()
    {
        IsFading = true;
        IsBlack = false;
        // Unfading starts from the current alpha, not from 1. The canvas is hidden only after
        // alpha has dropped to 0 or below.
        while (FadeToBlackImage.color.a > 0)
        {
            FadeToBlackImage.color = new Color(FadeToBlackImage.color.r, FadeToBlackImage.color.g, FadeToBlackImage.color.b, FadeToBlackImage.color.a - _fadeStepAlphaValue);
            yield return new WaitForSecondsRealtime(_fadeStepDelay);
        }
        FadeToBlackCanvas.SetActive(false);
        IsFading = false;
    }
}
