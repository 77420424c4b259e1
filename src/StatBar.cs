/*
 * Scales three bar transforms along X to each value's share of a common maximum.
 */
using UnityEngine;

public class StatBar : MonoBehaviour
{
	[SerializeField]
	private Transform _max;
	[SerializeField]
	private Transform _next;
	[SerializeField]
	private Transform _current;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}

	public void SetValues(float current, float next, float max, float Allmax)
	{
		// For example, current 30, next 45, max 60 and Allmax 100 give X scales of 0.3, 0.45 and
		// 0.6. An Allmax of zero gives infinite or NaN scales.
		_current.localScale = new Vector3(current / Allmax, 1, 1);
		_next.localScale = new Vector3(next / Allmax, 1, 1);
		_max.localScale = new Vector3(max / Allmax, 1, 1);
	}
}
