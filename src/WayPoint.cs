using UnityEngine;

/// <summary>
/// A point of a traffic route; a route is the object whose children are its points, driven in
/// order and round again.
/// </summary>
public class WayPoint : MonoBehaviour
{
	public Transform GetNext()
	{
		Transform route = transform.parent;
		if (route == null)
		{
			return transform;
		}
		return route.GetChild((transform.GetSiblingIndex() + 1) % route.childCount);
	}
}
