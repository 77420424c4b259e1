/*
 * A spawn location facing one of four cardinal directions. It hands out the route that its
 * starting WayPoint belongs to.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    [SerializeField]private WayPoint _StartFromThis;
    [SerializeField]private CardinalDirection _Direction;

	/// <summary>
	/// The starting waypoint's parent object stands for the route. It is only set in Start, so
	/// GetNewRoute returns null before then.
	/// </summary>
	private GameObject _Route;

	public CardinalDirection Direction{
		get { return _Direction; }
	}

    private void Start()
    {
        SetDirection();
		_Route = _StartFromThis.transform.parent.gameObject;
    }

	/// <summary>
	/// Returns the route object and, through pWayPoint, the waypoint to start from.
	/// </summary>
	public GameObject GetNewRoute(out Transform pWayPoint)
	{
		pWayPoint = _StartFromThis.transform;
		return _Route;
	}

    private void SetDirection()
    {
        // The chosen direction sets the local yaw: North 0, East 90, South 180 and West 270
        // degrees.
        if (_Direction == CardinalDirection.North){
			transform.localEulerAngles = Vector3.zero;
		}
		else if (_Direction == CardinalDirection.South){
			transform.localEulerAngles = Vector3.up * 180;
		}
		else if(_Direction == CardinalDirection.East){
			transform.localEulerAngles = Vector3.up * 90;
		}
		else if(_Direction == CardinalDirection.West){
			transform.localEulerAngles = Vector3.up * 270;
		}
    }
}
