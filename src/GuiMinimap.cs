/*
 * Draws a minimap centred on the player's car. Each frame the map root is shifted opposite the
 * car's X/Z position and rotated by the camera yaw, and the arrow shows the car's heading relative
 * to the camera. Markers for mission access points, speed radars, opponent or bills cars and the
 * next objective sit under _rootAccessPoints at world X/Z times the pointer multipliers. A marker
 * more than one unit from the minimap centre is pulled back to about one unit out along its own
 * direction. Start picks the markers by mission type: freeride markers are built a second later by
 * Invoke, retrying each second until their managers exist, and race missions also get a route line
 * from a coroutine.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiMinimap : MonoBehaviour
{
	/// <summary>
	/// Both are looked up lazily in Update from Game.Instance and stay null until the car and the
	/// camera controller exist.
	/// </summary>
	Transform _car;
	Transform _camera;

	[SerializeField]
	private float escala = 0.001f;

	[SerializeField]
	private Transform _minimap;

	[SerializeField]
	private Transform _rootMinimap;

	[SerializeField]
	private Transform _rootAccessPoints;

	[SerializeField]
	private Transform _transformRotationMinimap;

	[SerializeField]
	private Transform _arrow;

	/// <summary>
	/// Multiplied with repositionX to turn the car's world X into the opposite shift of
	/// _rootMinimap.
	/// </summary>
	[SerializeField]
	private float _multiplicadorX;
	[SerializeField]
	private float _multiplicadorY;
	/// <summary>
	/// World-to-marker scale used for every marker placed under _rootAccessPoints.
	/// </summary>
	[SerializeField]
	private float _pointerMultiplicadorX;
	[SerializeField]
	private float _pointerMultiplicadorY;

	[SerializeField]
	private float repositionX = 8;
	[SerializeField]
	private float repositionZ = 8;

	private MissionManager _missionManager;

	[SerializeField]
	private List<GameObject> _cardinalPoints = new List<GameObject>();

	[SerializeField]
	private MissionsFreeRideManager _missionsFreerideManager;

	[SerializeField]
	private GameObject _nextWaypoint;

	[SerializeField]
	private GameObject _startWaypointRace;

	[SerializeField]
	private List<Vector3> _missionFreeridePositions;
	/// <summary>
	/// Parallel to _missionFreeridePositions by index; UpdateMissionsPoints walks both with one
	/// counter.
	/// </summary>
	private List<GameObject> _missionFreerideAccess;

	[SerializeField]
	private GameObject _spriteMissionsFreeride;

	[SerializeField]
	private GameObject _iaCarSpritePrefab;
	/// <summary>
	/// Parallel to _iaCars by index, built in the same order in updateIaCars.
	/// </summary>
	[SerializeField]
	private List<GameObject> _iaCarSprite;
	private List<CarController> _iaCars = new List<CarController>();

	/// <summary>
	/// Green marker created in Start only for bills missions; _iaCar is found by search in Update
	/// and then followed by this marker.
	/// </summary>
	private GameObject _billsCar;
	private AICarScript _iaCar;

	#region RUTA
	[SerializeField]
	private MissionsLocalization _localizationArrive;
	[SerializeField]
	private MissionsLocalization _localizationTruck;
	[SerializeField]
	private MissionsLocalization _localizationPark;
	[SerializeField]
	private MissionsLocalization _localizationCheckpoint;
	[SerializeField]
	private MissionsLocalization _localizationRace;

	[Header("RUTA")]
	private List<Vector3> _waypoints = new List<Vector3>();
	[SerializeField]
	private LineRenderer _ruta;
	[SerializeField]
	private float despX;
	[SerializeField]
	private float despY;
	#endregion

	[SerializeField]
	private GameObject _radar;
	[SerializeField]
	private SpeedRadarController _speedRadarController;
	/// <summary>
	/// _radares and _radaresPosition are parallel lists: sprite i is placed from position i.
	/// </summary>
	[SerializeField]
	private List<GameObject> _radares;
	[SerializeField]
	private List<Vector3> _radaresPosition;

	/// <summary>
	/// Set by createMissionsPoints; UpdateMissionsPoints does nothing until it is true, so the five
	/// localization markers exist before they are moved.
	/// </summary>
	private bool _created=false;

	void Start()
	{
		// The mission type read through this manager decides which markers are built here and
		// updated in Update.
		_missionManager = Game.Instance.MissionManager;
		_missionsFreerideManager = FindObjectOfType<MissionsFreeRideManager>();

		// Both objective markers start hidden; only mission types other than freeride, drift,
		// bills and velocity turn one back on.
		_nextWaypoint.SetActive(false);
		_startWaypointRace.SetActive(false);

		if (_missionManager.MissionInfo.MissionType == eMission.freeride)
		{
			// Fresh radar lists for freeride so createRadarPoints appends to empty lists and
			// updateCardinalPoints finds a non-null list.
			_radares = new List<GameObject>();
			_radaresPosition = new List<Vector3>();
			// Invoke finds methods by their string name, so these strings must match the method
			// names; all three run after one second.
			Invoke("createMissionFreeridePoints", 1);
			Invoke("createMissionsPoints", 1);
			Invoke("createRadarPoints", 1);
		}
		else if (_missionManager.MissionInfo.MissionType != eMission.drift
			&& _missionManager.MissionInfo.MissionType != eMission.bills
			&& _missionManager.MissionInfo.MissionType != eMission.velocity)
		{
			// In a race the start marker takes the place of the objective marker for the rest of
			// the object's life.
			if (_missionManager.MissionInfo.MissionType == eMission.race)
				_nextWaypoint = _startWaypointRace;

			_nextWaypoint.SetActive(true);
		}

		if (_missionManager.MissionInfo.MissionType == eMission.bills)
		{
			// The copy takes the scale of the prefab's parent before being placed under
			// _rootAccessPoints.
			_billsCar = Instantiate(_iaCarSpritePrefab);
			_billsCar.transform.localScale = _iaCarSpritePrefab.transform.parent.localScale;
			_billsCar.transform.parent = _rootAccessPoints.transform;
			_billsCar.GetComponent<SpriteRenderer>().color = Color.green;
		}

		// Started for every mission type, but the coroutine does work only in races.
		StartCoroutine(Ruta());
	}

	System.Collections.IEnumerator Ruta()
	{
		if (Game.Instance.MissionManager.MissionInfo.MissionType == eMission.race)
		{
			RaceCarWayPoints raceWaypoints = null;
			// Polls once per frame until a RaceCarWayPoints object exists.
			while (raceWaypoints == null)
			{
				raceWaypoints = FindObjectOfType<RaceCarWayPoints>();
				yield return null;
			}

			// Seeded 10 units ahead of waypoint 0 so that waypoint 0 passes the distance test
			// below and becomes the first vertex.
			Vector3 lastpos = raceWaypoints.GetWaypoint(0).position + Vector3.forward * 10;
			for (int i = 0; i < raceWaypoints.GetWaypointCount(); i++)
			{
				Vector3 actual = raceWaypoints.GetWaypoint(i).position;
				// Waypoints within 5 units of the last kept one are dropped: at z 0, 3, 7, 12 it
				// keeps 0 and 7 (3 is 3 from 0, 12 is exactly 5 from 7).
				if (Vector3.Distance(lastpos, actual) > 5)
				{
					lastpos = actual;
					// World X and Z become the line's X and Y, with a small negative Z.
					_waypoints.Add(new Vector3(actual.x + despX, actual.z + despY, -0.05f)*escala);
				}
			}
			// Waypoint 0 is appended again so the line closes back on the start.
			_waypoints.Add(new Vector3(raceWaypoints.GetWaypoint(0).position.x + despX, raceWaypoints.GetWaypoint(0).position.z + despY, -0.05f) *escala);

			_ruta.SetWidth(0.05f, 0.05f);
			// The vertex count is set before SetPositions so it matches the array length.
			_ruta.SetVertexCount(_waypoints.Count);
			_ruta.SetPositions(_waypoints.ToArray());
			_waypoints.Clear();
		}
	}

	void Update()
	{
		// Returns even on the frame the car is found, so the minimap first updates on the next
		// frame.
		if (_car == null)
		{
			CarController car = Game.Instance.CarController;
			if (car)
				_car = car.transform;
			return;
		}

		if (_camera == null)
		{
			CarCamerasController carCamerasController = Game.Instance.CarCamerasController;
			if (carCamerasController)
				_camera = carCamerasController.transform;
		}
		
		// The map rotates with the camera yaw so its orientation follows the view.
		_transformRotationMinimap.localEulerAngles = new Vector3(0, 0, _camera.eulerAngles.y);
		
		// The root moves opposite the car so the car stays at the centre: car x 100, repositionX
		// 8, multiplier 0.01 gives root x -8.
		_rootMinimap.localPosition = new Vector3(
			-(_car.position.x * repositionX * _multiplicadorX), 
			-(_car.position.z * repositionZ * _multiplicadorY), 0.5f);

		// The arrow angle is camera yaw minus car yaw: camera 90 and car 30 give 60, and 0 when
		// the car faces the camera's direction.
		_arrow.localEulerAngles = new Vector3(0, 0, _camera.eulerAngles.y - _car.eulerAngles.y);

		// Freeride updates access points and radars; objective missions track the next waypoint,
		// and races also track opponents.
		if (_missionManager.MissionInfo.MissionType == eMission.freeride)
		{
			UpdateMissionsPoints();
		}
		else if (_missionManager.MissionInfo.MissionType != eMission.freeride
			&& _missionManager.MissionInfo.MissionType != eMission.drift
			&& _missionManager.MissionInfo.MissionType != eMission.bills
			&& _missionManager.MissionInfo.MissionType != eMission.velocity)
		{
			UpdateNextWaypoint();

			if (_missionManager.MissionInfo.MissionType == eMission.race)
				updateIaCars();
		}
		else if (_missionManager.MissionInfo.MissionType == eMission.bills)
		{
			// Until an AICarScript is found, each frame searches for one; after that its marker
			// follows it.
			if (_iaCar)
			{
				updateBillsCar();
			}
			else
			{
				_iaCar = FindObjectOfType<AICarScript>();
			}
		}

		// Runs for every mission type once the car exists.
		updateCardinalPoints();
	}

	private void updateIaCars()
	{
		// The first call only builds one sprite per opponent and positions none; later calls move
		// them. With an empty opponent list this branch runs every frame.
		if (_iaCars.Count == 0)
		{
			_iaCars = Game.Instance.OpponentIaCarControllers;

			_iaCarSprite = new List<GameObject>();

			foreach (CarController carController in _iaCars)
			{
				GameObject newSprite = Instantiate(_iaCarSpritePrefab);
				newSprite.transform.localScale = _iaCarSpritePrefab.transform.parent.localScale;
				newSprite.transform.parent = _rootAccessPoints.transform;

				// Each marker takes the colour of that car's paint material.
				Color spriteColor = carController.GetComponent<CarAccesories>().PaintMaterial.color;
				newSprite.GetComponent<SpriteRenderer>().color = spriteColor;

				_iaCarSprite.Add(newSprite);
			}
		}
		else
		{
			int i = 0;
			foreach (CarController carController in _iaCars)
			{
				_iaCarSprite[i].transform.localPosition = new Vector3(
					carController.transform.position.x * _pointerMultiplicadorX,
					carController.transform.position.z * _pointerMultiplicadorY, -0.1f);

				// The world yaw is negated for the marker's Z rotation on the map.
				_iaCarSprite[i].transform.localEulerAngles = new Vector3(0,0, -carController.transform.eulerAngles.y);

				// A marker 3 units right of the centre gets dir (1, 0, 0) and is placed 1 unit
				// right of the centre, 0.1 closer along world Z.
				if (Vector3.Distance(_iaCarSprite[i].transform.position, _minimap.transform.position) > 1)
				{
					Vector3 dir = _minimap.transform.position - _iaCarSprite[i].transform.position;
					dir = -1 * dir.normalized;
					_iaCarSprite[i].transform.position = _minimap.transform.position + new Vector3(dir.x, dir.y, -0.1f);
				}

				i++;
			}
		}
	}

	/// <summary>
	/// Each marker turns toward the camera with LookAt, then its X and Y angles are put back so
	/// only the new Z angle stays.
	/// </summary>
	private void updateCardinalPoints()
	{
		foreach (GameObject card in _cardinalPoints)
		{
			Vector3 angles = card.transform.eulerAngles;

			card.transform.LookAt(_camera.transform);
			card.transform.eulerAngles = new Vector3(angles.x, angles.y, card.transform.eulerAngles.z);
		}
		if (_radares != null)
		{
			foreach (GameObject radar in _radares)
			{
				Vector3 angles = radar.transform.eulerAngles;

				radar.transform.LookAt(_camera.transform);
				radar.transform.eulerAngles = new Vector3(angles.x, angles.y, radar.transform.eulerAngles.z);
			}
		}
	}

	#region Puntos
	/// <summary>
	/// Five blocks follow one pattern: clone the prefab over its field, so the field then holds the
	/// clone, choose a mission number, and place the marker at that mission's start.
	/// </summary>
	private void createMissionsPoints()
	{
		_created = true;

		//Arrive
		_localizationArrive = Instantiate(_localizationArrive);
		eMission type = _localizationArrive.MissionType;
		// When the last available number is 0 and mission 0 is already completed, a random mission
		// number of that type from Configuration is used instead.
		int missionNumber = Game.Instance.MissionManager.getLastMissionAvailable(type);
		if (missionNumber == 0 && Game.Instance.MissionManager.GetMission(type, missionNumber).State == eMissionState.completed)
		{
			missionNumber = Configuration.Instance.getRandomMissionNumber(type);
		}
		_localizationArrive.Position = Game.Instance.MissionManager.GetMissionStartPosition(type, missionNumber);

		// Parented first, so the local position below is in the same marker space as the other
		// markers.
		_localizationArrive.transform.parent = _rootAccessPoints.transform;
		_localizationArrive.transform.rotation = Quaternion.identity;
		_localizationArrive.transform.localPosition = new Vector3(
					_localizationArrive.Position.x * _pointerMultiplicadorX,
					_localizationArrive.Position.z * _pointerMultiplicadorY, -0.1f);

		//Truck
		_localizationTruck = Instantiate(_localizationTruck);
		type = _localizationTruck.MissionType;
		missionNumber = Game.Instance.MissionManager.getLastMissionAvailable(type);
		if (missionNumber == 0 && Game.Instance.MissionManager.GetMission(type, missionNumber).State == eMissionState.completed)
		{
			missionNumber = Configuration.Instance.getRandomMissionNumber(type);
		}
		_localizationTruck.Position = Game.Instance.MissionManager.GetMissionStartPosition(type, missionNumber);

		_localizationTruck.transform.parent = _rootAccessPoints.transform;
		_localizationTruck.transform.rotation = Quaternion.identity;
		_localizationTruck.transform.localPosition = new Vector3(
					_localizationTruck.Position.x * _pointerMultiplicadorX,
					_localizationTruck.Position.z * _pointerMultiplicadorY, -0.1f);

		//Park
		_localizationPark = Instantiate(_localizationPark);
		type = _localizationPark.MissionType;
		missionNumber = Game.Instance.MissionManager.getLastMissionAvailable(type);
		if (missionNumber == 0 && Game.Instance.MissionManager.GetMission(type, missionNumber).State == eMissionState.completed)
		{
			missionNumber = Configuration.Instance.getRandomMissionNumber(type);
		}
		_localizationPark.Position = Game.Instance.MissionManager.GetMissionStartPosition(type, missionNumber);

		_localizationPark.transform.parent = _rootAccessPoints.transform;
		_localizationPark.transform.rotation = Quaternion.identity;
		_localizationPark.transform.localPosition = new Vector3(
					_localizationPark.Position.x * _pointerMultiplicadorX,
					_localizationPark.Position.z * _pointerMultiplicadorY, -0.1f);


		//Checkpoint
		_localizationCheckpoint = Instantiate(_localizationCheckpoint);
		type = _localizationCheckpoint.MissionType;
		missionNumber = Game.Instance.MissionManager.getLastMissionAvailable(type);
		if (missionNumber == 0 && Game.Instance.MissionManager.GetMission(type, missionNumber).State == eMissionState.completed)
		{
			missionNumber = Configuration.Instance.getRandomMissionNumber(type);
		}
		_localizationCheckpoint.Position = Game.Instance.MissionManager.GetMissionStartPosition(type, missionNumber);

		_localizationCheckpoint.transform.parent = _rootAccessPoints.transform;
		_localizationCheckpoint.transform.rotation = Quaternion.identity;
		_localizationCheckpoint.transform.localPosition = new Vector3(
				_localizationCheckpoint.Position.x * _pointerMultiplicadorX,
				_localizationCheckpoint.Position.z * _pointerMultiplicadorY, -0.1f);


		//Race
		_localizationRace = Instantiate(_localizationRace);
		type = _localizationRace.MissionType;
		missionNumber = Game.Instance.MissionManager.getLastMissionAvailable(type);
		if (missionNumber == 0 && Game.Instance.MissionManager.GetMission(type, missionNumber).State == eMissionState.completed)
		{
			missionNumber = Configuration.Instance.getRandomMissionNumber(type);
		}
		_localizationRace.Position = Game.Instance.MissionManager.GetMissionStartPosition(type, missionNumber);

		_localizationRace.transform.parent = _rootAccessPoints.transform;
		_localizationRace.transform.rotation = Quaternion.identity;
		_localizationRace.transform.localPosition = new Vector3(
				_localizationRace.Position.x * _pointerMultiplicadorX,
				_localizationRace.Position.z * _pointerMultiplicadorY, -0.1f);
	}

	private void createMissionFreeridePoints()
	{
		// Both lists are reset on each call, so a retry starts empty.
		_missionFreeridePositions = new List<Vector3>();
		_missionFreerideAccess = new List<GameObject>();

		// Without a manager it searches again, reschedules itself one second later and returns
		// before creating sprites.
		if (_missionsFreerideManager)
		{
			_missionFreeridePositions = _missionsFreerideManager.getAccessPositions();
		}
		else
		{
			_missionsFreerideManager = FindObjectOfType<MissionsFreeRideManager>();
			Invoke("createMissionFreeridePoints", 1);
			return;
		}

		foreach (Vector3 pos in _missionFreeridePositions)
		{
			// One sprite per access position, in the same order as _missionFreeridePositions.
			GameObject accessSprite = Instantiate(_spriteMissionsFreeride, Vector3.zero, Quaternion.identity);
			accessSprite.transform.parent = _rootAccessPoints.transform;
			accessSprite.transform.localPosition = new Vector3(
					pos.x * _pointerMultiplicadorX,
					pos.z * _pointerMultiplicadorY, -0.1f);

			_missionFreerideAccess.Add(accessSprite);
		}
	}

	private void createRadarPoints()
	{
		// Same retry scheme as the freeride points: search, reschedule in one second, return.
		if (_speedRadarController)
		{
			foreach (RadarController radar in _speedRadarController.getRadares())
			{
				// Only active radars get a marker; their world positions are stored so
				// UpdateMissionsPoints can re-place them.
				if (radar.isActive())
				{
					_radaresPosition.Add(radar.transform.position);

					GameObject radarSprite = Instantiate(_radar);
					radarSprite.transform.parent = _rootAccessPoints.transform;
					radarSprite.transform.localPosition = new Vector3(
							radar.transform.position.x * _pointerMultiplicadorX,
							radar.transform.position.z * _pointerMultiplicadorY, -0.1f);

					_radares.Add(radarSprite);
				}
			}
		}
		else
		{
			_speedRadarController = FindObjectOfType<SpeedRadarController>();
			Invoke("createRadarPoints", 1);
			return;
		}
	}

	private void updateBillsCar()
	{
		// Placed, rotated and pulled back to the edge in the same way as the opponent markers.
		if (_billsCar != null)
		{
			_billsCar.transform.localPosition = new Vector3(
				_iaCar.transform.position.x * _pointerMultiplicadorX,
				_iaCar.transform.position.z * _pointerMultiplicadorY, -0.1f);

			_billsCar.transform.localEulerAngles = new Vector3(0, 0, -_iaCar.transform.eulerAngles.y);

			if (Vector3.Distance(_billsCar.transform.position, _minimap.transform.position) > 1)
			{
				Vector3 dir = _minimap.transform.position - _billsCar.transform.position;
				dir = -1 * dir.normalized;
				_billsCar.transform.position = _minimap.transform.position + new Vector3(dir.x, dir.y, -0.1f);
			}
		}
	}
	#endregion
	
	private void UpdateMissionsPoints()
	{
		if (_created)
		{
			int i = 0;

			// The whole marker root rotates with the camera yaw, matching the map rotation in
			// Update.
			_rootAccessPoints.eulerAngles = new Vector3(0, 0, _camera.eulerAngles.y);

			//RADAR UPDATE
			if (_radaresPosition != null)
			{
				i = 0;
				// Each radar sprite is re-placed from its stored position, then pulled back if it
				// is farther than one unit from the centre.
				foreach (Vector3 pos in _radaresPosition)
				{
					_radares[i].transform.localPosition = new Vector3(
							pos.x * _pointerMultiplicadorX,
							pos.z * _pointerMultiplicadorY, -0.1f);

					if (Vector3.Distance(_radares[i].transform.position, _minimap.transform.position) > 1)
					{
						Vector3 dir = _minimap.transform.position - _radares[i].transform.position;
						dir = -1 * dir.normalized;
						_radares[i].transform.position = _minimap.transform.position + new Vector3(dir.x, dir.y, -0.1f);
					}

					i++;
				}
			}

			//PUNTOS FREERIDE UPDATE
			i = 0;
			// Same placing and edge pull for freeride access markers, indexed in step with their
			// positions.
			foreach (Vector3 pos in _missionFreeridePositions)
			{
				_missionFreerideAccess[i].transform.localPosition = new Vector3(
						pos.x * _pointerMultiplicadorX,
						pos.z * _pointerMultiplicadorY, -0.1f);

				if (Vector3.Distance(_missionFreerideAccess[i].transform.position, _minimap.transform.position) > 1)
				{
					Vector3 dir = _minimap.transform.position - _missionFreerideAccess[i].transform.position;
					dir = -1 * dir.normalized;
					_missionFreerideAccess[i].transform.position = _minimap.transform.position + new Vector3(dir.x, dir.y, -0.1f);
				}

				i++;
			}

			//WAYPOINTS UPDATE
			//ARRIVE waypoint
			_localizationArrive.transform.localPosition = new Vector3(
					_localizationArrive.Position.x * _pointerMultiplicadorX,
					_localizationArrive.Position.z * _pointerMultiplicadorY, -0.1f);

			if (Vector3.Distance(_localizationArrive.transform.position, _minimap.transform.position) > 1)
			{
				Vector3 dir = _minimap.transform.position - _localizationArrive.transform.position;
				dir = -1 * dir.normalized;
				_localizationArrive.transform.position = _minimap.transform.position + new Vector3(dir.x, dir.y, -0.1f);
			}

			//CHECKPOINT waypoint
			_localizationCheckpoint.transform.localPosition = new Vector3(
			_localizationCheckpoint.Position.x * _pointerMultiplicadorX,
			_localizationCheckpoint.Position.z * _pointerMultiplicadorY, -0.1f);

			if (Vector3.Distance(_localizationCheckpoint.transform.position, _minimap.transform.position) > 1)
			{
				Vector3 dir = _minimap.transform.position - _localizationCheckpoint.transform.position;
				dir = -1 * dir.normalized;
				_localizationCheckpoint.transform.position = _minimap.transform.position + new Vector3(dir.x, dir.y, -0.1f);
			}

			//PARK waypoint
			_localizationPark.transform.localPosition = new Vector3(
			_localizationPark.Position.x * _pointerMultiplicadorX,
			_localizationPark.Position.z * _pointerMultiplicadorY, -0.1f);

			if (Vector3.Distance(_localizationPark.transform.position, _minimap.transform.position) > 1)
			{
				Vector3 dir = _minimap.transform.position - _localizationPark.transform.position;
				dir = -1 * dir.normalized;
				_localizationPark.transform.position = _minimap.transform.position + new Vector3(dir.x, dir.y, -0.1f);
			}

			//TRUCK waypoint
			_localizationTruck.transform.localPosition = new Vector3(
			_localizationTruck.Position.x * _pointerMultiplicadorX,
			_localizationTruck.Position.z * _pointerMultiplicadorY, -0.1f);

			if (Vector3.Distance(_localizationTruck.transform.position, _minimap.transform.position) > 1)
			{
				Vector3 dir = _minimap.transform.position - _localizationTruck.transform.position;
				dir = -1 * dir.normalized;
				_localizationTruck.transform.position = _minimap.transform.position + new Vector3(dir.x, dir.y, -0.1f);
			}

			//RACE waypoint
			_localizationRace.transform.localPosition = new Vector3(
				_localizationRace.Position.x * _pointerMultiplicadorX,
				_localizationRace.Position.z * _pointerMultiplicadorY, -0.1f);

			if (Vector3.Distance(_localizationRace.transform.position, _minimap.transform.position) > 1)
			{
				Vector3 dir = _minimap.transform.position - _localizationRace.transform.position;
				dir = -1 * dir.normalized;
				_localizationRace.transform.position = _minimap.transform.position + new Vector3(dir.x, dir.y, -0.1f);
			}
		}
	}

	private void UpdateNextWaypoint()
	{
		// Does nothing until the mission manager has a mission instance.
		if (_missionManager.MissionInstance)
		{
			if (_missionManager.MissionInstance.Initated)
			{
				Vector3 objPos = _missionManager.MissionInstance.GetObjetivePosition();

				// The objective position is placed in marker space like every other marker.
				_nextWaypoint.transform.localPosition = new Vector3(
					objPos.x * _pointerMultiplicadorX,
					objPos.z * _pointerMultiplicadorY, -0.1f);

				Transform objTransform = _missionManager.MissionInstance.GetObjetiveTransform();
				// Rotation and the edge pull happen only when the objective has a transform;
				// otherwise the marker keeps its unclamped position.
				if (objTransform)
				{
					_nextWaypoint.transform.localEulerAngles = new Vector3(0, 0, -objTransform.eulerAngles.y);

					if (Vector3.Distance(_nextWaypoint.transform.position, _minimap.transform.position) > 1)
					{
						Vector3 dir = _minimap.transform.position - _nextWaypoint.transform.position;
						dir = -1 * dir.normalized;
						_nextWaypoint.transform.position = _minimap.transform.position + new Vector3(dir.x, dir.y, -0.1f);
					}
				}
			}
			else
			{
				// Before the mission starts the marker is sent to world (1000, 1000, 1000), out of
				// the minimap view.
				_nextWaypoint.transform.position = new Vector3(1000, 1000, 1000);
			}

			// Once the mission is finished the marker is hidden; nothing here shows it again.
			if (_missionManager.MissionInstance.Finished)
			{
				_nextWaypoint.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Rebuilds radar markers from the radars that are active now. Needs _speedRadarController to
	/// be set already, as createRadarPoints does.
	/// </summary>
	public void removeRadar()
	{
		// Sprites are copied into an array first so the lists can be cleared before the old
		// objects are destroyed.
		GameObject[] oldRadares = new GameObject[_radares.Count];
		int i = 0;
		int total = _radares.Count;
		foreach(GameObject radarSprite in _radares)
		{
			oldRadares[i] = radarSprite;
			i++;
        }

		_radares.Clear();
		_radaresPosition.Clear();

		for(int y = 0; y < total; y++)
        {
			Destroy(oldRadares[y]);
        }

		// Same building step as createRadarPoints, keeping both lists aligned by index.
		foreach (RadarController radar in _speedRadarController.getRadares())
		{
			if (radar.isActive())
			{
				_radaresPosition.Add(radar.transform.position);

				GameObject radarSprite = Instantiate(_radar);
				radarSprite.transform.parent = _rootAccessPoints.transform;
				radarSprite.transform.localPosition = new Vector3(
						radar.transform.position.x * _pointerMultiplicadorX,
						radar.transform.position.z * _pointerMultiplicadorY, -0.1f);

				_radares.Add(radarSprite);
			}
		}
	}
}
