/*
 * Handles collisions of a flail's ball. On contact it pushes a hit character or bitable object
 * along the ball's direction of travel, with a larger force for characters, and plays the matching
 * impact sound unless it is already playing. Damage to characters is credited to a FlailController
 * found in the scene at start, not to one taken from the ball's own hierarchy.
 */
using UnityEngine;

public class FlailBallController : MonoBehaviour
{
   private AudioSource _audioSourceImpactObject;
   private AudioSource _audioSourceImpactCharacter;
   
   private FlailController _parentFlail;
   private Rigidbody _rigidbody;

   private float _characterHitForce = 30f;
   private float _bitableObjectsHitForce = 5f;

   private void Start()
   {
      _rigidbody = GetComponent<Rigidbody>();
      // This takes the first active FlailController found anywhere in the scene.
      _parentFlail = FindObjectOfType<FlailController>();
      
      InitAudio();
   }

   private void OnCollisionEnter(Collision collision)
   {
      GameObject collidingGameObject = collision.collider.gameObject;
      AICharacterController characterController = HierarchyHelper.GetComponentInParents<AICharacterController>(collidingGameObject);
      // Unlike the character lookup, which walks up through the parents, a bitable object is found
      // only on the hit collider's own GameObject.
      SimpleBitableObjectController simpleBitableObject = collidingGameObject.GetComponent<SimpleBitableObjectController>();

      // A ball at rest normalizes to a zero vector, so it pushes with no force.
      Vector3 characterHitForceToApply = _rigidbody.velocity.normalized * _characterHitForce;
      Vector3 objectHitForceToApply = _rigidbody.velocity.normalized * _bitableObjectsHitForce;

      if (characterController != null)
      {
         characterController.TakeDamageFromRangeWeapon(characterHitForceToApply, collision.contacts[0].point, _parentFlail);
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

   private void InitAudio()
   {
      _audioSourceImpactObject = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
      _audioSourceImpactCharacter = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);

      _audioSourceImpactObject.clip = AudioManager.Instance.WEAPON_FLAIL_IMPACT_OBJECT;
      _audioSourceImpactCharacter.clip = AudioManager.Instance.WEAPON_FLAIL_IMPACT_CHARACTER;
   }
}
