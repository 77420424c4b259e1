using UnityEngine;

/// <summary>
/// Velocity challenge: counts the seconds the player's car goes at _minSpeed km/h or faster while
/// the challenge runs; each whole second pays 150 coins at the end.
/// </summary>
public class MissionVelocity : MonoBehaviour
{
	[SerializeField]
	private float _minSpeed = 100f;

	private float _timeOverMinSpeed;
	private Mission _mission;

	void Start()
	{
		_mission = GetComponent<Mission>();
	}

	void Update()
	{
		if (_mission == null || !_mission.Initated || _mission.Finished)
		{
			return;
		}
		CarController car = Game.Instance.CarController;
		if (car != null && car.VeloKmh >= _minSpeed)
		{
			_timeOverMinSpeed += Time.deltaTime;
		}
	}

	public float getTimeOverMinSpeed()
	{
		return _timeOverMinSpeed;
	}
}
