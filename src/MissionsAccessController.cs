using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The free-ride entries to the mission series: each access point stands at the start of the
/// series' next mission (a random one once the series is done), and driving into it starts that
/// mission. They only show in free ride.
/// </summary>
public class MissionsAccessController : MonoBehaviour
{
	[SerializeField]
	private Transform _arrive;
	[SerializeField]
	private Transform _checkpoints;
	[SerializeField]
	private Transform _park;
	[SerializeField]
	private Transform _truck;
	[SerializeField]
	private Transform _race;

	private Dictionary<eMission, int> _missionNumbers = new Dictionary<eMission, int>();

	void Start()
	{
		repositionAccessPoints();
	}

	public Transform getMissionAccesPosition(eMission pType)
	{
		switch (pType)
		{
		case eMission.arrive: return _arrive;
		case eMission.checkpoints: return _checkpoints;
		case eMission.park: return _park;
		case eMission.truck: return _truck;
		case eMission.race: return _race;
		default: return null;
		}
	}

	public void repositionAccessPoints()
	{
		MissionManager missionManager = Game.Instance.MissionManager;
		bool freeride = missionManager.MissionInfo.MissionType == eMission.freeride;
		foreach (eMission type in new eMission[] { eMission.arrive, eMission.checkpoints, eMission.park, eMission.truck, eMission.race })
		{
			Transform access = getMissionAccesPosition(type);
			if (access == null)
			{
				continue;
			}
			int number = missionManager.getLastMissionAvailable(type);
			Mission mission = missionManager.GetMission(type, number);
			if (mission != null && mission.State == eMissionState.completed)
			{
				number = Configuration.Instance.getRandomMissionNumber(type);
			}
			_missionNumbers[type] = number;
			access.position = missionManager.GetMissionStartPosition(type, number);
			access.gameObject.SetActive(freeride && mission != null);
		}
	}

	/// <summary>
	/// The mission that the access point pAccess starts, if it is one.
	/// </summary>
	public bool getAccessMission(Transform pAccess, out eMission pType, out int pNumber)
	{
		foreach (KeyValuePair<eMission, int> entry in _missionNumbers)
		{
			if (getMissionAccesPosition(entry.Key) == pAccess)
			{
				pType = entry.Key;
				pNumber = entry.Value;
				return true;
			}
		}
		pType = eMission.freeride;
		pNumber = 0;
		return false;
	}
}
