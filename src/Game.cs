using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the in-game scene: puts the chosen car at the spawn point (the mission's start, or where
/// free ride left it), starts the mission chosen in the menu behind its description card and the
/// traffic light, keeps the driving scores, and when the mission ends pays the coins and opens the
/// result screen. Also leads back to the menu, restarts and the pause.
/// Scores: drift earns the speed in km/h for each second drifting, flying 200 a second, each car
/// overtaken 50; crashes take off half the mission prize times the damage.
/// </summary>
public class Game : MonoBehaviour
{
	private const float cHangTimeScore = 200f;
	private const int cOvertakeScore = 50;
	private const float cOvertakeWidth = 6f;
	private const int cBillScore = 100;
	private const int cVelocitySecondScore = 150;

	private static Game s_instance = null;

	[SerializeField]
	private GameObject _semaforoPrefab;
	[SerializeField]
	private float _semaforoTime = 3f;

	private MissionManager _missionManager;
	private CarController _carController;
	private GameObject _carGameObject;
	private CarCamerasController _carCamerasController;
	private List<CarController> _opponents = new List<CarController>();
	private IaCarList _iaCarList;
	private bool _canGoPause = true;
	private bool _paused;
	private GameObject _semaforo;
	private Coroutine _semaforoCoroutine;

	private float _driftScore;
	private float _currentDrift;
	private float _hangTime;
	private float _currentHangTime;
	private int _overtakes;
	private Dictionary<Transform, float> _carsAhead = new Dictionary<Transform, float>();
	private float _distance;
	private float _distanceReported;
	private float _startTime;
	private bool _over180;

	public static Game Instance
	{
		get { return s_instance; }
	}

	public MissionManager MissionManager
	{
		get
		{
			if (_missionManager == null)
			{
				_missionManager = FindObjectOfType<MissionManager>();
			}
			return _missionManager;
		}
	}

	public CarController CarController { get { return _carController; } }
	public GameObject CarGameObject { get { return _carGameObject; } }
	public CarCamerasController CarCamerasController { get { return _carCamerasController; } }
	public List<CarController> OpponentIaCarControllers { get { return _opponents; } }
	public bool NextMission { get; set; }

	void Awake()
	{
		s_instance = this;
		MissionManager.CreateMissionInstance();
	}

	/// <summary>
	/// Instance keeps the destroyed game until the next one wakes, so the screens closing with the
	/// scene can still call it (it compares equal to null).
	/// </summary>
	void OnDestroy()
	{
		reportDistance();
	}

	/// <summary>
	/// Adds the distance driven since the last report to the saved distance.
	/// </summary>
	private void reportDistance()
	{
		new Scores().reportDistance((int)_distance);
		_distance = 0;
	}

	void Start()
	{
		Time.timeScale = 1;
		_startTime = Time.time;
		Mission mission = MissionManager.MissionInstance;
		spawnCar(mission);
		if (mission != null && mission.MissionType == eMission.race)
		{
			spawnOpponents(mission);
		}
		RaceOpponentArrow arrow = _carGameObject.GetComponentInChildren<RaceOpponentArrow>();
		if (arrow != null)
		{
			arrow.enabled = _opponents.Count > 0;
		}
		_carCamerasController = FindObjectOfType<CarCamerasController>();
		if (_carCamerasController != null)
		{
			_carCamerasController.SetTarget(_carGameObject.transform);
		}
		_iaCarList = FindObjectOfType<IaCarList>();

		GuiManager.Instance.ChangeGui("GuiJoystick");
		if (mission != null)
		{
			GuiManager.Instance.AddGuiBack("GuiMission", "GuiJoystick");
			if (mission.MissionType == eMission.drift)
			{
				GuiManager.Instance.AddGui("GuiMissionDrift");
			}
		}
		GuiManager.Instance.AddGui("GuiMinimap");
		if (mission != null)
		{
			// The game waits behind the description card; closing it starts the traffic light.
			CreateSemaforo();
			GuiManager.Instance.AddGui("GuiTutorialMission");
			Time.timeScale = 0.0001f;
		}
	}

	/// <summary>
	/// Missions start at their start point; free ride and its challenges where the player spawn
	/// point is (the place free ride was left).
	/// </summary>
	private void spawnCar(Mission pMission)
	{
		Vector3 position = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		if (pMission != null && !pMission.IsChallenge)
		{
			position = pMission.StartPosition;
			rotation = pMission.StartRotation;
		}
		else
		{
			PlayerSpawnPoint spawnPoint = FindObjectOfType<PlayerSpawnPoint>();
			if (spawnPoint != null)
			{
				position = spawnPoint.transform.position;
				rotation = spawnPoint.transform.rotation;
			}
		}
		GameObject prefab = PrefabsList.Instance.getCar(Configuration.Instance.Car.getCar());
		_carGameObject = Instantiate(prefab, position, rotation);
		_carController = _carGameObject.GetComponent<CarController>();
		ControlsManager.Instance.ClearControls();
		ControlsManager.Instance.CreateControl(_carController.Id);
		_carController.SetCanShift(true);
	}

	/// <summary>
	/// One opponent on each start place of the race, in the other cars (not trucks), driven round
	/// the race's waypoints; they and the player are ranked by its CarsPositionWayPoints.
	/// </summary>
	private void spawnOpponents(Mission pMission)
	{
		RaceCarWayPoints waypoints = pMission.GetComponentInChildren<RaceCarWayPoints>();
		CarsPositionWayPoints positions = pMission.GetComponentInChildren<CarsPositionWayPoints>();
		if (positions != null)
		{
			positions.addCar(_carController, true);
		}
		List<GameObject> cars = PrefabsList.Instance.getAllCars().FindAll(c => c != null && c.GetComponent<CarController>() != null
			&& !c.GetComponent<CarController>().IsTruck && c.GetComponent<CarController>().CarType != _carController.CarType);
		if (pMission.Opponents == null || cars.Count == 0)
		{
			return;
		}
		int i = 0;
		foreach (Transform place in pMission.Opponents.transform)
		{
			GameObject opponent = Instantiate(cars[i++ % cars.Count], place.position, place.rotation);
			CarController car = opponent.GetComponent<CarController>();
			ControlsManager.Instance.CreateControl(car.Id);
			CarRace carRace = opponent.GetComponent<CarRace>();
			if (carRace == null)
			{
				carRace = opponent.AddComponent<CarRace>();
			}
			carRace.Init(waypoints);
			if (positions != null)
			{
				positions.addCar(car, false);
			}
			_opponents.Add(car);
		}
	}

	void Update()
	{
		if (_carController == null)
		{
			return;
		}
		Mission mission = MissionManager.MissionInstance;
		bool counting = mission != null && mission.Initated && !mission.Finished;
		float dt = Time.deltaTime;

		if (_carController.IsDrifting)
		{
			float points = _carController.VeloKmh * dt;
			_currentDrift += points;
			if (counting)
			{
				_driftScore += points;
			}
		}
		else if (_currentDrift > 0)
		{
			GameMessenger.Broadcast(GameMessageType.drift, (int)_currentDrift);
			_currentDrift = 0;
		}

		if (!_carController.IsGrounded)
		{
			_currentHangTime += dt;
			if (counting)
			{
				_hangTime += dt;
			}
		}
		else if (_currentHangTime > 0)
		{
			GameMessenger.Broadcast(GameMessageType.hangTime, Mathf.RoundToInt(_currentHangTime));
			_currentHangTime = 0;
		}

		_distance += _carController.VeloKmh / 3.6f * dt;
		if (_distance - _distanceReported >= 100)
		{
			_distanceReported += 100;
			GameMessenger.Broadcast(GameMessageType.distance, 100);
		}

		bool over180 = _carController.VeloKmh > 180;
		if (over180 && !_over180)
		{
			GameMessenger.Broadcast(GameMessageType.over180, 1);
		}
		_over180 = over180;

		countOvertakes(counting);
	}

	/// <summary>
	/// A car is overtaken when it goes from ahead of the player's car to behind it, close to its
	/// side, while the player drives at 30 km/h or more.
	/// </summary>
	private void countOvertakes(bool pCounting)
	{
		List<Transform> cars = new List<Transform>();
		if (_iaCarList != null)
		{
			_iaCarList.Cars.ForEach(c => { if (c != null) cars.Add(c.transform); });
		}
		_opponents.ForEach(c => { if (c != null) cars.Add(c.transform); });

		Dictionary<Transform, float> ahead = new Dictionary<Transform, float>();
		foreach (Transform car in cars)
		{
			Vector3 local = _carGameObject.transform.InverseTransformPoint(car.position);
			float before;
			if (pCounting && _carsAhead.TryGetValue(car, out before) && before > 0 && local.z <= 0
				&& Mathf.Abs(local.x) < cOvertakeWidth && _carController.VeloKmh >= 30)
			{
				_overtakes++;
			}
			ahead[car] = local.z;
		}
		_carsAhead = ahead;
	}

	public CardinalDirection GetPlayerCarDirection()
	{
		int quarter = Mathf.RoundToInt(_carGameObject.transform.eulerAngles.y / 90f) % 4;
		return (CardinalDirection)quarter;
	}

	#region scores
	/// <summary>
	/// The mission's prize in coins: all of it for gold, three quarters for silver, half for
	/// bronze, nothing when lost.
	/// </summary>
	public int getMissionScore()
	{
		Mission mission = MissionManager.MissionInstance;
		if (mission == null || mission.Lost)
		{
			return 0;
		}
		switch (mission.Prize)
		{
		case ePrize.gold: return mission.Reward;
		case ePrize.silver: return mission.Reward * 3 / 4;
		case ePrize.bronze: return mission.Reward / 2;
		default: return 0;
		}
	}

	public int getPenalizationScore()
	{
		CarCollision collision = _carController != null ? _carController.GetComponent<CarCollision>() : null;
		if (collision == null)
		{
			return 0;
		}
		return -(int)(collision.CollidedFactor * 0.5f * getMissionScore());
	}

	public int getDriftScore()
	{
		return (int)_driftScore;
	}

	public int getHangTimeScore()
	{
		return (int)(_hangTime * cHangTimeScore);
	}

	public int getOvertakesScore()
	{
		return _overtakes * cOvertakeScore;
	}

	/// <summary>
	/// The drift challenge pays all the drift made while it ran.
	/// </summary>
	public int getMissionDriftTotalScore()
	{
		return (int)_driftScore;
	}
	#endregion

	/// <summary>
	/// The mission has been won or lost: a won mission pays its prize and bonuses and keeps its
	/// result (which opens the next one); a challenge pays what it collected, and counts as lost
	/// when that is nothing.
	/// </summary>
	public void MissionEnded(Mission pMission)
	{
		int coins = 0;
		if (pMission.IsChallenge)
		{
			switch (pMission.MissionType)
			{
			case eMission.drift:
				coins = getMissionDriftTotalScore();
				break;
			case eMission.bills:
				coins = pMission.GetComponent<MissionBills>().getBillsCollected() * cBillScore;
				break;
			case eMission.velocity:
				coins = (int)pMission.GetComponent<MissionVelocity>().getTimeOverMinSpeed() * cVelocitySecondScore;
				break;
			}
			if (coins <= 0)
			{
				pMission.SetLost();
			}
			GuiManager.Instance.ChangeGui("GuiGameOverFreeride");
		}
		else
		{
			if (!pMission.Lost)
			{
				coins = Mathf.Max(getMissionScore() + getDriftScore() + getHangTimeScore() + getOvertakesScore() + getPenalizationScore(), 0);
				bool firstMission = Configuration.Instance.getMissionsFinished() == 0;
				MissionManager.SaveMissionResult(pMission);
				Configuration.Instance.setMissionsFinished(Configuration.Instance.getMissionsFinished() + 1);
				AnalyticsUtils.SendMissionCompleted();
				new StarterPackShow().addMissionFinished();
				new PushIapShow().addMissionFinished();
				if (firstMission)
				{
					GameMessenger.Broadcast(GameMessageType.firstMission);
				}
				if (getPenalizationScore() == 0)
				{
					GameMessenger.Broadcast(GameMessageType.noDamageMission);
				}
			}
			else
			{
				AnalyticsUtils.SendMissionLose();
				new StarterPackShow().addMissionLost();
				new PushIapShow().addMissionLost();
			}
			GuiManager.Instance.ChangeGui("GuiGameOver");
		}
		if (coins > 0)
		{
			MyStore.Instance.GiveCoins(coins, eCurrency.coin1);
			new Scores().reportScore(coins);
		}
		new Scores().reportBestdrift(getDriftScore());
	}

	/// <summary>
	/// Something the player's car drove into: an objective of the mission, or in free ride an
	/// access point, which starts its mission (trucks only take truck missions).
	/// </summary>
	public void CarTriggerEnter(Collider pOther)
	{
		Mission mission = MissionManager.MissionInstance;
		if (mission != null)
		{
			mission.CarTriggerEnter(pOther.transform);
			return;
		}
		MissionsAccessController access = FindObjectOfType<MissionsAccessController>();
		eMission type;
		int number;
		if (MissionManager.MissionInfo.MissionType == eMission.freeride && access != null
			&& access.getAccessMission(pOther.transform, out type, out number) && (type == eMission.truck) == _carController.IsTruck)
		{
			initMissionFromFreeride(type, number);
		}
	}

	public void CarTriggerExit(Collider pOther)
	{
		Mission mission = MissionManager.MissionInstance;
		if (mission != null)
		{
			mission.CarTriggerExit(pOther.transform);
		}
	}

	/// <summary>
	/// Starts a mission from free ride: the scene loads again with it, and afterwards free ride
	/// goes on from where the car is now.
	/// </summary>
	public void initMissionFromFreeride(eMission pType, int pNumber)
	{
		countFreeride();
		MissionManager.MissionInfo.MissionType = pType;
		MissionManager.MissionInfo.Number = pNumber;
		MissionManager.AccesFromFreeride = true;
		MissionManager.setIsRandomMission(false);
		saveCarPosition();
		Time.timeScale = 1;
		GuiManager.Instance.LoadScene(eScene.SceneInGame, null);
	}

	/// <summary>
	/// Plays the scene again with the mission of MissionInfo; with pKeepCarPosition the car comes
	/// back where it is now (in free ride).
	/// </summary>
	public void Restart(bool pKeepCarPosition)
	{
		if (pKeepCarPosition)
		{
			saveCarPosition();
		}
		countFreeride();
		MissionManager.RestartedTimes++;
		Time.timeScale = 1;
		GuiManager.Instance.DestroyAllGui();
		GuiManager.Instance.LoadScene(eScene.SceneInGame, null);
	}

	public void GoMenu()
	{
		countFreeride();
		// The leaderboard is reported on exitIngame: the saved distance takes this ride first.
		reportDistance();
		Time.timeScale = 1;
		GuiManager.Instance.DestroyAllGui();
		GuiManager.Instance.LoadScene(eScene.SceneMenu, null);
		GameMessenger.Broadcast(GameMessageType.exitIngame);
	}

	/// <summary>
	/// Leaving free ride counts its seconds towards the starter pack's and the in-app offer's pushes.
	/// </summary>
	private void countFreeride()
	{
		if (MissionManager.MissionInfo.MissionType == eMission.freeride)
		{
			int seconds = (int)(Time.time - _startTime);
			new StarterPackShow().addFreerideTime(seconds);
			new PushIapShow().addFreerideTime(seconds);
		}
	}

	private void saveCarPosition()
	{
		PlayerPrefs.SetFloat("SpawnX", _carGameObject.transform.position.x);
		PlayerPrefs.SetFloat("SpawnZ", _carGameObject.transform.position.z);
	}

	#region pause
	/// <summary>
	/// Opens the pause menu, unless pausing is off (a card or result screen is open) or it is open.
	/// </summary>
	public void Pause()
	{
		if (_canGoPause && !_paused)
		{
			_paused = true;
			GuiManager.Instance.ChangeGui("GuiPause");
		}
	}

	public void SetPaused(bool pValue)
	{
		_paused = pValue;
	}

	public void canGoPause(bool pValue)
	{
		_canGoPause = pValue;
	}
	#endregion

	#region semaforo
	/// <summary>
	/// Shows the traffic light in front of the screen while the mission waits to start.
	/// </summary>
	public void CreateSemaforo()
	{
		if (_semaforo == null && _semaforoPrefab != null)
		{
			_semaforo = Instantiate(_semaforoPrefab);
			GuiManager.Instance.SetGuiPosition(_semaforo.transform);
		}
	}

	/// <summary>
	/// Counts the traffic light down (again from the start if it was counting); at green it goes
	/// and the mission starts.
	/// </summary>
	public void ActivateSemaforo()
	{
		if (_semaforoCoroutine != null)
		{
			StopCoroutine(_semaforoCoroutine);
		}
		_semaforoCoroutine = StartCoroutine(semaforoCountdown());
	}

	private IEnumerator semaforoCountdown()
	{
		yield return new WaitForSeconds(_semaforoTime);
		if (_semaforo != null)
		{
			Destroy(_semaforo);
		}
		Mission mission = MissionManager.MissionInstance;
		if (mission != null)
		{
			mission.Initiate();
		}
		_semaforoCoroutine = null;
	}
	#endregion
}
