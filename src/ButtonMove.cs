using UnityEngine;

/// <summary>
/// A mission-kind button of the mission selection: it grows a little while the finger is on it or
/// while its kind is the selected one, and stays still once the screen is leaving.
/// </summary>
public class ButtonMove : MonoBehaviour
{
	[SerializeField]
	private float _selectedScale = 1.1f;
	[SerializeField]
	private float _speed = 8f;

	private bool _canMove;
	private bool _isSelected;
	private bool _static;
	private Vector3 _scale;

	void Awake()
	{
		_scale = transform.localScale;
	}

	public void setCanMove(bool pValue)
	{
		_canMove = pValue;
	}

	public void setIsSelected(bool pValue)
	{
		_isSelected = pValue;
	}

	public void setStatic(bool pValue)
	{
		_static = pValue;
	}

	void Update()
	{
		if (_static)
		{
			return;
		}
		Vector3 target = _canMove || _isSelected ? _scale * _selectedScale : _scale;
		transform.localScale = Vector3.Lerp(transform.localScale, target, _speed * Time.deltaTime);
	}
}
