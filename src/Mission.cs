using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One mission: where the car starts, the objectives to reach in order (the children of
/// _checkpoints, or _checkpoints itself when it has none; a race goes round them _laps times) and
/// the time allowed. The timer runs once the traffic light has turned green (Initiate). Reaching
/// the last objective wins; running out of time or wrecking the car loses. The free-ride
/// challenges (drift, velocity, bills) have no objectives and end when the time is up.
/// </summary>
public class Mission : MonoBehaviour
{
	[SerializeField]
	private Transform _startPoint;
	[SerializeField]
	private GameObject _checkpoints;
	[SerializeField]
	private float _maxTimer = 90f;
	[SerializeField]
	private int _reward = 1000;
	[SerializeField]
	private int _laps = 1;
	[SerializeField]
	[Header("Race")]
	private GameObject _opponents;
	[SerializeField]
	[Header("Park")]
	private float _parkMaxSpeed = 5f;

	private eMission _missionType;
	private int _missionNumber;
	private eMissionState _state;
	private bool _initated;
	private bool _finished;
	private bool _lost;
	private float _timer;
	private ePrize _prize = ePrize.unranked;
	private List<Transform> _objetives;
	private int _objetive;
	private bool _insideObjetive;

	public eMission MissionType { get { return _missionType; } }
	public int MissionNumber { get { return _missionNumber; } }
	public eMissionState State { get { return _state; } set { _state = value; } }
	public bool Initated { get { return _initated; } }
	public bool Finished { get { return _finished; } }
	public bool Lost { get { return _lost; } }
	public float Timer { get { return _timer; } }
	public float MaxTimer { get { return _maxTimer; } }
	public ePrize Prize { get { return _prize; } }
	public int Reward { get { return _reward; } }
	public GameObject Opponents { get { return _opponents; } }

	public bool IsChallenge
	{
		get { return _missionType == eMission.drift || _missionType == eMission.velocity || _missionType == eMission.bills; }
	}

	public Vector3 StartPosition
	{
		get { return _startPoint != null ? _startPoint.position : transform.position; }
	}

	public Quaternion StartRotation
	{
		get { return _startPoint != null ? _startPoint.rotation : transform.rotation; }
	}

	public void Init(eMission pType, int pNumber)
	{
		_missionType = pType;
		_missionNumber = pNumber;
	}

	void Start()
	{
		_timer = _maxTimer;
		_objetives = new List<Transform>();
		if (_checkpoints != null && !IsChallenge)
		{
			foreach (Transform child in _checkpoints.transform)
			{
				_objetives.Add(child);
			}
			if (_objetives.Count == 0)
			{
				_objetives.Add(_checkpoints.transform);
			}
		}
	}

	/// <summary>
	/// The traffic light has turned green: the timer starts.
	/// </summary>
	public void Initiate()
	{
		if (!_initated)
		{
			_initated = true;
			AnalyticsUtils.SendMissionInitialized();
		}
	}

	public Transform GetObjetiveTransform()
	{
		if (_objetives == null || _objetives.Count == 0)
		{
			return null;
		}
		return _objetives[_objetive % _objetives.Count];
	}

	public Vector3 GetObjetivePosition()
	{
		Transform objetive = GetObjetiveTransform();
		return objetive != null ? objetive.position : transform.position;
	}

	/// <summary>
	/// The player's car met pOther: an objective reached, or a bill picked up.
	/// </summary>
	public void CarTriggerEnter(Transform pOther)
	{
		if (!_initated || _finished)
		{
			return;
		}
		MissionBills bills = GetComponent<MissionBills>();
		if (bills != null)
		{
			bills.Collect(pOther);
		}
		if (pOther == GetObjetiveTransform())
		{
			if (_missionType == eMission.park)
			{
				_insideObjetive = true;
			}
			else
			{
				nextObjetive();
			}
		}
	}

	public void CarTriggerExit(Transform pOther)
	{
		if (pOther == GetObjetiveTransform())
		{
			_insideObjetive = false;
		}
	}

	void Update()
	{
		if (!_initated || _finished)
		{
			return;
		}
		_timer = Mathf.Max(_timer - Time.deltaTime, 0);

		CarController car = Game.Instance.CarController;
		// A car parked in its place: inside the objective and almost stopped.
		if (_insideObjetive && car != null && car.VeloKmh < _parkMaxSpeed)
		{
			_insideObjetive = false;
			nextObjetive();
			return;
		}
		CarCollision collision = car != null ? car.GetComponent<CarCollision>() : null;
		if (collision != null && collision.CollidedFactor >= 1)
		{
			end(true);
		}
		else if (_timer <= 0)
		{
			// A challenge ends when its time is up; Game decides whether anything was won.
			end(!IsChallenge);
		}
	}

	private void nextObjetive()
	{
		_objetive++;
		int total = _missionType == eMission.race ? _objetives.Count * Mathf.Max(_laps, 1) : _objetives.Count;
		if (_objetive >= total)
		{
			_objetive = total - 1;
			end(false);
		}
	}

	/// <summary>
	/// A race gives the place as the prize (fourth or worse loses); any other mission gives gold
	/// with half the time or more left, silver with a quarter, bronze with less.
	/// </summary>
	private void end(bool pLost)
	{
		_finished = true;
		_lost = pLost;
		if (!pLost && !IsChallenge)
		{
			if (_missionType == eMission.race)
			{
				CarsPositionWayPoints positions = GetComponentInChildren<CarsPositionWayPoints>();
				int place = positions != null ? positions.getPlayerPosition() : 1;
				_prize = place <= (int)ePrize.bronze ? (ePrize)place : ePrize.unranked;
				_lost = _prize == ePrize.unranked;
			}
			else if (_timer >= _maxTimer * 0.5f)
			{
				_prize = ePrize.gold;
			}
			else if (_timer >= _maxTimer * 0.25f)
			{
				_prize = ePrize.silver;
			}
			else
			{
				_prize = ePrize.bronze;
			}
		}
		Game.Instance.MissionEnded(this);
	}

	/// <summary>
	/// A challenge ends with nothing won: it counts as lost.
	/// </summary>
	public void SetLost()
	{
		_lost = true;
	}
}
