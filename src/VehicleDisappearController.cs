/*
 * Deactivates a waypoint-following car's GameObject when the vehicle is more than 400 units from
 * the shark and reactivates it when the shark comes back in range, pausing this while the game is
 * paused or over. Nothing happens until Init supplies the vehicle and its controller.
 */
using UnityEngine;

public class VehicleDisappearController : MonoBehaviour
{
   protected Transform _sharkTransform;
   protected Transform _vehicleTransform;
   protected CarWaypointFollowController _carWaypoint;
   protected float _sharkDistanceDisappearTrigger = 400f;
   
   private void Start()
   {
      _sharkTransform = GameObject.FindGameObjectWithTag("SharkTransform").transform;
   }

   private void Update()
   {
      ManageDisappear();
   }

   public void Init(Transform vehicleTransform, CarWaypointFollowController carWaypoint)
   {
      _vehicleTransform = vehicleTransform;
      _carWaypoint = carWaypoint;
   }

   private void ManageDisappear()
   {
      if (!GameController.Instance.IsPaused 
         && !GameController.Instance.GameOver
         && _carWaypoint != null)
      {
         float distance = Vector3.Distance(_vehicleTransform.position, _sharkTransform.position);

         // At exactly 400 units neither branch runs, and checking the current state first avoids
         // calling SetActive every frame. Update only keeps running if this component is not on
         // the object being deactivated.
         if (_carWaypoint.isActiveAndEnabled
            && distance > _sharkDistanceDisappearTrigger)
         {
            _carWaypoint.gameObject.SetActive(false);
         }
         else if (!_carWaypoint.isActiveAndEnabled
            && distance < _sharkDistanceDisappearTrigger)
         {
            _carWaypoint.gameObject.SetActive(true);
         }
      }
   }
}
