/*
 * Turns a physics-driven sword into a spinning weapon. An attack request that passes the cooldown
 * plays a woosh, sets a spin flag and starts a timer coroutine, and FixedUpdate pushes the
 * rigidbody sideways on each physics step while the flag is set. The timer re-arms itself every
 * attack duration while the attack button is still held, and clears the flag once it is released.
 * Collisions push characters harder than bitable objects along the sword's direction of travel and
 * play the matching impact sound. Enabling detaches the sword from its parent, and DisableWeapon
 * reattaches it and resets the cooldown and spin.
 */
using System.Collections;
using UnityEngine;

public class BigSwordController : MeleeWeaponController
{
   private AudioSource _audioSourceWoosh;
   private AudioSource _audioSourceImpactObject;
   private AudioSource _audioSourceImpactCharacter;
   
   /// <summary>
   /// These are magnitudes only; the direction comes from the rigidbody's velocity at the moment of
   /// impact.
   /// </summary>
   private float _characterHitForce = 30f;
   private float _bitableObjectsHitForce = 5f;
   
   private float _attackSpinForce = 100f;
   private float _attackDuration = 1f;
   /// <summary>
   /// Measured from the last accepted attack with a strict comparison: an attack accepted at 5.0 s
   /// blocks new ones until Time.time is past 7.0 s.
   /// </summary>
   private float _attackCooldown = 2f;

   private bool _shouldSpin;
   private bool _attackButtonPressed;

   /// <summary>
   /// Zero at start and after DisableWeapon, so an attack is accepted as soon as Time.time exceeds
   /// the cooldown value.
   /// </summary>
   private float _lastTriggerAttackTime;

   private Rigidbody _rigidbody;

   private Coroutine _stopSpinCoroutine;
   private Transform _startParentTransform;

   private void Awake()
   {
      _rigidbody = GetComponent<Rigidbody>();
   }

   private void Start()
   {
      InitAudio();

   }

   private void OnCollisionEnter(Collision collision)
   {
      GameObject collidingGameObject = collision.collider.gameObject;
      // Both lookups walk up the hierarchy, and a character match wins: the object branch runs
      // only when no character is found.
      AICharacterController characterController = HierarchyHelper.GetComponentInParents<AICharacterController>(collidingGameObject);
      SimpleBitableObjectController simpleBitableObject = HierarchyHelper.GetComponentInParents<SimpleBitableObjectController>(collidingGameObject);

      // Normalizing keeps only the direction, so the push has the same strength at any speed, and
      // a sword at rest pushes with zero force.
      Vector3 characterHitForceToApply = _rigidbody.velocity.normalized * _characterHitForce;
      Vector3 objectHitForceToApply = _rigidbody.velocity.normalized * _bitableObjectsHitForce;

      if (characterController != null)
      {
         characterController.TakeDamageFromRangeWeapon(characterHitForceToApply, collision.contacts[0].point, this);
         // The isPlaying check keeps rapid repeated hits from restarting the clip each time.
         if (!_audioSourceImpactCharacter.isPlaying)
         {
            _audioSourceImpactCharacter.Play();
         }
      }
      else if (simpleBitableObject != null)
      {
         simpleBitableObject.TakeDamageFromRangeWeapon(objectHitForceToApply);
         if (!_audioSourceImpactObject.isPlaying)
         {
            _audioSourceImpactObject.Play();
         }
      }
   }

   private void OnEnable()
   {
      // The old parent is stored first so DisableWeapon can restore it; once unparented, the sword
      // moves in world space instead of following its former parent.
      _startParentTransform = transform.parent;
      transform.SetParent(null);
   }

   private void FixedUpdate()
   {
      ManageSpin();
   }

   public override void TriggerAttack()
   {
      if (Time.time - _lastTriggerAttackTime > _attackCooldown)
      {
         _lastTriggerAttackTime = Time.time;
         _attackButtonPressed = true;

         if (!_audioSourceWoosh.isPlaying)
         {
            _audioSourceWoosh.Play();
         }

         base.TriggerAttack();

         _shouldSpin = true;
         // Stopping the previous timer keeps a single timer alive, so the spin window always
         // counts from the latest accepted attack.
         if (_stopSpinCoroutine != null)
         {
            StopCoroutine(_stopSpinCoroutine);
         }

         _stopSpinCoroutine = StartCoroutine(StopSpinCoroutine());
      }
   }

   public override void StopAttack()
   {
      base.StopAttack();
      _attackButtonPressed = false;
   }

   public override void DisableWeapon()
   {
      // Clearing the timestamp lets the next attack after re-enabling skip the cooldown.
      _lastTriggerAttackTime = 0f;
      _attackButtonPressed = false;
      StopSpin();

      if (_startParentTransform != null)
      {
         transform.SetParent(_startParentTransform);
      }
      
      base.DisableWeapon();
   }

   /// <summary>
   /// After each attack duration the button is checked again: if it is held, another full wait is
   /// scheduled, so the spin ends on a whole multiple of the duration. With a 1 s duration and a
   /// release 2.4 s after the trigger, the spin stops at 3 s.
   /// </summary>
   private IEnumerator StopSpinCoroutine()
   {
      yield return new WaitForSeconds(_attackDuration);

      if (_attackButtonPressed)
      {
         _stopSpinCoroutine = StartCoroutine(StopSpinCoroutine());
      }
      else
      {
         StopSpin();
      }
   }

   private void StopSpin()
   {
      _shouldSpin = false;
   }

   private void ManageSpin()
   {
      if (_shouldSpin)
      {
         // The backward direction is flattened onto the ground plane and crossed with up, giving a
         // horizontal vector perpendicular to it. For forward (0,0,1) this yields (1,0,0). A sword
         // pointing straight up or down projects to zero and gets no push.
         Vector3 projectedOnPlaneForward = Vector3.ProjectOnPlane(-_rigidbody.transform.forward, Vector3.up).normalized;
         Vector3 rotateNinetyDirection = Vector3.Cross(projectedOnPlaneForward, Vector3.up).normalized;

         Vector3 spinForce = rotateNinetyDirection * _attackSpinForce;
         // This runs on every physics step while spinning, so the push builds up continuously
         // rather than acting as a single impulse.
         _rigidbody.AddForce(spinForce);
      }
   }

   private void InitAudio()
   {
      _audioSourceWoosh = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
      _audioSourceImpactObject = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
      _audioSourceImpactCharacter = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);

      _audioSourceWoosh.clip = AudioManager.Instance.WEAPON_SWORD_WOOSH;
      _audioSourceImpactObject.clip = AudioManager.Instance.WEAPON_SWORD_IMPACT_OBJECT;
      _audioSourceImpactCharacter.clip = AudioManager.Instance.WEAPON_SWORD_IMPACT_CHARACTER;
      
      _audioSourceWoosh.spatialBlend = 0f; // 100% 2D
      // Only the woosh is made 2D and quieter; both impact sources keep the settings the factory
      // gives them.
      _audioSourceWoosh.volume = 0.1f;
   }
}
