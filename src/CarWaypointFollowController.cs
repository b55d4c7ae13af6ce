/*
 * Steers an AI car around a loop of waypoints taken from the children of a parent transform,
 * beginning at a chosen start waypoint. Start queues the waypoints once in rotated order. Each
 * time the car comes within the trigger distance of its current target, the next waypoint is
 * dequeued, set as the AI target and put back at the end, so the loop repeats. Explode clears both
 * the target and the queue, so no further retargeting happens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

[RequireComponent(typeof (CarAIControl))]
public class CarWaypointFollowController : MonoBehaviour
{
    private Vector3 _currentTarget;
	public Transform WaypointsParent;
    private Queue<Transform> _waypointsQueue;
    private CarAIControl _carAIControl;

    private float _waypointTriggerDistance = 5f;

    public Transform StartWaypoint;

    // Use this for initialization
    void Start()
    {
        _carAIControl = GetComponent<CarAIControl>();
        _waypointsQueue = new Queue<Transform>();
        List<Transform> allWaypoints = new List<Transform>();
        foreach (Transform wayPoint in WaypointsParent)
        {
            allWaypoints.Add(wayPoint);
        }
        // Rotation example: with five children and StartWaypoint at index 2, the queue becomes 2,
        // 3, 4, 0, 1.
        int startIndex = allWaypoints.IndexOf(StartWaypoint);
        for (int i = startIndex; i < allWaypoints.Count; i++)
        {
            _waypointsQueue.Enqueue(allWaypoints[i]);
        }
        if (startIndex > 0)
        {
            for (int i = 0; i < startIndex; i++)
            {
                _waypointsQueue.Enqueue(allWaypoints[i]);
            }
        }
        GetNextWaypoint();
        InitDisappearController();
    }

    void Update()
    {
        if (Vector3.Distance(transform.position, _currentTarget) < _waypointTriggerDistance)
        {
            GetNextWaypoint();
        }

    }

    public void Explode()
    {
        _carAIControl.SetTarget(null);
        _waypointsQueue.Clear();
    }

    private void GetNextWaypoint()
    {
        if (_waypointsQueue.Count > 0)
        {
            Transform wayPoint = _waypointsQueue.Dequeue();
            _currentTarget = wayPoint.position;
            // Re-enqueuing the waypoint keeps it in the cycle for the next lap.
            _waypointsQueue.Enqueue(wayPoint);
            _carAIControl.SetTarget(wayPoint);
        }
    }

    private void InitDisappearController()
    {
        // The disappear controller lives on its own new GameObject, named after this car.
        VehicleDisappearController disappearController = new GameObject().AddComponent<VehicleDisappearController>();
        disappearController.gameObject.name = "VehicleDisappearController_" + gameObject.name;
        disappearController.Init(transform, this);
    }
}
