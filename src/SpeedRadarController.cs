/*
 * Collects the RadarController components under this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpeedRadarController : MonoBehaviour {
	[SerializeField] private RadarController[] _radares;

	private GuiMinimap _minimap;

	// Use this for initialization
	void Start () {
		_minimap = FindObjectOfType<GuiMinimap>();
	}

	void Update () {
	}

	public List<RadarController> getRadares() {
		// Rescans the children on each call and returns a new list, so changes to the list leave
		// _radares untouched.
		_radares = GetComponentsInChildren<RadarController>();
		return new List<RadarController>(_radares);
	}
}
