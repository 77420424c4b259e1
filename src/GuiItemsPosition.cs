/*
 * Each time the object is enabled, it slides vertically to the top or bottom edge of the GUI
 * camera's orthographic view, picked by the sign of its current local y. With _startInPosition
 * set, it instead snaps there after one frame. The starting y is kept in _originalPos as the
 * target of RepositionExit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GuiItemsPosition : MonoBehaviour
{
	[SerializeField]
	private bool _startInPosition = false;

	bool _isMoved = false;
	
	float _elapsed = 0;
	float _duration = 1;
	float _originalPos;

	void Start()
    {
	}
	
	void OnEnable()
	{
		StartCoroutine(Reposition());
	}
	
	private IEnumerator Reposition()
	{
		if (!_startInPosition)
		{
			_originalPos = transform.localPosition.y;
			_elapsed = 0;

			while (_elapsed < _duration)
			{
				// _elapsed builds up seconds with the unscaled clock so the slide still runs
				// while the game is paused; with _duration = 1 it lasts about one second.
				_elapsed += Time.unscaledDeltaTime;

				Vector3 pos = transform.localPosition;
				// Lerping from the current y closes a growing share of the remaining gap and lands
				// on the target once _elapsed reaches _duration; orthographicSize 5 and y -2 give
				// target -5, and y 0 counts as positive.
				pos.y = Mathf.Lerp(pos.y, GuiManager.Instance.GuiCamera.orthographicSize * Mathf.Sign(pos.y), _elapsed / _duration);
				transform.localPosition = pos;

				yield return null;
			}
		}
		else
		{
			// Waits one frame before snapping.
			yield return null;
            transform.localPosition = new Vector3(transform.localPosition.x, GuiManager.Instance.GuiCamera.orthographicSize * Mathf.Sign(transform.localPosition.y), transform.localPosition.z);
		}
	}
	
    void Update()
    {
    }

	public void Exit()
	{
	}

	private IEnumerator RepositionExit()
	{
		_elapsed = 0;

		while (_elapsed < _duration)
		{
			// Uses scaled time, so this slide stalls while timeScale is 0.
			_elapsed += Time.deltaTime;

			Vector3 pos = transform.localPosition;
			pos.y = Mathf.Lerp(pos.y, _originalPos, _elapsed / _duration);
			transform.localPosition = pos;

			yield return null;
		}
	}
}
