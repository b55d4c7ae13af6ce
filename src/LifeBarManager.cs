using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LifeBarManager : MonoBehaviour {

    [HideInInspector] public static LifeBarManager Instance;

    public Slider LifeBarSlider;
    public GameObject GameOverLabel;
    public GameObject GameOverInfoText;

    protected AudioSource _audioSourceButchered;

    private float _canRestartGameDelay = 1f;

    private SharkController _shark;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        _shark = FindObjectOfType<SharkController>();
        InitAudio();
    }

    public void InitLifeBar(float maxHealth)
    {
        LifeBarSlider.maxValue = maxHealth;
        LifeBarSlider.value = maxHealth;
    }

    public void UpdateLifeBar(float healthPoints)
    {
        if (!GameController.Instance.GameOver)
        {
            LifeBarSlider.value = healthPoints;

            if (healthPoints <= 0)
                SetGameOver();
        }
    }

    private void SetGameOver()
    {
        if (!_audioSourceButchered.isPlaying)
            _audioSourceButchered.Play();

        //Cancel any pending tuto
        TutorialManager.Instance.HideAndCancelAllTutos();

        //Tell the game that the game is over
        GameController.Instance.GameOver = true;

        //Display game over label 
        GameOverNotificationFXController.Instance.PopupNotification(GameOverLabel);

        if (MusicManager.Instance != null) //To fix a bug, when killing the shark as for the first time, there is no music at all.
            MusicManager.Instance.PauseMusic();

        //Save game
        GameController.Instance.SaveProgress();

        //Wait for x seconds, then unlock restart game
        StartCoroutine(SetCanRestartGameInSeconds());
    }

    private void InitAudio()
    {
        _audioSourceButchered = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceButchered.clip = AudioManager.Instance.SHARK_BUTCHERED;
        _audioSourceButchered.spatialBlend = 0; //2d sound
        _audioSourceButchered.volume = 0.25f;
    }

    private IEnumerator SetCanRestartGameInSeconds()
    {
        yield return new WaitForSeconds(_canRestartGameDelay);
        GameController.Instance.CanRestartGame = true;
        GameOverInfoText.SetActive(true);
    }
}
