/*
 * Holds three TextMesh references and a start flag; Start, StartMission and Update have empty
 * bodies.
 */
using UnityEngine;

public class GuiMissionDrift : MonoBehaviour {

	[SerializeField]
	private TextMesh _totalTime;
	[SerializeField]
	private TextMesh _contTime;
	[SerializeField]
	private TextMesh _contDrift;

	private bool _missionStart = false;
	
	void Start () 
	{
	}
	
	void StartMission()
	{
	}
	
	void Update () 
	{
		if(!_missionStart)
		{
		}
	}
}
