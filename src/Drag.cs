using UnityEngine;

/// <summary>
/// Scrolls a list (the store's packs sideways, the missions up and down) as a finger drags, or a
/// step at a time from the arrow buttons, kept between the up and the down position.
/// </summary>
public class Drag : MonoBehaviour
{
	[SerializeField]
	private bool _horizontal = true;
	[SerializeField]
	private float _speed = 0.01f;
	[SerializeField]
	private float _step = 2.95f;
	/// <summary>
	/// The child marking the top of the list ("PonterDrag").
	/// </summary>
	[SerializeField]
	private Transform _pointerDrag;

	private float _upPosition;
	private float _downPosition;

	public void setUpPosition(float pValue)
	{
		_upPosition = pValue;
	}

	public void setDownPosition(float pValue)
	{
		_downPosition = pValue;
	}

	public void setPointerDragUpPosition(Vector3 pValue)
	{
		if (_pointerDrag != null)
			_pointerDrag.localPosition = pValue;
	}

	/// <summary>
	/// Moves the list one step: 1 back towards its start (the left arrow), -1 on towards its end.
	/// </summary>
	public void pressDragButton(int pDirection)
	{
		move(pDirection * _step);
	}

	void Update()
	{
		if (Input.touchCount == 1 && !GuiManager.Instance.ButtonPressed)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved)
			{
				move((_horizontal ? touch.deltaPosition.x : touch.deltaPosition.y) * _speed);
			}
		}
	}

	private void move(float pDelta)
	{
		Vector3 position = transform.localPosition;
		float value = Mathf.Clamp((_horizontal ? position.x : position.y) + pDelta, Mathf.Min(_upPosition, _downPosition), Mathf.Max(_upPosition, _downPosition));
		if (_horizontal)
			position.x = value;
		else
			position.y = value;
		transform.localPosition = position;
	}
}
