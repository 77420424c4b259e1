using UnityEngine;

/// <summary>
/// The place in the menu where the chosen car stands; its child camera looks at it.
/// </summary>
public class GuiCarPosition : MonoBehaviour
{
	private GameObject _car;

	/// <summary>
	/// Puts a new car of pType here in place of the one shown. The old car is hidden at once, so
	/// FindObjectOfType finds only the new one before the old one is destroyed.
	/// </summary>
	public void InstantiateCar(eCar pType)
	{
		if (_car != null)
		{
			_car.SetActive(false);
			Destroy(_car);
		}
		_car = Instantiate(PrefabsList.Instance.getCar(pType), transform.position, transform.rotation);
	}
}
