using UnityEngine;

/// <summary>
/// The driving controls on screen: pedals, and either arrows or a wheel to steer (as chosen in the
/// configuration, on the chosen side). Every frame the buttons held down, or the keyboard axes,
/// become the player's car controls; a tap on pause or Escape opens the pause menu.
/// </summary>
public class GuiJoystick : Gui
{
	[SerializeField]
	private LayerMask _LayerMask = -1;
	[SerializeField]
	private GameObject _btnAccelerate;
	[SerializeField]
	private GameObject _btnBrake;
	[SerializeField]
	private GameObject _btnLeft;
	[SerializeField]
	private GameObject _btnRight;
	[SerializeField]
	private GameObject _steeringWheel;
	[SerializeField]
	private GameObject _btnPause;
	[SerializeField]
	[Header("Layout")]
	private GameObject _arrows;
	[SerializeField]
	private GameObject _steeringControls;
	[SerializeField]
	private GameObject _pedals;

	// The Escape that resumed the game from the pause menu made this screen: it must not pause again.
	private int _madeInFrame;

	void Awake()
	{
		_madeInFrame = Time.frameCount;
	}

	void Start()
	{
		Activate();
	}

	/// <summary>
	/// Shows the steering chosen in the configuration on its side and releases every control.
	/// </summary>
	public void Activate()
	{
		bool wheel = Configuration.Instance.getControls() == eControls.SteeringWheel;
		_arrows.SetActive(!wheel);
		_steeringWheel.SetActive(wheel);

		float side = Configuration.Instance.getControlSide() == eControlSide.Left ? -1 : 1;
		Vector3 steering = _steeringControls.transform.localPosition;
		_steeringControls.transform.localPosition = new Vector3(side * Mathf.Abs(steering.x), steering.y, steering.z);
		Vector3 pedals = _pedals.transform.localPosition;
		_pedals.transform.localPosition = new Vector3(-side * Mathf.Abs(pedals.x), pedals.y, pedals.z);

		setControls(0, 0, 0);
	}

	void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && Time.frameCount != _madeInFrame && Game.Instance != null)
		{
			Game.Instance.Pause();
		}

		float throttle = 0;
		float brake = 0;
		float steer = 0;
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				continue;
			}
			GameObject button = getTouched(touch.position);
			if (button == null)
			{
				continue;
			}
			if (button == _btnAccelerate) throttle = 1;
			if (button == _btnBrake) brake = 1;
			if (button == _btnLeft) steer -= 1;
			if (button == _btnRight) steer += 1;
			if (button == _steeringWheel)
			{
				// The wheel turns with how far the finger is from its centre: 100 pixels is full lock.
				float centre = _GuiCamera.WorldToScreenPoint(_steeringWheel.transform.position).x;
				steer = Mathf.Clamp((touch.position.x - centre) / 100f, -1, 1);
			}
		}

		float vertical = Input.GetAxis("Vertical");
		float horizontal = Input.GetAxis("Horizontal");
		throttle = Mathf.Max(throttle, vertical);
		brake = Mathf.Max(brake, -vertical);
		if (steer == 0)
		{
			steer = horizontal;
		}
		setControls(throttle, brake, steer);
	}

	void OnDestroy()
	{
		setControls(0, 0, 0);
	}

	protected override void pressButton(GameObject pButton)
	{
		if (pButton == _btnPause && Game.Instance != null)
		{
			Game.Instance.Pause();
		}
	}

	/// <summary>
	/// Escape is read every frame in LateUpdate, whichever screen is in front.
	/// </summary>
	protected override void pressEscape()
	{
	}

	private GameObject getTouched(Vector2 pPosition)
	{
		if (_GuiCamera == null)
		{
			return null;
		}
		RaycastHit hit;
		if (Physics.Raycast(_GuiCamera.ScreenPointToRay(new Vector3(pPosition.x, pPosition.y, 0)), out hit, 20f, _LayerMask))
		{
			return hit.transform.gameObject;
		}
		return null;
	}

	private void setControls(float pThrottle, float pBrake, float pSteer)
	{
		if (Game.Instance == null || Game.Instance.CarController == null)
		{
			return;
		}
		ControlsManager.CarControls controls = Game.Instance.CarController.Controls;
		if (controls != null)
		{
			controls.throttleInput = pThrottle;
			controls.brakeInput = pBrake;
			controls.steerInput = pSteer;
		}
	}
}
