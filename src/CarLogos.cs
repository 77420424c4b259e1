using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The brand logo and class badge of a car: one child logo per car, named after its eCar, of which
/// only the car's is shown, and the class letter.
/// </summary>
public class CarLogos : MonoBehaviour
{
	[SerializeField]
	private TextMesh _carClass;

	private List<GameObject> _logos = new List<GameObject>();

	public void Init()
	{
		_logos.Clear();
		foreach (Transform child in transform)
		{
			if (_carClass == null || child != _carClass.transform)
				_logos.Add(child.gameObject);
		}
	}

	public void ShowLogo(eCar pCar, eCarClass pClass)
	{
		foreach (GameObject logo in _logos)
		{
			logo.SetActive(logo.name == pCar.ToString());
		}
		if (_carClass != null)
			_carClass.text = pClass.ToString();
	}
}
