using UnityEngine;

/// <summary>
/// Knows every mission (one template per mission, in order, for each kind), which of them the
/// player has opened and which one is being played. It lives across scene loads with Main.
/// A mission counts as completed once it has a best prize (kept by Configuration), and opens when
/// the one before it is completed, so the series unlock in order.
/// </summary>
public class MissionManager : MonoBehaviour
{
	/// <summary>
	/// The mission chosen to be played: its kind and its number within that kind.
	/// </summary>
	public class sMissionInfo
	{
		public eMission MissionType;
		public int Number;
	}

	private static MissionManager s_instance = null;

	[SerializeField]
	private Mission[] _arriveMissions = new Mission[0];
	[SerializeField]
	private Mission[] _checkpointsMissions = new Mission[0];
	[SerializeField]
	private Mission[] _parkMissions = new Mission[0];
	[SerializeField]
	private Mission[] _truckMissions = new Mission[0];
	[SerializeField]
	private Mission[] _raceMissions = new Mission[0];
	[SerializeField]
	private Mission[] _driftMissions = new Mission[0];
	[SerializeField]
	private Mission[] _velocityMissions = new Mission[0];
	[SerializeField]
	private Mission[] _billsMissions = new Mission[0];

	private sMissionInfo _missionInfo = new sMissionInfo();
	private Mission _missionInstance;
	private bool _isRandomMission;

	public sMissionInfo MissionInfo
	{
		get { return _missionInfo; }
	}

	/// <summary>
	/// The mission being played in the in-game scene; null in free ride.
	/// </summary>
	public Mission MissionInstance
	{
		get { return _missionInstance; }
	}

	public bool AccesFromFreeride { get; set; }

	public int RestartedTimes { get; set; }

	void Awake()
	{
		if (s_instance != null && s_instance != this)
		{
			Destroy(this);
			return;
		}
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		LoadStates();
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	public bool getIsRandomMission()
	{
		return _isRandomMission;
	}

	public void setIsRandomMission(bool pValue)
	{
		_isRandomMission = pValue;
	}

	public int GetMaxMissionNumber(eMission pType)
	{
		return getMissions(pType).Length;
	}

	public Mission GetMission(eMission pType, int pNumber)
	{
		Mission[] missions = getMissions(pType);
		return pNumber >= 0 && pNumber < missions.Length ? missions[pNumber] : null;
	}

	public Vector3 GetMissionStartPosition(eMission pType, int pNumber)
	{
		Mission mission = GetMission(pType, pNumber);
		return mission != null ? mission.StartPosition : Vector3.zero;
	}

	/// <summary>
	/// The first mission of that kind not yet completed; 0 when all are completed.
	/// </summary>
	public int getLastMissionAvailable(eMission pType)
	{
		Mission[] missions = getMissions(pType);
		for (int i = 0; i < missions.Length; i++)
		{
			if (missions[i].State != eMissionState.completed)
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// A kind the selected car can play: trucks only play truck missions, other cars any other
	/// series (the race only where the race mode is on).
	/// </summary>
	public eMission GenerateRandomMissionType()
	{
		CarController car = PrefabsList.Instance.getCar(Configuration.Instance.Car.getCar()).GetComponent<CarController>();
		if (car.IsTruck)
		{
			return eMission.truck;
		}
		eMission[] types = Main.Instance.ModoRace
			? new eMission[] { eMission.arrive, eMission.checkpoints, eMission.park, eMission.race }
			: new eMission[] { eMission.arrive, eMission.checkpoints, eMission.park };
		return types[Random.Range(0, types.Length)];
	}

	public bool IsAllMissionComplete()
	{
		foreach (eMission type in new eMission[] { eMission.arrive, eMission.checkpoints, eMission.park, eMission.truck, eMission.race })
		{
			foreach (Mission mission in getMissions(type))
			{
				if (mission.State != eMissionState.completed)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Works the states out again from the best prizes, e.g. after a saved game was loaded.
	/// </summary>
	public void LoadStates()
	{
		foreach (eMission type in new eMission[] { eMission.arrive, eMission.checkpoints, eMission.park, eMission.truck, eMission.race })
		{
			Mission[] missions = getMissions(type);
			for (int i = 0; i < missions.Length; i++)
			{
				missions[i].Init(type, i);
				if (Configuration.Instance.getMissionPrize(type, i) != ePrize.unranked)
				{
					missions[i].State = eMissionState.completed;
				}
				else if (i == 0 || missions[i - 1].State == eMissionState.completed)
				{
					missions[i].State = eMissionState.available;
				}
				else
				{
					missions[i].State = eMissionState.locked;
				}
			}
		}
		foreach (eMission type in new eMission[] { eMission.drift, eMission.velocity, eMission.bills })
		{
			Mission[] missions = getMissions(type);
			for (int i = 0; i < missions.Length; i++)
			{
				missions[i].Init(type, i);
				missions[i].State = eMissionState.available;
			}
		}
	}

	/// <summary>
	/// Puts the chosen mission into the in-game scene; free ride has none.
	/// </summary>
	public Mission CreateMissionInstance()
	{
		_missionInstance = null;
		Mission template = GetMission(_missionInfo.MissionType, _missionInfo.Number);
		if (template != null)
		{
			_missionInstance = Instantiate(template);
			_missionInstance.Init(_missionInfo.MissionType, _missionInfo.Number);
		}
		return _missionInstance;
	}

	/// <summary>
	/// Keeps the best prize and time of a won mission, which opens the next one of the series.
	/// </summary>
	public void SaveMissionResult(Mission pMission)
	{
		eMission type = pMission.MissionType;
		int number = pMission.MissionNumber;
		ePrize best = Configuration.Instance.getMissionPrize(type, number);
		if (best == ePrize.unranked || pMission.Prize < best)
		{
			Configuration.Instance.setMissionPrize(type, number, pMission.Prize);
		}
		float time = pMission.MaxTimer - pMission.Timer;
		float bestTime = Configuration.Instance.getMissionTime(type, number);
		if (bestTime <= 0 || time < bestTime)
		{
			Configuration.Instance.setMissionTime(type, number, time);
		}
		LoadStates();
	}

	private Mission[] getMissions(eMission pType)
	{
		switch (pType)
		{
		case eMission.arrive: return _arriveMissions;
		case eMission.checkpoints: return _checkpointsMissions;
		case eMission.park: return _parkMissions;
		case eMission.truck: return _truckMissions;
		case eMission.race: return _raceMissions;
		case eMission.drift: return _driftMissions;
		case eMission.velocity: return _velocityMissions;
		case eMission.bills: return _billsMissions;
		default: return new Mission[0];
		}
	}
}
