/*
 * Lets the player change look sensitivity, Y inversion and key bindings, writing each change
 * straight into the shared InputBindingManager singleton. Start fills the sliders, the toggle and
 * the binding rows from that singleton's current values, and only then hooks the change listeners,
 * so the UI and the stored settings begin in agreement. Each binding row shows its action's first
 * binding as the keyboard icon and its second as the pad icon, both drawn through
 * ControlBindingIconFormatter, and keeps a reference to the action. Reset restores the action
 * set's defaults and has every row redraw, and leaving the menu saves the settings.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class ControlOptionsMenu : Menu<ControlOptionsMenu>
{
    /// <summary>
    /// Assigned only in InitAudio, which Start calls, so OnResetPressed relies on Start having
    /// already run.
    /// </summary>
    protected AudioSource _audioSourceReset;

    public Slider XSensitivitySlider;
    public Slider YSensitivitySlider;
    public Text XSensitivityText;
    public Text YSensitivityText;
    public Toggle InvertYToggle;
    /// <summary>
    /// Each row below is handled in three places: InitKeyBindings calls its Init method, that
    /// method wires it to one action of SharkInputActionSet, and OnResetPressed redraws it. A new
    /// row needs all three.
    /// </summary>
    [Header("Bindings")]
    public KeyBindingMenuItem MoveForward;
    public KeyBindingMenuItem MoveLeft;
    public KeyBindingMenuItem MoveBackward;
    public KeyBindingMenuItem MoveRight;
    public KeyBindingMenuItem MoveUp;
    public KeyBindingMenuItem MoveDown;
    public KeyBindingMenuItem Jump;
    public KeyBindingMenuItem OpenJaw;
    public KeyBindingMenuItem UseEquipment;
    public KeyBindingMenuItem DropEquipment;
    public KeyBindingMenuItem Fire;
    public KeyBindingMenuItem PreviousWeapon;
    public KeyBindingMenuItem NextWeapon;
    public KeyBindingMenuItem UseHealthKit;
    public KeyBindingMenuItem UnstuckShark;

    /// <summary>
    /// The slider moves in whole steps from 1 to 20, so with the coefficient of 50 the stored
    /// sensitivity runs from 50 to 1000.
    /// </summary>
    private float _sensitivitySliderMinValue = 1;
    private float _sensitivitySliderMaxValue = 20;
    /// <summary>
    /// Stored sensitivity = slider value × 50, and the label shows stored ÷ 10. For example, slider
    /// 4 gives 200 stored and shows "20".
    /// </summary>
    private float _sensitivitySliderCoeff = 50;
    private float _sensitivityDisplayCoeff = 10;

    /// <summary>
    /// Start runs once per component instance, so the controls show whatever InputBindingManager
    /// held at that moment.
    /// </summary>
    void Start()
    {
        InitCameraSettings();
        InitKeyBindings();
        InitAudio();
    }

    /// <summary>
    /// Reached through the listener added in InitCameraSettings. It reads the slider directly, so
    /// slider 7 stores 350 and the label reads "35".
    /// </summary>
    public void OnXSensitivityChanged()
    {
        InputBindingManager.Instance.XSensitivity = XSensitivitySlider.value * _sensitivitySliderCoeff;
        XSensitivityText.text = (InputBindingManager.Instance.XSensitivity / _sensitivityDisplayCoeff).ToString();
    }

    public void OnYSensitivityChanged()
    {
        InputBindingManager.Instance.YSensitivity = YSensitivitySlider.value * _sensitivitySliderCoeff;
        YSensitivityText.text = (InputBindingManager.Instance.YSensitivity / _sensitivityDisplayCoeff).ToString();
    }

    /// <summary>
    /// Reached through the toggle listener added in InitCameraSettings. The new state takes effect
    /// at once and is saved only on Back.
    /// </summary>
    public void OnInvertYChanged()
    {
        InputBindingManager.Instance.InvertY = InvertYToggle.isOn;
    }

    /// <summary>
    /// The sound restarts only if it is not already playing, so rapid presses don't cut the clip
    /// off.
    /// </summary>
    public void OnResetPressed()
    {
        if (!_audioSourceReset.isPlaying)
        {
            _audioSourceReset.Play();
        }

        // Once the action set is back to its defaults the row icons are stale. Each row is told
        // its binding changed and is given index 0, the slot the Init methods draw as the keyboard
        // binding. This reads each row's PlayerAction, which the Init methods set during Start.
        InputBindingManager.Instance.SharkInputActionSet.Reset();

        MoveForward.OnBindingReplaced(MoveForward.PlayerAction.Bindings[0]);
        MoveLeft.OnBindingReplaced(MoveLeft.PlayerAction.Bindings[0]);
        MoveBackward.OnBindingReplaced(MoveBackward.PlayerAction.Bindings[0]);
        MoveRight.OnBindingReplaced(MoveRight.PlayerAction.Bindings[0]);
        MoveUp.OnBindingReplaced(MoveUp.PlayerAction.Bindings[0]);
        MoveDown.OnBindingReplaced(MoveDown.PlayerAction.Bindings[0]);
        Jump.OnBindingReplaced(Jump.PlayerAction.Bindings[0]);
        OpenJaw.OnBindingReplaced(OpenJaw.PlayerAction.Bindings[0]);
        UseEquipment.OnBindingReplaced(UseEquipment.PlayerAction.Bindings[0]);
        DropEquipment.OnBindingReplaced(DropEquipment.PlayerAction.Bindings[0]);
        Fire.OnBindingReplaced(Fire.PlayerAction.Bindings[0]);
        PreviousWeapon.OnBindingReplaced(PreviousWeapon.PlayerAction.Bindings[0]);
        NextWeapon.OnBindingReplaced(NextWeapon.PlayerAction.Bindings[0]);
        UseHealthKit.OnBindingReplaced(UseHealthKit.PlayerAction.Bindings[0]);
        UnstuckShark.OnBindingReplaced(UnstuckShark.PlayerAction.Bindings[0]);
    }

    /// <summary>
    /// Saving comes before the base Back handling so changes made here persist once the menu is
    /// left.
    /// </summary>
    public override void OnBackPressed()
    {
        InputBindingManager.Instance.SaveSettings();
        base.OnBackPressed();
    }

    /// <summary>
    /// The listeners are removed before the values are set and added again afterwards. Setting
    /// slider.value or isOn raises onValueChanged, so without this the handlers would write the
    /// loaded values straight back.
    /// </summary>
    private void InitCameraSettings()
    {
        XSensitivitySlider.onValueChanged.RemoveAllListeners();
        YSensitivitySlider.onValueChanged.RemoveAllListeners();
        // Min and max are set before value. Otherwise the assignment would be clamped to the
        // slider's previous range, such as 0..1.
        XSensitivitySlider.minValue = _sensitivitySliderMinValue;
        YSensitivitySlider.minValue = _sensitivitySliderMinValue;
        XSensitivitySlider.maxValue = _sensitivitySliderMaxValue;
        YSensitivitySlider.maxValue = _sensitivitySliderMaxValue;
        // With whole numbers the slider rounds its value. A stored 275 gives 5.5, which shows as
        // 6, while the label still reads "27.5" because it is computed from the stored value.
        XSensitivitySlider.wholeNumbers = true;
        YSensitivitySlider.wholeNumbers = true;
        // This is the inverse of the handler's conversion. Stored 500 puts the slider at 10.
        XSensitivitySlider.value = InputBindingManager.Instance.XSensitivity / _sensitivitySliderCoeff;
        YSensitivitySlider.value = InputBindingManager.Instance.YSensitivity / _sensitivitySliderCoeff;
        XSensitivityText.text = (InputBindingManager.Instance.XSensitivity / _sensitivityDisplayCoeff).ToString();
        YSensitivityText.text = (InputBindingManager.Instance.YSensitivity / _sensitivityDisplayCoeff).ToString();
        // The lambda drops the float argument because the handler reads the slider itself.
        XSensitivitySlider.onValueChanged.AddListener((a) => OnXSensitivityChanged());
        YSensitivitySlider.onValueChanged.AddListener((a) => OnYSensitivityChanged());
        InvertYToggle.onValueChanged.RemoveAllListeners();
        InvertYToggle.isOn = InputBindingManager.Instance.InvertY;
        InvertYToggle.onValueChanged.AddListener((a) => OnInvertYChanged());
    }

    /// <summary>
    /// Each call only reads the action set and fills one row, so their order doesn't matter.
    /// </summary>
    private void InitKeyBindings()
    {
        InitMoveForward();
        InitMoveLeft();
        InitMoveBackward();
        InitMoveRight();
        InitMoveUp();
        InitMoveDown();
        InitJump();
        InitOpenJaw();
        InitUseEquipment();
        InitDropEquipment();
        InitFire();
        InitPreviousWeapon();
        InitNextWeapon();
        InitUseHealthKit();
        InitUnstuckShark();
    }

    /// <summary>
    /// Every Init method follows this pattern. Bindings[0] is drawn on the keyboard button and
    /// Bindings[1] on the pad icon, so each action needs at least two bindings or the indexing
    /// throws.
    /// </summary>
    private void InitMoveForward()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.MoveForward.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.MoveForward.Bindings[1];
        MoveForward.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        MoveForward.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        // OnResetPressed reaches the action through this reference, so it must be set before any
        // reset.
        MoveForward.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.MoveForward;
    }

    private void InitMoveLeft()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.MoveLeft.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.MoveLeft.Bindings[1];
        MoveLeft.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        MoveLeft.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        MoveLeft.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.MoveLeft;
    }

    private void InitMoveBackward()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.MoveBackward.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.MoveBackward.Bindings[1];
        MoveBackward.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        MoveBackward.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        MoveBackward.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.MoveBackward;
    }

    private void InitMoveRight()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.MoveRight.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.MoveRight.Bindings[1];
        MoveRight.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        MoveRight.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        MoveRight.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.MoveRight;
    }

    private void InitMoveUp()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.MoveUp.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.MoveUp.Bindings[1];
        MoveUp.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        MoveUp.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        MoveUp.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.MoveUp;
    }

    private void InitMoveDown()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.MoveDown.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.MoveDown.Bindings[1];
        MoveDown.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        MoveDown.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        MoveDown.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.MoveDown;
    }

    private void InitJump()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.Jump.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.Jump.Bindings[1];
        Jump.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        Jump.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        Jump.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.Jump;
    }

    private void InitOpenJaw()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.OpenJaw.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.OpenJaw.Bindings[1];
        OpenJaw.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        OpenJaw.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        OpenJaw.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.OpenJaw;
    }

    private void InitUseEquipment()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.UseEquipment.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.UseEquipment.Bindings[1];
        UseEquipment.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        UseEquipment.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        UseEquipment.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.UseEquipment;
    }

    private void InitDropEquipment()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.DropEquipment.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.DropEquipment.Bindings[1];
        DropEquipment.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        DropEquipment.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        DropEquipment.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.DropEquipment;
    }

    private void InitFire()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.Fire.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.Fire.Bindings[1];
        Fire.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        Fire.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        Fire.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.Fire;
    }

    private void InitPreviousWeapon()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.PreviousWeapon.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.PreviousWeapon.Bindings[1];
        PreviousWeapon.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        PreviousWeapon.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        PreviousWeapon.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.PreviousWeapon;
    }

    private void InitNextWeapon()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.NextWeapon.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.NextWeapon.Bindings[1];
        NextWeapon.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        NextWeapon.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        NextWeapon.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.NextWeapon;
    }

    private void InitUseHealthKit()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.UseHealthKit.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.UseHealthKit.Bindings[1];
        UseHealthKit.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        UseHealthKit.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        UseHealthKit.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.UseHealthKit;
    }

    private void InitUnstuckShark()
    {
        BindingSource keyboardBinding = InputBindingManager.Instance.SharkInputActionSet.UnstuckShark.Bindings[0];
        BindingSource padBinding = InputBindingManager.Instance.SharkInputActionSet.UnstuckShark.Bindings[1];
        UnstuckShark.KeyboardButton.image.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(keyboardBinding.DeviceClass, keyboardBinding.Name);
        UnstuckShark.PadIcon.sprite = ControlBindingIconFormatter.GetSpriteFromBinding(padBinding.DeviceClass, padBinding.Name);
        UnstuckShark.PlayerAction = InputBindingManager.Instance.SharkInputActionSet.UnstuckShark;
    }

    /// <summary>
    /// The source is attached to this object through the factory. A spatialBlend of 0 makes it
    /// fully 2D, so its loudness doesn't depend on where the listener is. The UI_CANCEL clip is
    /// played at a volume of 0.05.
    /// </summary>
    private void InitAudio()
    {
        _audioSourceReset = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceReset.clip = AudioManager.Instance.UI_CANCEL;
        _audioSourceReset.spatialBlend = 0;
        _audioSourceReset.volume = 0.05f;
    }
}
