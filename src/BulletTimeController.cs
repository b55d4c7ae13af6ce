/*
 * A pickup gadget that switches a slowed-time mode on and off. Once the shark picks it up, it
 * mounts on the shark's time-machine attach point. Each TriggerBulletTime call flips between
 * entering and leaving the mode: it plays a sound, swaps the button material and forwards the
 * request to TimeScaleManager. _bulletTimeEnabled holds the current state, so dropping the item
 * can turn the mode off before the base class resets the item.
 */
using UnityEngine;

public class BulletTimeController : UsableItemController
{
    #region member fields

    protected AudioSource _audioSourceEnter;
    protected AudioSource _audioSourceExit;

    private string _helpString = "SLOW DOWN TIME";

    /// <summary>
    /// Records whether this gadget last turned the mode on; both TriggerBulletTime and
    /// DropEquipment branch on it.
    /// </summary>
    private bool _bulletTimeEnabled;
    private Transform _sharkTransform;

    public MeshRenderer ButtonRenderer;
    public Material RedMaterial;
    public Material GreenMaterial;

    #endregion

    #region mono callbacks

    protected override void Start()
    {
        base.Start();

        InitAudio();
    }

    #endregion

    #region private methods

    protected override void EquipItem(SharkController shark)
    {
        base.EquipItem(shark);

        // Parenting to the attach point and zeroing the local pose makes the gadget follow the
        // shark exactly.
        transform.parent = shark.TimeMachineAttachPoint;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);

        GadgetHelpInfoController.Instance.DisplayHelpInfo(_helpString);
    }

    public void TriggerBulletTime()
    {
        if (_bulletTimeEnabled)
        {
            DisableBulletTime();
        }
        else
        {
            EnableBulletTime();
        }
    }

    private void EnableBulletTime()
    {
        // The clip is not restarted while it is still playing, so quick repeated toggles do not
        // cut it off.
        if (!_audioSourceEnter.isPlaying)
        {
            _audioSourceEnter.Play();
        }

        ButtonRenderer.material = GreenMaterial;
        TimeScaleManager.Instance.EnableBulletTime();
        _bulletTimeEnabled = true;
    }

    private void DisableBulletTime()
    {
        if (!_audioSourceExit.isPlaying)
        {
            _audioSourceExit.Play();
        }

        ButtonRenderer.material = RedMaterial;
        TimeScaleManager.Instance.DisableBulletTime();
        _bulletTimeEnabled = false;
    }

    public override void DropEquipment()
    {
        // Leaving the mode before the base drop keeps time from staying slowed after the gadget is
        // gone.
        if (_bulletTimeEnabled)
        {
            DisableBulletTime();
        }

        base.DropEquipment();

        GadgetHelpInfoController.Instance.HideHelpInfo();
    }

    private void InitAudio()
    {
        _audioSourceEnter = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceEnter.clip = AudioManager.Instance.EQUIP_BULLET_TIME_ENTER;
        // A spatial blend of 0 makes the sound 2D, so it plays at the same level wherever the
        // listener is.
        _audioSourceEnter.spatialBlend = 0;

        _audioSourceExit = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceExit.clip = AudioManager.Instance.EQUIP_BULLET_TIME_EXIT;
        _audioSourceExit.spatialBlend = 0;
    }

    #endregion
}
