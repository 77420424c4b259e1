using UnityEngine;

/// <summary>
/// Base of the screens. A touch that begins and ends on the same object of this screen calls
/// pressButton with that object; Escape calls pressEscape while this screen is the front one.
/// </summary>
public class Gui : MonoBehaviour
{
	/// <summary>
	/// Camera the touches are cast from; screens may set it in Start, otherwise GuiManager's is used.
	/// </summary>
	protected Camera _GuiCamera;

	[SerializeField]
	private LayerMask _layerMask = -1;

	[SerializeField]
	private float _rayDistance = 20f;

	private GameObject _btnPressed;

	private void Update()
	{
		if (_GuiCamera == null && GuiManager.Instance != null)
		{
			_GuiCamera = GuiManager.Instance.GuiCamera;
		}

		foreach (Touch iTouch in Input.touches)
		{
			if (iTouch.phase == TouchPhase.Began)
			{
				_btnPressed = getTouched(iTouch.position);
			}
			else if (iTouch.phase == TouchPhase.Ended)
			{
				GameObject touched = getTouched(iTouch.position);
				if (touched != null && touched == _btnPressed)
				{
					pressButton(touched);
				}
				_btnPressed = null;
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance != null && GuiManager.Instance.getIsFrontGui(gameObject))
		{
			pressEscape();
		}
	}

	/// <summary>
	/// The object of this screen under the touch, or null when the touch hits nothing of it.
	/// </summary>
	private GameObject getTouched(Vector2 pPosition)
	{
		if (_GuiCamera == null)
		{
			return null;
		}

		RaycastHit hit;
		if (Physics.Raycast(_GuiCamera.ScreenPointToRay(new Vector3(pPosition.x, pPosition.y, 0)), out hit, _rayDistance, _layerMask))
		{
			GameObject touched = hit.transform.gameObject;
			if (touched.transform.IsChildOf(transform))
			{
				return touched;
			}
		}
		return null;
	}

	protected virtual void pressButton(GameObject pButton)
	{
	}

	protected virtual void pressEscape()
	{
		Close();
	}

	protected virtual void Close()
	{
		GuiManager.Instance.DestroyGui(gameObject);
	}
}
