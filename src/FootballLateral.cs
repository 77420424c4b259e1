/*
 * Passes every trigger entry on this side collider to the Football component found on a parent.
 */
using UnityEngine;

public class FootballLateral : MonoBehaviour {

	private Football _football;

	void Start () {
		_football = GetComponentInParent<Football>();
	}

	void Update () {
	
	}

	void OnTriggerEnter (Collider pCollider) {
		_football.triggerEnter(pCollider);
	}
}
