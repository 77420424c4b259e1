using UnityEngine;

/// <summary>
/// The route markers shown on the streets; its children are the markers.
/// </summary>
public class GPSWaypointsController : MonoBehaviour
{
	public void deactiveGps()
	{
		foreach (Transform marker in transform)
		{
			marker.gameObject.SetActive(false);
		}
	}
}
