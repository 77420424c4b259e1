/*
 * Steers a ship along a chain of ShipsWaypoints at _velocity units per second. It turns gradually
 * toward the next waypoint and advances once within 55 units. Navigation stops when a waypoint has
 * no successor. startNavigation must run once before OnEnable can resume the route.
 */
using UnityEngine;
using System.Collections;

public class Ships : MonoBehaviour {

    private ShipsWaypoints _nextWaypoint;
    [SerializeField] private float _velocity;
    private bool _isActive;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    public void startNavigation(ShipsWaypoints pValue) {
        // Copying the local position puts the ship on the waypoint when both share the same parent
        // frame.
        transform.localPosition = pValue.transform.localPosition;
        _nextWaypoint = pValue.getNextWaypoint();
        transform.LookAt(_nextWaypoint.transform);
        _isActive = true;
        StartCoroutine(navigation());
    }

    /// <summary>
    /// Each frame a temporary helper looks at the waypoint to give the target heading. The ship
    /// eases toward it and moves forward along its own facing.
    /// </summary>
    IEnumerator navigation () {
        while (_nextWaypoint != null) {
            Transform auxTransform = new GameObject().transform;
            auxTransform.parent = transform.parent;
            auxTransform.localPosition = transform.localPosition;
            auxTransform.LookAt(_nextWaypoint.transform);
            // The blend factor is deltaTime × velocity × 0.1. With velocity 20 and a 0.02 s frame
            // it is 0.04, so the ship turns 4% of the remaining angle per frame.
            transform.localRotation = Quaternion.Lerp(transform.localRotation,
                                                        auxTransform.localRotation,
                                                        Time.deltaTime * _velocity * .1f);
            // Zeroing the x angle keeps the ship level while turning.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
            transform.position = transform.position + transform.forward * _velocity * Time.deltaTime;

            // The 55-unit radius lets the ship pick its next target before reaching the waypoint's
            // centre.
            if (Vector3.Distance(transform.position, _nextWaypoint.transform.position) < 55f) {
                _nextWaypoint = _nextWaypoint.getNextWaypoint();
            }
            Destroy(auxTransform.gameObject);
            yield return null;
        }
    }

    public void OnEnable() {
        // Disabling the object stops its coroutines, so an enabled ship resumes its route here.
        // _isActive blocks a start before startNavigation has set a waypoint.
        if (_isActive) {
            StartCoroutine(navigation());
        }
    }
}
