/*
 * Holds a mission type, set in the inspector or through MissionType, and a position stored through
 * Position, for other code to read; Start and Update do nothing.
 */
using UnityEngine;

public class MissionsLocalization : MonoBehaviour
{
	[SerializeField]
	private eMission _missionType;
	 
	public eMission MissionType
	{
		set { _missionType = value; }
		get { return _missionType; }
	}
	
	private Vector3 _position;
		
	public Vector3 Position
	{
		set { _position = value; }
		get { return _position; }
	}

	void Start () {
	}
	
	void Update ()
	{
	}
}
