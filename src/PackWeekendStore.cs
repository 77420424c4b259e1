/*
 * Fills the weekend-offer panel from the current weekend pack in Start. The pack type plus one
 * selects the single-car layout (1) or the two-car layout (any other value). Each layout hides the
 * other layout's objects and sets car sprites by matching sprite names against car enum names. The
 * single layout also turns on one icon for each upgrade value 1, 2, 4 or 8 in the pack. The coin
 * amounts are copied from the pack into fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackWeekendStore : MonoBehaviour
{
	[SerializeField]
	GameObject _singleCarImage;

	// Iconos de upgrades que desbloquea la compra
	[SerializeField]
	GameObject _upgradesIcons;
	[SerializeField]
	GameObject _upgrade1;
	[SerializeField]
	GameObject _upgrade2;
	[SerializeField]
	GameObject _upgrade4;
	[SerializeField]
	GameObject _upgrade8;

	[SerializeField]
	GameObject _carOneImage;

	[SerializeField]
	GameObject _carTwoImage;

	[SerializeField]
	private Sprite[] _carImages;
	//-------------------------------------------

	// Tipo del pack de compra: 1=single, 2=double
	private int _weekendOfferType;
	
	private eCar _carSingleType;

	// Nombre del objeto del coche
	private string _stCarOne;
	
	// Tipo del coche en pack de dos vehiculos
	private eCar _carOneType;

	// Nombre del objeto del coche
	private string _stCarTwo;
	
	// Tipo del coche en pack de dos vehiculos
	private eCar _carTwoType;

	// cantidad de monedas a entregar
	private int _cantSilverCoins = 0;
	private int _cantGoldCoins = 0;

	private WeekendPack _wp;

	private void Start()
	{
		_wp = Newtonsoft.Json.Linq.WeekendPackManager.Instance.getCurrentPack();
		if(!_wp.IsNull)
		{
			// Pack type enum value 0 gives 1 (one car) and value 1 gives 2 (two cars).
			_weekendOfferType = (int)_wp.WeekendPackType + 1;
			_cantSilverCoins = _wp.SilverCoins;
			_cantGoldCoins = _wp.GoldCoins;
			if(_weekendOfferType == 1)
			{
				showOneCarType();
			}
			else
			{
				showTwoCarType();
			}
		}
		
	}

	private void showOneCarType()
	{
		_carOneImage.SetActive(false);
		_carTwoImage.SetActive(false);
		_upgrade1.SetActive(false);
		_upgrade2.SetActive(false);
		_upgrade4.SetActive(false);
		_upgrade8.SetActive(false);

		// Only the first car is used, so CarList must hold at least one entry.
		_carSingleType = _wp.CarList[0];
		string carName = _carSingleType.ToString();

		SpriteRenderer sr = _singleCarImage.GetComponent<SpriteRenderer>();
		// There is no break, so if several sprites share the name the last one wins; no match
		// leaves the sprite unchanged.
		for(int i=0; i<_carImages.Length; i++)
		{
			if(_carImages[i].name == carName)
			{
				sr.sprite = _carImages[i];
			}
		}

		// Values other than 1, 2, 4 and 8 are ignored, and a repeated value only re-activates the
		// same icon.
		foreach(int upgrade in _wp.UpgradeList)
		{
			switch(upgrade)
			{
				case 1:
				{
					_upgrade1.SetActive(true);
					break;
				}
				case 2:
				{
					_upgrade2.SetActive(true);
					break;
				}
				case 4:
				{
					_upgrade4.SetActive(true);
					break;
				}
				case 8:
				{
					_upgrade8.SetActive(true);
					break;
				}
			}

		}
	}

	private void showTwoCarType()
	{
		_singleCarImage.SetActive(false);
		_upgradesIcons.SetActive(false);

		// Reads the first two entries, so CarList must hold at least two cars.
		_carOneType = _wp.CarList[0];
		_stCarOne = _carOneType.ToString();

		_carTwoType = _wp.CarList[1];
		_stCarTwo = _carTwoType.ToString();

		SpriteRenderer srCarOne = _carOneImage.GetComponent<SpriteRenderer>();
		SpriteRenderer srCarTwo = _carTwoImage.GetComponent<SpriteRenderer>();
		for(int i=0; i<_carImages.Length; i++)
		{
			// Because of the else-if, a sprite whose name matches both cars fills only the first
			// slot.
			if(_carImages[i].name == _stCarOne)
			{
				srCarOne.sprite = _carImages[i];
			}
			else if(_carImages[i].name == _stCarTwo)
			{
				srCarTwo.sprite = _carImages[i];
			}
		}
	}

	private void Update()
	{
	
	}
}
