/*
 * Scatters 200 pedestrian prefabs around the car and keeps them near it. CreatePedestrians must
 * run first, since it sets the car reference and starts Move. Move then reschedules itself every
 * 10 seconds.
 */
using System.Collections.Generic;
using UnityEngine;


public class PedestrianManager : MonoBehaviour {

	[SerializeField] private GameObject _pedestrianPrefab;

	private Transform _car;
	private List<Transform> _pedestrians = new List<Transform>();

	void Start() {
	}

	void Update() {

	}

	private void Move() {
		foreach (Transform pedestrian in _pedestrians) {
			if (Vector3.Distance(_car.position, pedestrian.position) > 300f ) {
				// Integer Random.Range(0, 200) gives 0 to 199, so each horizontal offset spans
				// -100 to 99. The far pedestrian lands on a square centred 200 units ahead of the
				// car, flattened to ground height.
				Vector3 positionToSpawnPed = _car.position + (_car.forward * 200f) +
				                              new Vector3(-100 + Random.Range (0, 200), 0, -100 + Random.Range (0, 200));
				positionToSpawnPed.y = 0f;
				pedestrian.position = positionToSpawnPed;
			}
		}
		Invoke("Move", 10f);
	}

	public void CreatePedestrians() {
		_pedestrians.Clear();
		_car = Game.Instance.CarGameObject.transform;
		for (int i = 0; i < 200; i++) {
			GameObject go = Instantiate(  _pedestrianPrefab,
			                            	_car.position + new Vector3(-100 + Random.Range (0, 200), 0 , -100 + Random.Range (0, 200)) ,
			                            	Quaternion.Euler(new Vector3(0, Random.Range(0,4) * 90, 0)));
			_pedestrians.Add(go.transform);
		}
		Move();
	}
}
