using UnityEngine;

/// <summary>
/// The in-game camera rig: it follows the player's car from behind and above, turning with it
/// smoothly, and looks at the car.
/// </summary>
public class CarCamerasController : MonoBehaviour
{
	[SerializeField]
	private float _distance = 7f;
	[SerializeField]
	private float _height = 3f;
	[SerializeField]
	private float _rotationDamping = 3f;

	private Transform _target;
	private float _yaw;

	public void SetTarget(Transform pTarget)
	{
		_target = pTarget;
		if (_target != null)
		{
			_yaw = _target.eulerAngles.y;
			follow();
		}
	}

	void LateUpdate()
	{
		if (_target == null)
		{
			return;
		}
		_yaw = Mathf.LerpAngle(_yaw, _target.eulerAngles.y, _rotationDamping * Time.deltaTime);
		follow();
	}

	private void follow()
	{
		transform.position = _target.position - Quaternion.Euler(0, _yaw, 0) * Vector3.forward * _distance + Vector3.up * _height;
		transform.LookAt(_target.position + Vector3.up);
	}
}
