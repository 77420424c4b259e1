/*
 * Each frame, enables every child PeopleSpawner within 800 units of the player's car and disables
 * the rest. It waits until Game.Instance supplies a car controller.
 */
using UnityEngine;

public class PeopleController : MonoBehaviour {
    private PeopleSpawner[] _peopleSpawnersList;
    private CarController _car;

    void Start () {
        _peopleSpawnersList = GetComponentsInChildren<PeopleSpawner>();
        _car = Game.Instance.CarController;
    }

    void Update () {
        if (_car == null) {
            _car = Game.Instance.CarController;
            // Skips the frame on which the car reference is first found.
            return;
        }
        foreach (PeopleSpawner ps in _peopleSpawnersList) {
            if (Vector3.Distance(_car.transform.position, ps.transform.position)< 800f) {
                // The activeSelf check avoids re-enabling an already active spawner. Disabling an
                // inactive one has no effect.
                if (!ps.gameObject.activeSelf) {
                    ps.gameObject.SetActive(true);
                }
            } else {
                ps.gameObject.SetActive(false);
            }
        }
    }
}
