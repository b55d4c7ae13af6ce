/*
 * Controls the player shark each frame from bound input. It covers camera-relative swimming force,
 * jumping, biting with grab and release, weapon fire, using and dropping equipment, health kits
 * and a head reset. Update skips everything while paused. Once the game is over it keeps only
 * movement and weapon handling, which then zero the input or stop firing. Water state comes from
 * EnterWater and ExitWater, which switch gravity and drag on the listed rigidbodies; health, audio
 * sources and the reset pose are set up in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class SharkController : MonoBehaviour, IWaterCompatible {

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy; if several sharks exist, the last one to wake
    /// holds it.
    /// </summary>
    public static SharkController Instance;

    public ConstantForce MovementConstantForce;
    public Rigidbody HeadRigidbody;
    public LayerMask GroundLayerMask;
    /// <summary>
    /// Every rigidbody in this list has its gravity and drag switched together on entering or
    /// leaving water.
    /// </summary>
    public List<Rigidbody> AllRigidbodies;
    public Rigidbody BodyRigidbody;

    [Header("Biting")]
    public Transform BitingDetectPosition;
    public LayerMask BitingLayerMask;

    protected AudioSource _audioSourceCollision;
    protected AudioSource _audioSourceHit;
    protected AudioSource _audioSourceBiteBody;
    protected AudioSource _audioSourceBiteObject;

    public UsableItemController EquippedUsableItem;

    [Header("Jet Pack Thrusters")]
    public GameObject RightThrusterFull;
    public GameObject LeftThrusterFull;
    public GameObject RightBottomThrusterSteady;
    public GameObject LeftBottomThrusterSteady;

    [Header("Equipment Attach Points")]
    public Transform ParachuteAttachPoint;
    public Transform JetPackAttachPoint;
    public Transform HarpoonAttachPoint;
    public Transform TimeMachineAttachPoint;

    private CameraController _cameraController;
    private Animator _animator;
    private WaterSplashPoolController _waterSplashPoolController;
    private BloodSplatterPoolController _bloodSplatterPoolController;
    /// <summary>
    /// _isBiting holds this frame's open-jaw input; _preventNextBiting makes the next jaw close
    /// skip its grab after a release.
    /// </summary>
    private bool _isBiting;
    private bool _preventNextBiting;
    /// <summary>
    /// Objects now held in the jaw; the list is created in InitReferences, so Start must run before
    /// any biting.
    /// </summary>
    private List<IBiteCompatible> _bittenObjects;
    private bool _isGrounded;
    private bool _isUnderwater;

    protected float _underWaterLoopStartDelay = .5f;

    public WeaponController EquippedWeapon;

    [Header("Spray Materials")]
    public Material SprayMaterialTop;
    public Material SprayMaterialBottom;

    // Config
    private float _healthPoints;

    /// <summary>
    /// Radius, in world units, of the overlap sphere around BitingDetectPosition.
    /// </summary>
    private float _biteRadius = 3f;
    private float _movementSpeed = 50f;
    private float _waterDrag = 1.5f;
    /// <summary>
    /// Applied once through AddForce in the default Force mode, so the jump strength depends on the
    /// head's mass and the physics timestep.
    /// </summary>
    private float _jumpForce = 1000f;
    private float _groundDetectionDistance = 2f;
    private float _maxHealth = 100f;

    /// <summary>
    /// Head pose recorded once in Start; the unstuck input snaps the head back to it.
    /// </summary>
    private Vector3 _unstuckHeadStartPosition;
    private Quaternion _unstuckHeadStartRotation;

    public bool IsGrounded {
        get {
            return _isGrounded;
        }
    }

    public bool IsUnderwater {
        get {
            return _isUnderwater;
        }
    }

    public float WaterDrag {
        get {
            return _waterDrag;
        }
    }

    public bool HasEquipment {
        get {
            return EquippedUsableItem != null;
        }
    }

    public bool HasRangeWeaponEquipped {
        get {
            return EquippedWeapon != null && EquippedWeapon is RangeWeaponController;
        }
    }

    private void Awake() {
        Instance = this;
    }

    void OnDestroy() {
        Instance = null;
    }

    void Start() {
        InitReferences();
        InitHealth();
        InitAudio();
        InitUnstuckPosition();
    }

    /// <summary>
    /// The GameOver check sits inside the pause check, so movement and weapon handling still run
    /// after game over and can zero the input and stop firing.
    /// </summary>
    void Update() {
        if (!GameController.Instance.IsPaused) {
            ManageMovement();

            ManageRangeWeaponFire();
            ManageMeleeWeaponFire();

            if (!GameController.Instance.GameOver) {
                ManageJump();
                ManageBiting();
                ManageDropEquipment();
                ManageUseEquipment();
                ManageHealthKit();

                ManageUnstuckSharkHead();
                // DetectGround runs last, so ManageJump in this frame uses the grounded state from
                // the previous frame.
                DetectGround();
            }
        }
    }

    #region IWaterCompatible implementation

    /// <summary>
    /// Buoyancy comes from turning gravity off and adding drag; vertical input only becomes force
    /// while _isUnderwater is true.
    /// </summary>
    public void EnterWater() {
        _isUnderwater = true;

        foreach (Rigidbody rigidbody in AllRigidbodies) {
            rigidbody.useGravity = false;
            rigidbody.drag = _waterDrag;
        }

        _waterSplashPoolController.InstantiateElement(HeadRigidbody.transform.position);
    }

    public void ExitWater() {
        _isUnderwater = false;

        foreach (Rigidbody rigidbody in AllRigidbodies) {
            rigidbody.useGravity = true;
            rigidbody.drag = 0f;
        }

        _waterSplashPoolController.InstantiateElement(HeadRigidbody.transform.position);
    }

    #endregion

    public void EquipUsableItem(UsableItemController usableItem) {
        EquippedUsableItem = usableItem;
    }

    public void DeactivateAllThrusters() {
        RightThrusterFull.SetActive(false);
        LeftThrusterFull.SetActive(false);
        RightBottomThrusterSteady.SetActive(false);
        LeftBottomThrusterSteady.SetActive(false);
    }

    public void ThrustSteady() {
        // Hide full thrust
        RightThrusterFull.SetActive(false);
        LeftThrusterFull.SetActive(false);

        // But only draw it when not grounded
        ActivateThruster(RightBottomThrusterSteady);
        ActivateThruster(LeftBottomThrusterSteady);
    }

    public void ThrustFull() {
        // Hide steady thrust
        RightBottomThrusterSteady.SetActive(false);
        LeftBottomThrusterSteady.SetActive(false);

        // Activate body thruster
        RightThrusterFull.SetActive(true);
        LeftThrusterFull.SetActive(true);
    }

    public void PlayCollisionAudio() {
        if (!_audioSourceCollision.isPlaying) {
            _audioSourceCollision.Play();
        }
    }

    /// <summary>
    /// The value passed to the life bar is the raw difference and is not clamped here; the hit
    /// sound is not restarted while it is already playing.
    /// </summary>
    public void TakeDamageFromRangeWeapon(float damagePoints, Vector3 worldImpactPoint, Vector3 worldDirection) {
        _bloodSplatterPoolController.InstantiateElement(worldImpactPoint, worldDirection);

        _healthPoints -= damagePoints;
        LifeBarManager.Instance.UpdateLifeBar(_healthPoints);

        if (!_audioSourceHit.isPlaying) {
            _audioSourceHit.Play();
        }
    }

    private void ManageBiting() {
        // Last frame's jaw state is kept so that grab and release run only on the frame the input
        // changes.
        bool lastBitingValue = _isBiting;
        // _isBiting is true while the open-jaw input is held, so a grab happens on the frame it
        // turns false, when the jaw closes.
        _isBiting = InputBindingManager.Instance.SharkInputActionSet.OpenJaw.IsPressed;

        if (_isBiting) {
            TutorialManager.Instance.TriggerHideOpenJaw();
        }

        _animator.SetBool("open_jaw", _isBiting);

        // Bite state changed
        if (lastBitingValue != _isBiting) {
            // If the shark was biting something, release the bite
            if (_isBiting) {
                // Opening the jaw is the release. Example: close (grab), open (release, flag set),
                // close (flag cleared, no grab), open (nothing held), close (grabs again).
                if (_bittenObjects.Count > 0) {
                    // Release bite
                    foreach (IBiteCompatible bittenObject in _bittenObjects) {
                        bittenObject.ReleaseBite();
                    }
                    _bittenObjects.Clear();

                    // Prevent biting on next bubbly finish bite animation, so open and close a second time doesn't cause a new bite
                    _preventNextBiting = true;
                }
            } else {
                // Closing the jaw grabs the objects within _biteRadius on BitingLayerMask, each
                // one at most once even when several of its colliders overlap.
                if (!_preventNextBiting) {
                    Collider[] overlappedColliders = Physics.OverlapSphere(BitingDetectPosition.position, _biteRadius, BitingLayerMask.value);

                    foreach (Collider overlappedCollider in overlappedColliders) {
                        // GetComponentInParent lets a collider on any child of a bitable object
                        // count as that object.
                        IBiteCompatible biteCompatibleObject = overlappedCollider.GetComponentInParent<IBiteCompatible>();

                        if (biteCompatibleObject != null && !_bittenObjects.Contains(biteCompatibleObject)) {

                            // Check if there's a direct line between the bite pivot and the detected object
                            Ray bitingRay = new Ray(BitingDetectPosition.position, overlappedCollider.transform.position - BitingDetectPosition.position);
                            RaycastHit hit = new RaycastHit();

                            // Collider.Raycast tests this collider alone, up to 100 units; a hit
                            // gives the surface point used for the stretch.
                            if (overlappedCollider.Raycast(bitingRay, out hit, 100f)) {
                                // Calculate biting stretch based on bite pivot and hit point
                                Vector3 biteStretch = biteCompatibleObject.GetBitePivot().position - hit.point;

                                // The stretch is the offset from the contact point to the object's
                                // bite pivot, passed along with the jaw transform.
                                biteCompatibleObject.BeBitten(BitingDetectPosition, biteStretch);

                                _bittenObjects.Add(biteCompatibleObject);

                                // The body or object bite sound is chosen by concrete type; other
                                // bitable types play no sound.
                                if (biteCompatibleObject is AICharacterController && !_audioSourceBiteBody.isPlaying) {
                                    _audioSourceBiteBody.Play();
                                } else if (biteCompatibleObject is SimpleBitableObjectController && !_audioSourceBiteObject.isPlaying) {
                                    _audioSourceBiteObject.Play();
                                }
                            }
                        }
                    }
                } else {
                    _preventNextBiting = false;
                }
            }
        }
    }

    private void ManageMovement() {
        // The horizontal stick is two-dimensional: Y drives forward and X drives right.
        float forwardInput = InputBindingManager.Instance.SharkInputActionSet.HorizontalMove.Y;
        float rightInput = InputBindingManager.Instance.SharkInputActionSet.HorizontalMove.X;
        float verticalInput = InputBindingManager.Instance.SharkInputActionSet.VerticalMove.Value;

        if (verticalInput != 0) {
            TutorialManager.Instance.TriggerHideUpDown();
        }

        // After game over the input is zeroed rather than skipped, so the constant force is reset
        // to zero instead of keeping its last value.
        if (GameController.Instance.GameOver) {
            verticalInput = rightInput = forwardInput = 0f;
        }

        // If armor equipped, use special movement
        if (EquippedUsableItem != null && EquippedUsableItem is JetPackController && (EquippedUsableItem as JetPackController).TurnedOn) {
            (EquippedUsableItem as JetPackController).MoveArmor(forwardInput, rightInput, verticalInput);
        } else if (EquippedUsableItem != null && EquippedUsableItem is HarpoonController && (EquippedUsableItem as HarpoonController).HasWebAttached) {
            (EquippedUsableItem as HarpoonController).MoveSuit(forwardInput, rightInput);
        } else {
            ManageNormalMovement(forwardInput, rightInput, verticalInput);
        }
    }

    private void ManageNormalMovement(float forwardInput, float rightInput, float verticalInput) {
        // Get camera forward vector
        Vector3 forward = Camera.main.transform.forward;
        Vector3 right = Camera.main.transform.right;

        // Make it horizontal
        forward.y = 0;
        right.y = 0;

        // Example: camera forward (0.6, -0.8, 0) flattens to (0.6, 0, 0), so full forward input
        // gives a force of 30 along x; the vectors are not renormalized.
        Vector3 finalForce = forward * forwardInput * _movementSpeed + right * rightInput * _movementSpeed;

        // Only exact ±1 on both axes halves the force. Example: with perpendicular unit vectors, a
        // length of about 70.7 becomes about 35.4; partial analog diagonals are not scaled.
        if (Mathf.Abs(forwardInput) == 1 && Mathf.Abs(rightInput) == 1) {
            finalForce /= 2;
        }

        // Vertical input adds world-up force only underwater and is ignored on land.
        if (_isUnderwater) {
            finalForce += Vector3.up * verticalInput * _movementSpeed;
        }

        // ConstantForce keeps applying this force on every physics step until the next frame
        // overwrites it.
        MovementConstantForce.force = finalForce;
    }

    private void ManageJump() {
        if (InputBindingManager.Instance.SharkInputActionSet.Jump.WasPressed) {
            TutorialManager.Instance.TriggerHideJump();

            ManageNormalJump();
        }
    }

    private void ManageNormalJump() {
        // A jump is allowed on the ground or anywhere underwater, so repeated presses keep lifting
        // the shark while it is submerged.
        if (_isGrounded || _isUnderwater) {
            HeadRigidbody.AddForce(new Vector3(0, _jumpForce, 0));
        }
    }

    private void DetectGround() {
        RaycastHit hitInfo;

        // Grounded means a ray from the head straight down hits GroundLayerMask within
        // _groundDetectionDistance.
        if (Physics.Raycast(HeadRigidbody.transform.position, Vector3.down, out hitInfo, _groundDetectionDistance, GroundLayerMask.value)) {
            _isGrounded = true;
        } else {
            _isGrounded = false;
        }
    }

    void ManageUseEquipment() {
        if (EquippedUsableItem != null) {
            // The use button runs the action that belongs to the equipped item's type; other item
            // types do nothing.
            if (InputBindingManager.Instance.SharkInputActionSet.UseEquipment.WasPressed) {
                if (EquippedUsableItem is HarpoonController) {
                    (EquippedUsableItem as HarpoonController).WeaveWeb();
                }

                if (EquippedUsableItem is BulletTimeController) {
                    (EquippedUsableItem as BulletTimeController).TriggerBulletTime();
                }

                if (EquippedUsableItem is ParachuteController) {
                    (EquippedUsableItem as ParachuteController).TriggerParachute();
                }

                if (EquippedUsableItem is JetPackController) {
                    (EquippedUsableItem as JetPackController).ToggleOnOff();
                }
            }
        }
    }

    void ManageDropEquipment() {
        if (EquippedUsableItem != null) {
            // The item runs its own DropEquipment before the reference is cleared, so movement and
            // use checks stop sending input to it from the next frame.
            if (InputBindingManager.Instance.SharkInputActionSet.DropEquipment.WasPressed) {
                EquippedUsableItem.DropEquipment();
                EquippedUsableItem = null;
            }
        }
    }

    private void ActivateThruster(GameObject thrusterToActivate) {
        // Steady bottom flames show only while airborne; on the ground they are hidden even during
        // steady thrust.
        if (!_isGrounded) {
            thrusterToActivate.SetActive(true);
        } else {
            thrusterToActivate.SetActive(false);
        }
    }

    private void ManageRangeWeaponFire() {
        // Pressing fire starts firing and releasing stops it; game over also stops it on every
        // frame, because this method still runs after GameOver is set.
        if (EquippedWeapon != null && EquippedWeapon is RangeWeaponController) {
            if (InputBindingManager.Instance.SharkInputActionSet.Fire.WasPressed && !GameController.Instance.GameOver) {
                ((RangeWeaponController)EquippedWeapon).Fire();

                TutorialManager.Instance.TriggerHideWeapon();
            }

            if (InputBindingManager.Instance.SharkInputActionSet.Fire.WasReleased || GameController.Instance.GameOver) {
                ((RangeWeaponController)EquippedWeapon).NotFire();
            }
        }
    }

    /// <summary>
    /// Melee attacks follow the same pattern as ranged fire: a press starts the attack, and a
    /// release or game over stops it.
    /// </summary>
    private void ManageMeleeWeaponFire() {
        if (EquippedWeapon != null && EquippedWeapon is MeleeWeaponController) {
            if (InputBindingManager.Instance.SharkInputActionSet.Fire.WasPressed && !GameController.Instance.GameOver) {
                ((MeleeWeaponController)EquippedWeapon).TriggerAttack();
                
                TutorialManager.Instance.TriggerHideWeapon();
            }

            if (InputBindingManager.Instance.SharkInputActionSet.Fire.WasReleased || GameController.Instance.GameOver) {
                ((MeleeWeaponController)EquippedWeapon).StopAttack();
            }
        }
    }

    private void ManageHealthKit() {
        if (InputBindingManager.Instance.SharkInputActionSet.UseHealthKit.WasPressed) {
            // The health kit manager gets the current health and returns an amount; zero or less
            // leaves health and the life bar unchanged. Example: health 80 healed by 50 clamps to
            // 100.
            float healAmount = HealthKitManager.Instance.UseHealthKit(_healthPoints);
            
            if (healAmount > 0) {
                _healthPoints = Mathf.Clamp(_healthPoints + healAmount, 0f, _maxHealth);
                LifeBarManager.Instance.UpdateLifeBar(_healthPoints);
            }
        }
    }

    /// <summary>
    /// Scene objects are found by type once; if the splash or blood pools are missing, later
    /// EnterWater, ExitWater and damage calls hit null references.
    /// </summary>
    private void InitReferences() {
        _waterSplashPoolController = GameObject.FindObjectOfType<WaterSplashPoolController>();
        _bloodSplatterPoolController = GameObject.FindObjectOfType<BloodSplatterPoolController>();

        _animator = GetComponent<Animator>();

        _bittenObjects = new List<IBiteCompatible>();

        _cameraController = GameObject.FindObjectOfType<CameraController>();
    }

    private void InitHealth() {
        _healthPoints = _maxHealth;

        LifeBarManager.Instance.InitLifeBar(_healthPoints);
    }

    /// <summary>
    /// Each effect gets its own audio source so that sounds can overlap. spatialBlend 0 plays them
    /// as 2D, whatever the distance, and the collision sound reuses the damage clip at a much lower
    /// volume.
    /// </summary>
    private void InitAudio() {
        _audioSourceHit = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceHit.clip = AudioManager.Instance.SHARK_TAKE_DAMAGE;
        _audioSourceHit.spatialBlend = 0;
        _audioSourceHit.volume = .2f;

        _audioSourceCollision = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceCollision.clip = AudioManager.Instance.SHARK_TAKE_DAMAGE;
        _audioSourceCollision.spatialBlend = 0;
        _audioSourceCollision.volume = .01f;

        _audioSourceBiteBody = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceBiteBody.clip = AudioManager.Instance.SHARK_BITE_BODY;
        _audioSourceBiteBody.spatialBlend = 0;
        _audioSourceBiteBody.volume = .1f;

        _audioSourceBiteObject = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
        _audioSourceBiteObject.clip = AudioManager.Instance.SHARK_BITE_OBJECT;
        _audioSourceBiteObject.spatialBlend = 0;
        _audioSourceBiteObject.volume = .1f;
    }

    void InitUnstuckPosition() {
        _unstuckHeadStartPosition = HeadRigidbody.transform.position;
        _unstuckHeadStartRotation = HeadRigidbody.transform.rotation;
    }

    void ManageUnstuckSharkHead() {
        if (InputBindingManager.Instance.SharkInputActionSet.UnstuckShark.WasPressed) {
            // Only the head's transform is reset; the other rigidbodies and the head's velocity
            // are left unchanged.
            HeadRigidbody.transform.position = _unstuckHeadStartPosition;
            HeadRigidbody.transform.rotation = _unstuckHeadStartRotation;
        }
    }
}
