/*
 * Collects the direct children of this object, in hierarchy order, as an ordered waypoint list
 * filled in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceCarWayPoints : MonoBehaviour {

	List<Transform>  _waypoints;

	// Use this for initialization
	void Awake () {
		_waypoints = new List<Transform> ();
		foreach (Transform child in transform) {
			_waypoints.Add (child);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public Transform GetWaypoint(int index){

		// An index at or past the end is wrapped once: with 10 waypoints, index 12 returns
		// waypoint 2.
		if (_waypoints.Count <= index) {
			index = index - _waypoints.Count;
		}

		return _waypoints [index];
	}

	public int GetWaypointCount(){
		return _waypoints.Count;
	}
}
