using UnityEngine;

/// <summary>
/// Turns the menu camera round the shown car as a finger drags, and brings it nearer or farther,
/// between the min and max distance, as two fingers pinch. It looks at a point offsetY above the
/// car.
/// </summary>
public class DragMouseOrbit : MonoBehaviour
{
	[SerializeField]
	private float _xSpeed = 0.2f;
	[SerializeField]
	private float _ySpeed = 0.1f;
	[SerializeField]
	private float _zoomSpeed = 0.02f;
	[SerializeField]
	private float _yMinLimit = 0f;
	[SerializeField]
	private float _yMaxLimit = 60f;

	private Transform _target;
	private float _minDistance = 10f;
	private float _maxDistance = 12.5f;
	private float _distance = 12.5f;
	private float _offsetY = 1f;
	private float _x = 135f;
	private float _y = 15f;

	public void setTarget(Transform pTarget)
	{
		_target = pTarget;
	}

	public void setMaxDistance(float pValue)
	{
		_maxDistance = pValue;
	}

	public void setMinDistance(float pValue)
	{
		_minDistance = pValue;
	}

	public void setDistanceToMax()
	{
		_distance = _maxDistance;
	}

	public void setOffsetY(float pValue)
	{
		_offsetY = pValue;
	}

	void LateUpdate()
	{
		if (_target == null)
			return;

		// A touch on a menu button is no drag.
		if (Input.touchCount == 1 && !GuiManager.Instance.ButtonPressed)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved)
			{
				_x += touch.deltaPosition.x * _xSpeed;
				_y = Mathf.Clamp(_y - touch.deltaPosition.y * _ySpeed, _yMinLimit, _yMaxLimit);
			}
		}
		else if (Input.touchCount == 2)
		{
			Touch a = Input.GetTouch(0);
			Touch b = Input.GetTouch(1);
			float before = ((a.position - a.deltaPosition) - (b.position - b.deltaPosition)).magnitude;
			float now = (a.position - b.position).magnitude;
			_distance = Mathf.Clamp(_distance - (now - before) * _zoomSpeed, _minDistance, _maxDistance);
		}

		Quaternion rotation = Quaternion.Euler(_y, _x, 0);
		transform.rotation = rotation;
		transform.position = _target.position + Vector3.up * _offsetY - rotation * Vector3.forward * _distance;
	}
}
