using UnityEngine;

/// <summary>
/// Drives a car from its controls in ControlsManager (the player's screen controls, or an AI
/// driver): the throttle speeds it up to _maxSpeed, the brake slows it and, once stopped with the
/// automatic gearbox, backs it up; the wheel turns it faster the quicker it goes. It moves by its
/// Rigidbody's velocity each fixed step.
/// </summary>
public class CarController : MonoBehaviour
{
	private const float cGravity = 9.81f;

	[SerializeField]
	private eCar _carType;
	[SerializeField]
	private eCarClass _carClass;
	[SerializeField]
	private bool _isTruck;
	[SerializeField]
	private float _strength = 1f;
	[SerializeField]
	[Header("Store")]
	private StorePrice[] _storePrices;

	[SerializeField]
	[Header("Driving")]
	private float _maxSpeed = 180f;
	[SerializeField]
	private float _maxReverseSpeed = 30f;
	/// <summary>
	/// km/h gained per second at full throttle.
	/// </summary>
	[SerializeField]
	private float _acceleration = 40f;
	[SerializeField]
	private float _brakeDeceleration = 100f;
	[SerializeField]
	private float _rollingDeceleration = 8f;
	/// <summary>
	/// Degrees per second turned at full lock, from 30 km/h up.
	/// </summary>
	[SerializeField]
	private float _steerSpeed = 70f;
	[SerializeField]
	private float _driftMinSpeed = 50f;

	private string _id;
	private bool _canShift = true;
	private float _speed;
	private float _verticalSpeed;
	private float _groundHeight;
	private Rigidbody _rigidbody;

	private float _throttle;
	private float _steer;
	/// <summary>
	/// Brake applied in the last step (the brake lights follow it).
	/// </summary>
	public float brake;

	public eCar CarType { get { return _carType; } }
	public eCarClass CarClass { get { return _carClass; } }
	public bool IsTruck { get { return _isTruck; } }
	public float Strength { get { return _strength; } }
	public StorePrice[] StorePrices { get { return _storePrices; } }
	public string Id { get { return _id; } }

	public ControlsManager.CarControls Controls
	{
		get { return ControlsManager.Instance.GetControls(_id); }
	}

	public float VeloKmh
	{
		get { return Mathf.Abs(_speed); }
	}

	public bool IsDrifting
	{
		get { return VeloKmh >= _driftMinSpeed && Mathf.Abs(_steer) >= 0.8f && IsGrounded; }
	}

	public bool IsGrounded
	{
		get { return transform.position.y <= _groundHeight + 0.05f; }
	}

	void Awake()
	{
		_id = "Car" + GetInstanceID();
		_rigidbody = GetComponent<Rigidbody>();
		if (_rigidbody == null)
		{
			_rigidbody = gameObject.AddComponent<Rigidbody>();
		}
	}

	void Start()
	{
		_groundHeight = transform.position.y;
	}

	/// <summary>
	/// Without shifting the gear stays where it was set (the showroom car is kept in park).
	/// </summary>
	public void SetCanShift(bool pValue)
	{
		_canShift = pValue;
	}

	/// <summary>
	/// This component is the car's drivetrain: disabling it stops the car being driven.
	/// </summary>
	public MonoBehaviour getDrivetrain()
	{
		return this;
	}

	void FixedUpdate()
	{
		float dt = Time.deltaTime;
		ControlsManager.CarControls controls = Controls;
		_throttle = controls != null ? Mathf.Clamp01(controls.throttleInput) : 0;
		brake = controls != null ? Mathf.Clamp01(controls.brakeInput) : 0;
		_steer = controls != null ? Mathf.Clamp(controls.steerInput, -1, 1) : 0;

		if (controls != null && _canShift && Mathf.Abs(_speed) < 1f)
		{
			if (brake > 0 && _throttle == 0)
			{
				controls.gearInput = "R";
			}
			else if (_throttle > 0)
			{
				controls.gearInput = "D";
			}
		}

		string gear = controls != null ? controls.gearInput : "N";
		// In reverse the brake pedal drives backwards and the throttle brakes.
		float drive = gear == "D" ? _throttle : gear == "R" ? -brake : 0;
		float slow = gear == "R" ? _throttle : brake;
		if (gear == "P")
		{
			_speed = 0;
		}
		_speed += drive * _acceleration * dt;
		float deceleration = slow * _brakeDeceleration + (drive == 0 ? _rollingDeceleration : 0);
		_speed = Mathf.MoveTowards(_speed, 0, deceleration * dt);
		_speed = Mathf.Clamp(_speed, -_maxReverseSpeed, _maxSpeed);

		float yawRate = _steer * _steerSpeed * Mathf.Clamp01(Mathf.Abs(_speed) / 30f) * Mathf.Sign(_speed);

		if (IsGrounded && _verticalSpeed <= 0)
		{
			_verticalSpeed = 0;
			transform.position = new Vector3(transform.position.x, _groundHeight, transform.position.z);
		}
		else
		{
			_verticalSpeed -= cGravity * dt;
		}
		Vector3 forward = new Vector3(transform.forward.x, 0, transform.forward.z).normalized;
		_rigidbody.velocity = forward * (_speed / 3.6f) + Vector3.up * _verticalSpeed;
		_rigidbody.angularVelocity = Vector3.up * yawRate * Mathf.Deg2Rad;
	}

	void OnTriggerEnter(Collider pOther)
	{
		if (Game.Instance != null && Game.Instance.CarController == this)
		{
			Game.Instance.CarTriggerEnter(pOther);
		}
	}

	void OnTriggerExit(Collider pOther)
	{
		if (Game.Instance != null && Game.Instance.CarController == this)
		{
			Game.Instance.CarTriggerExit(pOther);
		}
	}

	/// <summary>
	/// A pedestrian hit falls as a ragdoll; anything else takes most of the speed away.
	/// </summary>
	void OnCollisionEnter(Collision pCollision)
	{
		People people = pCollision.gameObject.GetComponentInParent<People>();
		if (people != null)
		{
			AnimatorToRagdoll ragdoll = pCollision.gameObject.GetComponentInParent<AnimatorToRagdoll>();
			if (ragdoll != null)
			{
				ragdoll.SetChildRigidBodiesKinimatic(false);
			}
			people.SetCollision();
			GameMessenger.Broadcast(GameMessageType.pedestrian, 1);
			return;
		}
		_speed *= 0.3f;
	}
}
