using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the traffic around the player's car: every _checkTime seconds the cars farther than
/// _maxRadius go, and while there are fewer than _maxCars one more starts on the route of a spawn
/// point that SpawnPointHandler picks around the player.
/// </summary>
public class IaCarList : MonoBehaviour
{
	[SerializeField]
	private GameObject _iaCarPrefab;
	[SerializeField]
	private int _maxCars = 8;
	[SerializeField]
	private float _maxRadius = 300f;
	[SerializeField]
	private float _minRadius = 80f;
	[SerializeField]
	private float _checkTime = 1f;

	private SpawnPointHandler _spawnPoints;
	private List<AICarScript> _cars = new List<AICarScript>();
	private float _timer;

	public List<AICarScript> Cars
	{
		get { return _cars; }
	}

	void Start()
	{
		_spawnPoints = FindObjectOfType<SpawnPointHandler>();
	}

	void Update()
	{
		_timer += Time.deltaTime;
		GameObject car = Game.Instance.CarGameObject;
		if (_timer < _checkTime || car == null || _spawnPoints == null || _iaCarPrefab == null)
		{
			return;
		}
		_timer = 0;
		_cars.RemoveAll(c => c == null);
		foreach (AICarScript iaCar in _cars.ToArray())
		{
			if (Vector3.Distance(iaCar.transform.position, car.transform.position) > _maxRadius)
			{
				_cars.Remove(iaCar);
				Destroy(iaCar.gameObject);
			}
		}
		if (_cars.Count < _maxCars)
		{
			SpawnPoint point = _spawnPoints.GetSpawneableInRadius(car, _maxRadius, _minRadius);
			if (point != null)
			{
				Transform wayPoint;
				point.GetNewRoute(out wayPoint);
				GameObject newCar = Instantiate(_iaCarPrefab, point.transform.position, point.transform.rotation);
				AICarScript iaCar = newCar.GetComponent<AICarScript>();
				if (iaCar == null)
				{
					iaCar = newCar.AddComponent<AICarScript>();
				}
				iaCar.SetRoute(wayPoint);
				_cars.Add(iaCar);
			}
		}
	}

	/// <summary>
	/// Takes all the traffic away, as before a restart.
	/// </summary>
	public void clearZone()
	{
		foreach (AICarScript iaCar in _cars)
		{
			if (iaCar != null)
			{
				Destroy(iaCar.gameObject);
			}
		}
		_cars.Clear();
	}
}
