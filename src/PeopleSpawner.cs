/*
 * Toggles child People on and off depending on where they lie relative to the car. The check runs
 * every other frame, and activating or deactivating a person triggers its own spawn or teardown.
 */
using UnityEngine;

public class PeopleSpawner : MonoBehaviour {
    private People[] _peopleList;
    private CarController _car;
    private bool _checkPeople;
    // Use this for initialization
    void Start () {
        // GetComponentsInChildren without the includeInactive flag skips people that are inactive
        // at this point.
        _peopleList = GetComponentsInChildren<People>();
        _car = Game.Instance.CarController;
    }
	
	void Update () {
        if (_car == null) {
            _car = Game.Instance.CarController;
            return;
        }
        if (_checkPeople) {
            foreach (People p in _peopleList) {
                // The person's position in the car's local frame: z is distance ahead, x is
                // distance to the side.
                Vector3 localDistance = _car.transform.InverseTransformPoint(p.transform.position);
                // Keeps people in a box from 50 units behind to 150 ahead and 70 to either side.
                // For example, local (30, 0, 100) stays active, while (0, 0, -60) is disabled.
                if (localDistance.z < 150f && localDistance.z > -50f && localDistance.x > -70f && localDistance.x < 70f) {
                    if (!p.gameObject.activeSelf) {
                        p.gameObject.SetActive(true);
                    }
                } else {
                    p.gameObject.SetActive(false);
                }
            }
        }
        
        // Flipping the flag every frame makes the check above run on alternate frames.
        _checkPeople = !_checkPeople;
    }
}
