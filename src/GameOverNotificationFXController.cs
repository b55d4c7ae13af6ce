/*
 * Animates a game-over notification label: it scales the label up from zero in steps, then shakes
 * it diagonally back and forth. Only one label is animated at a time, because a new popup stops
 * the previous label's coroutines first. The waits use real time, so the effect is not slowed or
 * frozen by Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverNotificationFXController : MonoBehaviour
{
    private GameObject _currentNotificationLabel;
    private Vector3 _startScale = new Vector3(0.0f, 0.0f, 1.0f);
    private Vector3 _startPosition;
    private float _sizeStep = 0.2f;
    private float _sizeDelay = 0.02f;
    private float _shakeDelay = 0.04f;
    private float _shakeTotalIterations = 40f;
    private float _shakeStepIterations = 1.0f;
    private float _shakeOffsetStep = 3F;
    private float _postShakeDuration = 0.5f;

    public static GameOverNotificationFXController Instance;

    /// <summary>
    /// True once any label has been popped up, because the field is never reset to null in this
    /// class.
    /// </summary>
    public bool IsDisplayingNotification { get { return _currentNotificationLabel != null; } } 

	// Use this for initialization
	void Start ()
	{
	    Instance = this;
	}

    void OnDestroy() {
        Instance = null;    
    }

    
    public void PopupNotification(GameObject notificationLabel)
    {
        if (_currentNotificationLabel != null)
        {
            StopAllCoroutines();
        }
        _currentNotificationLabel = notificationLabel;
        _currentNotificationLabel.transform.localScale = _startScale;
        _currentNotificationLabel.SetActive(true);
        // The position after activation is stored as the shake's reference point.
        _startPosition = _currentNotificationLabel.transform.position;
        StartCoroutine(PopUpCoroutine());
    }

    

    private IEnumerator PopUpCoroutine()
    {
        // Example: with a 0.2 step, x goes 0.2, 0.4, 0.6, 0.8, 1.0 at 0.02 s intervals; float
        // rounding decides whether the last sum falls just under 1 and one more step runs.
        while (_currentNotificationLabel.transform.localScale.x < 1)
        {
            var currentScale = _currentNotificationLabel.transform.localScale;
            currentScale.x += _sizeStep;
            currentScale.y += _sizeStep;
            _currentNotificationLabel.transform.localScale = currentScale;
            yield return new WaitForSecondsRealtime(_sizeDelay);
        }
        StartCoroutine(ShakeCoroutine());
    }

    private IEnumerator ShakeCoroutine()
    {
        int signFactor = 1;

        // The sign flips after each outer pass. With one inner step per pass, the label moves +3,
        // −3, +3 and so on, forty times 0.04 s apart (about 1.6 s), and ends back where it
        // started.
        for (int i = 0; i < _shakeTotalIterations; i++)
        {
            for (int j = 0; j < _shakeStepIterations; j++)
            {
                if (_currentNotificationLabel != null)
                {
                    var position = _currentNotificationLabel.transform.position;
                    position.x += signFactor * _shakeOffsetStep;
                    position.y += signFactor * _shakeOffsetStep;

                    _currentNotificationLabel.transform.position = position;
                }
                yield return new WaitForSecondsRealtime(_shakeDelay);
            }

            signFactor = -signFactor;
        }
    }
}
