/*
 * Drives a civilian character that walks a looping waypoint route, or back to its spawn point,
 * flees from the shark when panicking, and turns into a physics ragdoll when hit, shot, bitten or
 * drowned. Each unpaused frame, Update runs behaviour, animation and drowning checks. To flee, the
 * character picks a flat target away from the shark, turns sideways if that target lies over water
 * or nothing, and hands the resulting NavMesh path to the agent. Ragdoll activation disables the
 * agent and animator, makes every child rigidbody dynamic, and pays out coins, a murder report and
 * a kill declaration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AICharacterController : MonoBehaviour,IWaterCompatible,IBiteCompatible,ICoinCompatible
{
	protected float _sharkDistancePanicTrigger = 60; // Distance from which it will run
	protected float _runTargetDistance = 5; // How far ahead it runs for
	protected float _minimumRunDuration = 5; // How long to run for at least
	protected float _walkSpeed = 1;
	protected float _runSpeed = 7;
	
	protected float _collisionEnhancerCoeff = 100; // How strong is the knockback from collision (recommended value is from 1 to 10000)
	
	protected float _waterDrag = 0.8f; // How much the body slows after drowning 
	
	/// <summary>
	/// How close the agent's remaining distance must get to a waypoint before the next waypoint is
	/// picked.
	/// </summary>
	protected float _checkpointDistanceError = 0.2f;
	
	
	protected Animator _animator;

	/// <summary>
	/// Every Rigidbody under this character, filled in InitReferences; index 0 serves as the body
	/// pivot for bites, shots and the disappear controller.
	/// </summary>
	protected List<Rigidbody> _ragdollRigidbodies;

	protected NavMeshAgent _navMeshAgent;
	
	protected Transform _sharkTransform;
	
	protected Vector3 _startPosition;

	protected Coroutine _walkInSecondsCoroutine;

	/// <summary>
	/// Set once a delayed return to walking is scheduled, so ManageBehaviour starts only one
	/// WalkInSecondsCoroutine; Run clears it.
	/// </summary>
	protected bool _walkModeTriggered;
	
	/// <summary>
	/// True while a flee path is set; a new flee path is computed only when none is set or the
	/// character is within 20 units of _runDestination, the last corner of the current path.
	/// </summary>
	protected bool _hasRunDestination;
	
	protected Vector3 _runDestination;	
	
	protected NavMeshPath _navMeshPath;
	
	protected bool _isRunning;

	protected bool _isUnderwater;

	/// <summary>
	/// Y of the water surface, read once at start and used by CheckDrowning.
	/// </summary>
	protected float _waterLevel;
	
	public bool RagdollEnabled;
	
	public Transform HipsTransform;

	[Header("Follow Path")]
	public Transform PathParent;
	
	public Transform StartWaypoint;
	
	/// <summary>
	/// Waypoints in loop order starting at StartWaypoint; each pick takes the front and puts it
	/// back at the end, so the route cycles.
	/// </summary>
	protected Queue<Transform> _pathToFollow; // Path to follow
	
	protected bool _isMale;

	/// <summary>
	/// Makes the body-biting achievement fire only on this character's first bite.
	/// </summary>
	protected bool _alreadyBittenOnce;

	/// <summary>
	/// Set when a corpse removal timer expires while the body is still held in a bite, so the
	/// police ReleaseBite restarts the timer.
	/// </summary>
	protected bool _shouldDestroyAfterBiteRelease;
	
	protected int _coinsEarned = 50;

	public bool IsPanicking;
	
	protected AudioSource _audioSourceFear;

	protected AudioSource _audioSourceDie;
	
	/// <summary>
	/// True while PlayFearInRandomSeconds waits out its delay, so Run does not queue a second fear
	/// clip.
	/// </summary>
	protected bool _fearAudioWaiting;

	protected float _maximumFearAudioDelay = 3f;
	
	public bool IsBeingBitten;
	
	#region Unity Functions

	protected virtual void Start()
	{
		InitReferences();

		InitRagdollState();

		InitNavAgent();

		InitFollowPath();

		InitWaterLevel();

		InitSex();

		// InitAudio picks clips by _isMale, so InitSex has to run before it.
		InitAudio();
		
		InitDisappearController();
	}

	protected virtual void Update()
	{
		if(!GameController.Instance.IsPaused)
		{
			ManageBehaviour();
			ManageAnimations();
			CheckDrowning();
		}
	}

	#endregion

	#region Bite Functions

	public Transform GetBitePivot() // Returns the pivot transform for shark bite interaction 
	{
		return _ragdollRigidbodies[0].transform;
	}
	
	
	/// <summary>
	/// Forces a ragdoll if the body is still animated, which also counts the kill. It then turns
	/// every ragdoll collider into a trigger so the carried limbs stop colliding, and pins the
	/// pivot part at the mouth plus objectOffset.
	/// </summary>
	public void BeBitten(Transform mouthTransform,Vector3 objectOffset)
	{
		// Detaching from any parent keeps a moving parent from dragging the ragdoll along.
		transform.parent = null;
		
		if(!RagdollEnabled)
		{
			ActivateRagdoll(0,true);
		}

		foreach(Rigidbody rb in _ragdollRigidbodies)
		{
			rb.gameObject.GetComponent<Collider>().isTrigger = true;
		}
		
		AICharacterRagdollPartController ragdollPartController = _ragdollRigidbodies[0].GetComponent<AICharacterRagdollPartController>();
		ragdollPartController.AttachToBitingBody(mouthTransform,objectOffset);
		
		BloodSplatterPoolController.Instance.InstantiateElement(mouthTransform.position,mouthTransform.forward);

		IsBeingBitten = true;

		if(!_alreadyBittenOnce)
		{
			_alreadyBittenOnce = true;
			SteamAchievementsManager.Instance.DeclareBodyBiting();
		}
	}
	
	
	/// <summary>
	/// Reverses BeBitten: the pivot returns to its former parent and becomes dynamic, and colliders
	/// become solid again; the ragdoll stays enabled.
	/// </summary>
	public virtual void ReleaseBite()
	{
		AICharacterRagdollPartController ragdollPartController = _ragdollRigidbodies[0].GetComponent<AICharacterRagdollPartController>();
		ragdollPartController.DetachFromBitingBody();

		foreach(Rigidbody rb in _ragdollRigidbodies)
		{
			rb.gameObject.GetComponent<Collider>().isTrigger = false;
		}

		IsBeingBitten = false;
	}

	#endregion

	#region Public Functions

	/// <summary>
	/// The impact speed becomes the damage passed to ActivateRagdoll. Every part then gets the
	/// relative velocity scaled by _collisionEnhancerCoeff, so a 3 unit/s hit with coefficient 100
	/// adds a force of magnitude 300 to each rigidbody.
	/// </summary>
	public void ReceiveCollisionFromRagdollPart(Vector3 collisionForce,WeaponController weapon)
	{
		ActivateRagdoll(collisionForce.magnitude,false,weapon);
		foreach(Rigidbody rb in _ragdollRigidbodies)
		{
			rb.AddForce(collisionForce*_collisionEnhancerCoeff);
		}
	} // Apply repulsion from ragdoll collision 
	
	/// <summary>
	/// With gravity off and drag on for every part, the body floats and slows instead of falling.
	/// It also marks the character for the drowning check.
	/// </summary>
	public void EnterWater()
	{
		_isUnderwater = true;
		foreach(Rigidbody rb in _ragdollRigidbodies)
		{
			rb.useGravity = false;
			rb.drag = _waterDrag;
		}
		
		WaterSplashPoolController.Instance.InstantiateElement(HipsTransform.position);
	}

	public void ExitWater()
	{
		_isUnderwater = false;
		foreach(Rigidbody rb in _ragdollRigidbodies)
		{
			rb.useGravity = true;
			rb.drag = 0;
		}
		
		WaterSplashPoolController.Instance.InstantiateElement(HipsTransform.position);
	}

	/// <summary>
	/// The impulse magnitude is the damage, and the impulse itself is applied to the pivot part
	/// alone.
	/// </summary>
	public void TakeDamageFromRangeWeapon(Vector3 damageForce,Vector3 worldImpactPoint,WeaponController weapon)
	{
		if(!RagdollEnabled)
		{
			ActivateRagdoll(damageForce.magnitude,false,weapon);
		}
		
		BloodSplatterPoolController.Instance.InstantiateElement(worldImpactPoint,damageForce.normalized);
		_ragdollRigidbodies[0].AddForce(damageForce,ForceMode.Impulse);
	}
	
	#endregion

	#region Init

	protected void InitDisappearController()
	{
		if(GetComponent<AIPoliceCharacterController>() == null) // Police characters can't disappear
		{
			// Created as a separate scene object rather than a child, so it keeps updating after
			// this character is deactivated and can switch it back on.
			AICharacterDisappearController disappearController = new GameObject().AddComponent<AICharacterDisappearController>();
			disappearController.gameObject.name = $"DisappearController_{gameObject.name}";
			disappearController.Init(_ragdollRigidbodies[0].transform,this);
		}
	}

	protected void InitRagdollState()
	{
		DeactivateRagdoll();
	}

	protected virtual void InitReferences()
	{
		_animator = GetComponent<Animator>();
		_ragdollRigidbodies = new List<Rigidbody>();
		_ragdollRigidbodies.AddRange(GetComponentsInChildren<Rigidbody>());
		_navMeshAgent = GetComponent<NavMeshAgent>();
		// Needs a scene object tagged SharkTransform; FindGameObjectWithTag returns null when none
		// exists, and reading .transform then throws.
		_sharkTransform = GameObject.FindGameObjectWithTag("SharkTransform").transform;
	}

	protected void InitNavAgent()
	{
		// The spawn position is the walk destination when no path is configured.
		_startPosition = transform.position;
	}

	/// <summary>
	/// Rotates PathParent's children so the queue starts at StartWaypoint and wraps to the earlier
	/// ones; children A, B, C, D with start C give C, D, A, B. StartWaypoint has to be one of those
	/// children.
	/// </summary>
	protected void InitFollowPath()
	{
		if(PathParent != null && StartWaypoint!= null)
		{
			_pathToFollow = new Queue<Transform>();
			List<Transform> pathOrdered = new List<Transform>();
			foreach(Transform child in PathParent)
			{
				pathOrdered.Add(child);
			}

			int startIndex = pathOrdered.IndexOf(StartWaypoint);
			for(int i = startIndex; i < pathOrdered.Count; i++)
			{
				_pathToFollow.Enqueue(pathOrdered[i]);
			}
			
			if(startIndex>0)
			{
				for(int i = 0; i < startIndex; i++)
				{
					_pathToFollow.Enqueue(pathOrdered[i]);
				}
			}
		}

		// Runs even without a path, so characters without a route head for their start position.
		ActivateWalkMode();
	}
	


	protected void InitWaterLevel()
	{
		// The first LowPolyWater found in the scene sets the one water level for this character.
		_waterLevel = FindObjectOfType<LowPolyWater>().transform.position.y;
	}


	protected void InitSex()
	{
		// "women" is excluded first because it also contains "men"; names that match neither word
		// count as female.
		_isMale = !gameObject.name.ToLower().Contains("women") && (gameObject.name.ToLower().Contains("homme") || gameObject.name.ToLower().Contains("men"));
	}
	
	
	#endregion
	/// <summary>
	/// In this class every call makes the ragdoll live, whatever the damage is; the police override
	/// uses the damage and the force flag. Fear audio is stopped and any pending delayed scream
	/// cancelled before the death clip plays.
	/// </summary>
	protected virtual void ActivateRagdoll(float damage,bool forceRagdollActivation = false, WeaponController weaponUsed = null)
	{
		_fearAudioWaiting = false;
		if(_audioSourceFear.isPlaying)
		{
			_audioSourceFear.Stop();
		}

		if(!_audioSourceDie.isPlaying)
		{
			_audioSourceDie.Play();
		}
		
		transform.parent = null;
		if(_navMeshAgent!=null)
		{
			_navMeshAgent.enabled = false;
		}
		_animator.enabled = false;

		foreach(Rigidbody rb in _ragdollRigidbodies)
		{
			rb.isKinematic = false;
		}

		RagdollEnabled = true;
		
		// Coins, the murder report and the kill declaration fire on every call, so the callers
		// here check RagdollEnabled or rely on a caller that does.
		TriggerCoinEarning();
		
		PoliceManager.Instance.DeclareMurder(this, transform.position);
		SteamAchievementsManager.Instance.DeclareKill(this, weaponUsed);
	}

	/// <summary>
	/// Reverses ActivateRagdoll without the rewards: kinematic parts follow the animator again and
	/// the agent resumes.
	/// </summary>
	protected void DeactivateRagdoll()
	{
		foreach(Rigidbody rb in _ragdollRigidbodies)
		{
			rb.isKinematic = true;
		}
        _animator.enabled = true;
		if(_navMeshAgent!=null)
		{
			_navMeshAgent.enabled = true;
        }

		RagdollEnabled = false;
	}

	protected void ManageAnimations()
	{
		if(_navMeshAgent!= null)
		{
			// The speed parameter follows the agent's actual velocity rather than its set speed,
			// so the animation slows at corners and stops.
			_animator.SetFloat("speed",_navMeshAgent.velocity.magnitude);
		}
	}

	protected void Run()
	{
		_walkModeTriggered = false;
		if(_navMeshAgent!= null)
		{
			_navMeshAgent.speed = _runSpeed;
		}
		_isRunning = true;

		// Only a panicking character screams, and only when no scream is pending or playing.
		if(IsPanicking && _audioSourceFear!=null && !_fearAudioWaiting && !_audioSourceFear.isPlaying)
		{
			StartCoroutine(PlayFearInRandomSeconds());
		}
	}

	protected void Walk()
	{
		if(_navMeshAgent!= null)
		{
			_navMeshAgent.speed = _walkSpeed;
		}
		_isRunning = false;

		if(_audioSourceFear!=null && _audioSourceFear.isPlaying)
		{
			_fearAudioWaiting = false;
			_audioSourceFear.Stop();
		}
	}
	
	/// <summary>
	/// While alive, each frame takes one of three cases. The character flees when panicking within
	/// trigger range with no active flee path or within 20 units of its end. It schedules a return
	/// to walking once the shark is beyond range. Otherwise it advances the waypoint loop when the
	/// current point is reached.
	/// </summary>
	protected virtual void ManageBehaviour()
	{
		if(!RagdollEnabled)
		{
			float sharkDistance = Vector3.Distance(transform.position,_sharkTransform.position);
		
			if(IsPanicking && sharkDistance<_sharkDistancePanicTrigger && (!_hasRunDestination || Vector3.Distance(transform.position,_runDestination) < 20))
			{
				// Fleeing cancels a pending return to walking; Run clears _walkModeTriggered, so
				// the timer is scheduled again once the shark is out of range.
				if(_walkInSecondsCoroutine!= null)
				{
					StopCoroutine(_walkInSecondsCoroutine);
					_walkInSecondsCoroutine = null;
				}
				// A flat direction straight away from the shark; a shark 10 units west gives a
				// target _runTargetDistance (5) units east.
				Vector3 runDirection = (transform.position-_sharkTransform.position).normalized;
				runDirection.y = 0;

				Vector3 idealTarget = transform.position + runDirection*_runTargetDistance;

				bool hasTargetPath = FindPath(idealTarget);
				
				if(hasTargetPath)
				{
					RaycastHit hit;
					// Casts 200 units down from 100 units above the target to find what lies under
					// it.
					bool isValidTarget = Physics.Raycast(idealTarget+new Vector3(0,100,0),Vector3.down,out hit,200f);

					// Over water or nothing, the character runs perpendicular to the
					// shark-to-target line instead, at the same distance.
					if(!isValidTarget || isValidTarget && hit.collider.gameObject.CompareTag("Water"))
					{
						Vector3 directionToShark = idealTarget - _sharkTransform.position;
						directionToShark.y = 0;
						runDirection = Vector3.Cross(directionToShark,Vector3.up).normalized;
						
						idealTarget = transform.position + runDirection*_runTargetDistance;
						hasTargetPath = FindPath(idealTarget);
					}
				}
				
				Run();
				if(_navMeshAgent!=null && hasTargetPath)
				{
					// Invalid paths are not applied, and the agent keeps its previous destination.
					if(_navMeshPath.status == NavMeshPathStatus.PathComplete || _navMeshPath.status ==  NavMeshPathStatus.PathPartial)
					{
						_navMeshAgent.SetPath(_navMeshPath);
						
						_hasRunDestination = true;
					}
				}
			}
			else if(sharkDistance>_sharkDistancePanicTrigger && !_walkModeTriggered)
			{
				_walkModeTriggered = true;
				_walkInSecondsCoroutine = StartCoroutine(WalkInSecondsCoroutine());
			}
			else if(_pathToFollow != null && _navMeshAgent.remainingDistance <= _checkpointDistanceError)
			{
				PickNextPathPoint();
			}
		}
	}

	/// <summary>
	/// If the agent cannot path to idealTarget, it retries toward the nearest Walkable NavMesh edge
	/// and returns false only when both attempts fail. On success, _runDestination becomes the last
	/// path corner, which ManageBehaviour uses to decide when to repath.
	/// </summary>
	protected bool FindPath(Vector3 idealTarget)
	{
		bool hasPath = true;
		
		_navMeshPath = new NavMeshPath();
		NavMeshHit hit;

		if(!_navMeshAgent.CalculatePath(idealTarget,_navMeshPath))
 		{
			if(NavMesh.FindClosestEdge(idealTarget,out hit,NavMesh.GetAreaFromName("Walkable")))
			 {
				if(!_navMeshAgent.CalculatePath(hit.position,_navMeshPath))
				{
					hasPath = false;
				}
			 }
			else 
			{
				hasPath = false;
					
			}
        }

        if (hasPath)
        {
	        _runDestination = _navMeshPath.corners[_navMeshPath.corners.Length-1];
        }

        return hasPath;
	}
	
	/// <summary>
	/// Keeps the character running for _minimumRunDuration seconds after the shark leaves range.
	/// </summary>
	protected IEnumerator WalkInSecondsCoroutine()
	{
		yield return new WaitForSeconds(_minimumRunDuration);
		ActivateWalkMode();
	}

	/// <summary>
	/// Clears the flee flag and slows to walk speed, then either resumes the waypoint loop when the
	/// current point is reached or heads back to the start position; the agent part is skipped
	/// while the agent is disabled, as after ragdoll activation.
	/// </summary>
	protected void ActivateWalkMode()
	{
		_hasRunDestination = false;
		Walk();
		if(_navMeshAgent!= null && _navMeshAgent.enabled)
		{
			if(_pathToFollow != null)
			{
				if(_navMeshAgent.remainingDistance <= _checkpointDistanceError)
				{
					PickNextPathPoint();
				}
			}
			else 
			{
				_navMeshAgent.SetDestination(_startPosition);	
			}
		}		
	}

	/// <summary>
	/// The dequeued waypoint is put back at the end so the route loops.
	/// </summary>
	protected void PickNextPathPoint()
	{
		Transform newTarget = _pathToFollow.Dequeue();
		_navMeshAgent.SetDestination(newTarget.position);
		_pathToFollow.Enqueue(newTarget);
	}

	/// <summary>
	/// A living character in water drowns once its root is more than one agent height below the
	/// surface; with water at 0 and height 2, it drowns below y = -2. Characters without an agent
	/// never drown here.
	/// </summary>
	protected void CheckDrowning()
	{
		if(_isUnderwater && _navMeshAgent!=null && !RagdollEnabled)
		{
			if(transform.position.y<_waterLevel-_navMeshAgent.height)
			{
				ActivateRagdoll(0,true);
			}
		}
	}

	public void TriggerCoinEarning()
	{
		CoinsController.Instance.EarnCoins(_coinsEarned);
	}

	/// <summary>
	/// Both sources are created on this object, and the clip choice depends on _isMale.
	/// </summary>
	protected virtual void InitAudio()
	{
		_audioSourceFear = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
		_audioSourceFear.clip = _isMale ? AudioManager.Instance.CHARACTERS_FEAR_MALE : AudioManager.Instance.CHARACTERS_FEAR_FEMALE;
		_audioSourceFear.volume = 0.5f;
		
		_audioSourceDie = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
		_audioSourceDie.clip = _isMale ? AudioManager.Instance.CHARACTERS_DIE_MALE : AudioManager.Instance.CHARACTERS_DIE_FEMALE;
		_audioSourceDie.volume = 0.5f;
	}

	/// <summary>
	/// Waits a random 0 to _maximumFearAudioDelay seconds so panicking characters start screaming
	/// at different moments, and stays silent if the character died during the wait.
	/// </summary>
	protected IEnumerator PlayFearInRandomSeconds()
	{
		_fearAudioWaiting = true;
		float randomDelay = UnityEngine.Random.Range(0.0f, _maximumFearAudioDelay);
		yield return new WaitForSeconds(randomDelay);
		_fearAudioWaiting = false;

		if(!RagdollEnabled && !_audioSourceFear.isPlaying)
		{
			_audioSourceFear.Play();
		}
	}
}
