using UnityEngine;

/// <summary>
/// A traffic car: it drives its route's points one after another at _velocity m/s, turning toward
/// the next one, and takes the next point once within _reachDistance of it.
/// </summary>
public class AICarScript : MonoBehaviour
{
	[SerializeField]
	private float _velocity = 10f;
	[SerializeField]
	private float _turnSpeed = 90f;
	[SerializeField]
	private float _reachDistance = 3f;

	private Transform _nextWaypoint;

	/// <summary>
	/// Starts at the route point pWayPoint, heading for the point after it.
	/// </summary>
	public void SetRoute(Transform pWayPoint)
	{
		transform.position = pWayPoint.position;
		_nextWaypoint = next(pWayPoint);
		transform.LookAt(_nextWaypoint);
	}

	void Update()
	{
		if (_nextWaypoint == null)
		{
			return;
		}
		Vector3 target = _nextWaypoint.position;
		target.y = transform.position.y;
		Vector3 direction = target - transform.position;
		if (direction.magnitude < _reachDistance)
		{
			_nextWaypoint = next(_nextWaypoint);
			return;
		}
		Quaternion look = Quaternion.LookRotation(direction);
		transform.rotation = Quaternion.RotateTowards(transform.rotation, look, _turnSpeed * Time.deltaTime);
		transform.position = Vector3.MoveTowards(transform.position, target, _velocity * Time.deltaTime);
	}

	private Transform next(Transform pWayPoint)
	{
		WayPoint wayPoint = pWayPoint.GetComponent<WayPoint>();
		return wayPoint != null ? wayPoint.GetNext() : pWayPoint;
	}
}
