using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the free-ride challenge access points as its children; they are on in free ride and off
/// while a mission is played.
/// </summary>
public class MissionsFreeRideManager : MonoBehaviour
{
	void Start()
	{
		bool freeride = Game.Instance.MissionManager.MissionInfo.MissionType == eMission.freeride;
		foreach (Transform access in transform)
		{
			access.gameObject.SetActive(freeride);
		}
	}

	public List<Vector3> getAccessPositions()
	{
		List<Vector3> positions = new List<Vector3>();
		foreach (Transform access in transform)
		{
			positions.Add(access.position);
		}
		return positions;
	}

	public void activeMissionsAccessPoints()
	{
		foreach (Transform access in transform)
		{
			access.gameObject.SetActive(true);
		}
	}
}
