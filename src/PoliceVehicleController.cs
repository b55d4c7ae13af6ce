/*
 * Drives a police car sent to a reported location. After a short delay it is launched with a large
 * force, then it follows a NavMesh path corner by corner by moving a detached target transform
 * that CarAIControl steers toward. A successful path search also starts a timer; once it has run
 * out and the car is nearly stopped, cops are spawned at its pop positions and the car counts
 * itself as arrived. On the way, it reports shark sightings every frame while the shark is close,
 * and once its squad is out it destroys itself when the shark is far away. Explode halts the
 * siren, lights and navigation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Vehicles.Car;

public class PoliceVehicleController : MonoBehaviour
{
   protected AudioSource _audioSourceSiren;
   protected Transform _sharkTransform;
   protected CarAIControl _carAIControl;
   protected Rigidbody _rigidbody;
   protected NavMeshPath _navMeshPath;
   protected Vector3 _partialDestination;
   protected Vector3? _navDestination;
   protected int _currentPathCornerIndex;
   protected bool _reachedPartialDestination;
   protected bool _reachedFinalDestination;
   protected int _policeVehicleNavAgentTypeID;
   protected bool _squadInstantiated;
   /// <summary>
   /// In LaunchCoroutine this gives 25000 upward plus 500000 along the car's forward axis, applied
   /// on a single frame.
   /// </summary>
   protected float _launchForce = 25000f;
   protected float _launchDelay = 0.1f;
   /// <summary>
   /// This is the search radius used to snap the car, its target and the cop spawn points onto the
   /// NavMesh.
   /// </summary>
   protected float _navMeshCalculationDistanceErrorMargin = 500f;
   /// <summary>
   /// This distance is measured in 3D, so a height difference also counts.
   /// </summary>
   protected float _navReachedDistanceTrigger = 3f;
   protected float _carStoppedVelocityTrigger = 0.1f;
   protected float _squadInstantiateMinDelay = 2f;
   protected bool _canInstantiateSquad;
   protected float _minDistanceFromSharkToDestroy = 150f;
   protected bool _hasExploded;
   protected Coroutine _manageSirenLightCoroutine;

   public Transform TargetTransform;
   public List<Transform> CopPopPositions;

   [Header("Siren lights")]
   public MeshRenderer BlueGiroRenderer;
   public MeshRenderer RedGiroRenderer;
   public Material BlueGiroMaterialNormal;
   public Material RedGiroMaterialNormal;
   public Material BlueGiroMaterialLight;
   public Material RedGiroMaterialLight;
   
   protected float _sirenLightDelay = 0.35f;
   protected float _sharkVisionDistance = 150f;

   private void Awake()
   {
      // Init runs in Awake so the references and the detached target exist before Start launches
      // the coroutines.
      Init();
   }

   private void Start()
   {
      StartCoroutine(LaunchCoroutine());
      // The coroutine is kept so Explode can stop the light flashing at once.
      _manageSirenLightCoroutine = StartCoroutine(ManageSirenLight());

      InitAudio();

      if (!_audioSourceSiren.isPlaying)
      {
         _audioSourceSiren.Play();
      }
   }

   private void Update()
   {
      if (!GameController.Instance.IsPaused)
      {
         ManageMovement();
         ManageExitFromCar();
         ManageCentralReport();
         ManageDestroy();
      }
   }

   private void OnDestroy()
   {
      // The target was unparented in Init, so it would outlive the car unless it is destroyed
      // here.
      if (TargetTransform != null)
      {
         Destroy(TargetTransform.gameObject);
      }
   }

   public void SetMurderDestination(Vector3 worldPosition)
   {
      FindPath(worldPosition);
   }

   public void Explode()
   {
      StopCoroutine(_manageSirenLightCoroutine);
      _hasExploded = true;
      _carAIControl.SetTarget(null);
      _navDestination = null;
      _navMeshPath = null;
      _currentPathCornerIndex = 0;

      if (_audioSourceSiren.isPlaying)
      {
         _audioSourceSiren.Stop();
      }

      if (!_squadInstantiated)
      {
         // A car destroyed before its squad comes out declares a murder at its own spot, passing
         // its cop count, and still counts as arrived. The flag then blocks a later squad spawn
         // and lets ManageDestroy remove the car.
         PoliceManager.Instance.DeclareMurder(null, transform.position, CopPopPositions.Count);
         PoliceManager.Instance.NbVehiclesArrivedAtLocation++;
         _squadInstantiated = true;
      }
   }

   protected void Init()
   {
      _sharkTransform = GameObject.FindGameObjectWithTag("SharkTransform").transform;
      _rigidbody = GetComponent<Rigidbody>();
      _carAIControl = GetComponent<CarAIControl>();
      _policeVehicleNavAgentTypeID = GetComponent<NavMeshAgent>().agentTypeID;

      // Once detached, the target can be placed on path corners without moving along with the car.
      TargetTransform.SetParent(null);
   }

   protected void ManageMovement()
   {
      // Nothing moves the car until FindPath succeeds, and FindPath sets the partial flag so the
      // first pass here picks corner 0.
      if (_navDestination != null && !_reachedFinalDestination && _navMeshPath != null)
      {
         if (_reachedPartialDestination)
         {
            // For a path of three corners, corners 0, 1 and 2 are targeted in turn, each once the
            // car is within 3 units of the previous one. When the index reaches 3, the route is
            // finished and the steering target is cleared.
            if (_currentPathCornerIndex < _navMeshPath.corners.Length)
            {
               _partialDestination = _navMeshPath.corners[_currentPathCornerIndex];
               _currentPathCornerIndex++;

               _reachedPartialDestination = false;
               TargetTransform.position = _partialDestination;
               _carAIControl.SetTarget(TargetTransform);
            }
            else
            {
               _reachedFinalDestination = true;
               _carAIControl.SetTarget(null);
            }
         }
         else if (Vector3.Distance(transform.position, _partialDestination) < _navReachedDistanceTrigger)
         {
            _reachedPartialDestination = true;
         }
      }
   }

   protected void ManageExitFromCar()
   {
      // The car must both have waited out the delay started by FindPath and be almost stationary
      // (below 0.1), so a car never given a destination spawns no squad here.
      if (_canInstantiateSquad)
      {
         if (_rigidbody.velocity.magnitude < _carStoppedVelocityTrigger 
            && !_squadInstantiated)
         {
            InstantiatePoliceSquad();
         }
      }
   }

   protected bool FindPath(Vector3 idealTarget)
   {
      StartCoroutine(TriggerCanInstantiateSquad());

      Vector3 idealSource = Vector3.zero;
      Vector3 idealDestination = Vector3.zero;
      bool hasFoundPath = false;

      // Both the car's position and the target are snapped to the nearest NavMesh point within 500
      // units; if either snap fails, no path is calculated and false is returned.
      if (NavMesh.SamplePosition(transform.position, out var sourceHit, _navMeshCalculationDistanceErrorMargin, NavMesh.AllAreas))
      {
         idealSource = sourceHit.position;
         if (NavMesh.SamplePosition(idealTarget, out NavMeshHit destinationHit, _navMeshCalculationDistanceErrorMargin, NavMesh.AllAreas))
         {
            idealDestination = destinationHit.position;

            _navMeshPath = new NavMeshPath();
            NavMeshQueryFilter navMeshFilter = new NavMeshQueryFilter();
            // The car's own NavMeshAgent type is used so the path fits that agent's settings.
            navMeshFilter.agentTypeID = _policeVehicleNavAgentTypeID;
            navMeshFilter.areaMask = NavMesh.AllAreas;
            // CalculatePath also returns true for a partial path, so the route may end short of
            // the requested point.
            if (NavMesh.CalculatePath(idealSource, idealDestination, navMeshFilter, _navMeshPath))
            {
               hasFoundPath = true;
               _navDestination = idealDestination;
               _reachedPartialDestination = true;
               _reachedFinalDestination = false;
            }
         }
      }
      return hasFoundPath;
   }

   protected void ManageDestroy()
   {
      // The car is removed only after its squad is out and the shark is more than 150 units away.
      if (_squadInstantiated)
      {
         float distance = Vector3.Distance(_sharkTransform.position, transform.position);
         if (distance > _minDistanceFromSharkToDestroy)
         {
            Destroy(gameObject);
         }
      }
   }

   protected void InstantiatePoliceSquad()
   {
      if (_audioSourceSiren.isPlaying)
      {
         _audioSourceSiren.Stop();
      }

      _carAIControl.SetTarget(null);
      _navDestination = null;
      _navMeshPath = null;
      _currentPathCornerIndex = 0;

      // Each cop spawns at the NavMesh point nearest to its pop position; a position with no
      // NavMesh within 500 units spawns nobody.
      foreach (Transform pop in CopPopPositions)
      {
         GameObject copPrefab = PoliceManager.Instance.GetRandomCopPrefab();
         if (NavMesh.SamplePosition(pop.position, out var popHit, _navMeshCalculationDistanceErrorMargin, NavMesh.AllAreas))
         {
            Instantiate(copPrefab, popHit.position, new Quaternion());
         }
      }

      // Setting this stops the spawning check and the sighting reports and lets ManageDestroy
      // start checking.
      _squadInstantiated = true;
      PoliceManager.Instance.ReportSharkVision();
      PoliceManager.Instance.NbVehiclesArrivedAtLocation++;
   }

   protected IEnumerator LaunchCoroutine()
   {
      yield return new WaitForSeconds(_launchDelay);
      _rigidbody.AddForce(Vector3.up * _launchForce + transform.forward * _launchForce * 20f);
   }

   protected IEnumerator TriggerCanInstantiateSquad()
   {
      yield return new WaitForSeconds(_squadInstantiateMinDelay);
      _canInstantiateSquad = true;
   }
   
   protected IEnumerator ManageSirenLight()
   {
      // One blue-then-red cycle lasts 0.7 s, and the explode flag is checked only between cycles.
      while (!_hasExploded)
      {
         BlueGiroRenderer.material = BlueGiroMaterialLight;
         RedGiroRenderer.material = RedGiroMaterialNormal;
         yield return new WaitForSeconds(_sirenLightDelay);

         BlueGiroRenderer.material = BlueGiroMaterialNormal;
         RedGiroRenderer.material = RedGiroMaterialLight;
         yield return new WaitForSeconds(_sirenLightDelay);
      }
   }

   private void ManageCentralReport()
   {
      // While the car is still intact and its squad is not yet out, a sighting is reported every
      // frame the shark is within 150 units.
      if (!_hasExploded && !_squadInstantiated)
      {
         float distance = Vector3.Distance(_sharkTransform.position, transform.position);
         if (distance < _sharkVisionDistance)
         {
            PoliceManager.Instance.ReportSharkVision();
         }
      }
   }
   
   
   protected void InitAudio()
   {
      _audioSourceSiren = AudioSourceFactory.Instance.CreateFXAudioSource(gameObject);
      _audioSourceSiren.clip = AudioManager.Instance.COP_CAR_ALARM;
      // The siren loops until Explode or the squad spawn stops it.
      _audioSourceSiren.loop = true;
   }
}
