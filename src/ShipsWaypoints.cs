/*
 * One node in a ship route, linked to the next node. A null link ends the route, and Ships stops
 * navigating there.
 */
using UnityEngine;

public class ShipsWaypoints : MonoBehaviour {


    [SerializeField] private ShipsWaypoints _nextWaypoint;
	
    // Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public ShipsWaypoints getNextWaypoint() {
        return _nextWaypoint;
    }

    /// <summary>
    /// In the editor, a selected waypoint shows a 19.5-unit sphere, a short vertical line and a red
    /// line to its successor.
    /// </summary>
    void OnDrawGizmosSelected() {
        Gizmos.DrawSphere(transform.position, 19.5f);
        Gizmos.DrawLine(transform.position + transform.up, transform.position - transform.up);
        if (_nextWaypoint != null) {
            Debug.DrawLine(transform.position, _nextWaypoint.transform.position, Color.red);
        }
    }
}
