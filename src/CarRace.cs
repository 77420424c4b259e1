using UnityEngine;

/// <summary>
/// The AI driver of a race opponent: once the race has started it drives its car round the race
/// waypoints through the car's controls, steering toward the next waypoint and easing off the
/// throttle in sharp turns.
/// </summary>
public class CarRace : MonoBehaviour
{
	[SerializeField]
	private float _reachDistance = 15f;

	private CarController _car;
	private RaceCarWayPoints _waypoints;
	private int _nextWaypoint;

	public void Init(RaceCarWayPoints pWaypoints)
	{
		_car = GetComponent<CarController>();
		_waypoints = pWaypoints;
		_nextWaypoint = 0;
	}

	void Update()
	{
		if (_car == null || _waypoints == null || _waypoints.GetWaypointCount() == 0)
		{
			return;
		}
		ControlsManager.CarControls controls = _car.Controls;
		Mission mission = Game.Instance.MissionManager.MissionInstance;
		if (controls == null)
		{
			return;
		}
		if (mission == null || !mission.Initated || mission.Finished)
		{
			controls.throttleInput = 0;
			controls.brakeInput = mission != null && mission.Finished ? 1 : 0;
			controls.steerInput = 0;
			return;
		}
		Transform target = _waypoints.GetWaypoint(_nextWaypoint);
		Vector3 direction = target.position - transform.position;
		direction.y = 0;
		if (direction.magnitude < _reachDistance)
		{
			_nextWaypoint = (_nextWaypoint + 1) % _waypoints.GetWaypointCount();
			return;
		}
		Vector3 forward = new Vector3(transform.forward.x, 0, transform.forward.z);
		float angle = Vector3.SignedAngle(forward, direction, Vector3.up);
		controls.steerInput = Mathf.Clamp(angle / 30f, -1, 1);
		controls.throttleInput = Mathf.Abs(angle) > 60 ? 0.4f : 1f;
		controls.brakeInput = 0;
	}
}
