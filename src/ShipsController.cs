/*
 * Starts each ship in _ships at a different random waypoint from the container's children.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipsController : MonoBehaviour {

    [SerializeField] Ships[] _ships;
    [SerializeField] GameObject _waypointsContainer;

    List<ShipsWaypoints> _shipsWaypoints;

	// Use this for initialization
	void Start () {
        _shipsWaypoints = new List<ShipsWaypoints>();
        var waypoints = _waypointsContainer.GetComponentsInChildren<ShipsWaypoints>();
        foreach (ShipsWaypoints waypoint in waypoints) {
            _shipsWaypoints.Add(waypoint);
        }
        foreach (Ships ship in _ships) {
            // Removing each used waypoint gives every ship its own start. The container must
            // therefore hold at least as many waypoints as there are ships.
            ShipsWaypoints startWaypoint = _shipsWaypoints[Random.Range(0, _shipsWaypoints.Count)];
            ship.startNavigation(startWaypoint);
            _shipsWaypoints.Remove(startWaypoint);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
