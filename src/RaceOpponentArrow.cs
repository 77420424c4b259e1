/*
 * Each frame, turns this object toward an AI opponent behind the player's car and fades the arrow
 * renderer with that opponent's distance. Alpha is set to 0 when no opponent lies behind the car.
 */
using UnityEngine;

public class RaceOpponentArrow : MonoBehaviour
{
	private GameObject _car;
	private GameObject _nearOpponent;
	[SerializeField]
	private Renderer _arrow;

	private void Start()
	{
		_car = Game.Instance.CarGameObject;
		// Places the arrow 0.2 up and half the car collider's length plus 0.5 ahead, so a length
		// of 4 gives z 2.5.
		_arrow.transform.localPosition = new Vector3(0f, 0.2f, Game.Instance.CarGameObject.GetComponent<CarCollision>().GetCollider().size.z * 0.5f + 0.5f);
		_arrow.GetComponentInChildren<Renderer>();
	}

	void Update()
	{
		_nearOpponent = Game.Instance.OpponentIaCarControllers[0].gameObject;
		Vector3 carPos = _car.transform.position - _car.transform.forward * 2;
		Vector3 carPos2 = _car.transform.position - _car.transform.forward * 1;
		float distance = float.MaxValue;
		float distance2 = Vector3.Distance(carPos2, _nearOpponent.transform.position);
		float tDist = 0;
		float tDist2 = 0;
		// An opponent counts only if it is nearer the point 2 units behind the car than the point
		// 1 unit behind, which means it lies to the rear. The nearest such opponent is kept.
		foreach (CarController item in Game.Instance.OpponentIaCarControllers)
		{
			tDist = Vector3.Distance(carPos, item.transform.position);
			tDist2 = Vector3.Distance(carPos2, item.transform.position);
			if (tDist < distance && tDist < tDist2)
			{
				distance = tDist;
				distance2 = tDist2;
				_nearOpponent = item.gameObject;
			}
		}
		// comparison for hide and show arrow

		float alpha = 0.95f - (distance / 50);
		if (distance >= distance2)
		{
			alpha = 0;
		}
		_arrow.material.color = new Color(1f, 1f, 1f, alpha);

		transform.LookAt(_nearOpponent.transform);
	}
}
