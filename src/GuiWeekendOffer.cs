/*
 * Displays the current weekend pack from WeekendPackManager and sells it as an in-app purchase.
 * Start removes the window if there is no pack or it was already bought. Otherwise it fills coin
 * amounts, car art and upgrade icons, starts a countdown and fetches the store price two seconds
 * later. Pressing buy maps the pack's price tier to a product id and passes BuyPack to the store
 * as the result callback. On success, BuyPack grants the cars, coins and, for single-car packs,
 * free equipped upgrades, then records the purchase in PlayerPrefs so the offer is not shown
 * again.
 */
using UnityEngine;
using System.Collections;
using Stores;
using System.Collections.Generic;

/// Ventana de ofertas especiales de fin de semana.
public class GuiWeekendOffer : Gui
{
	[SerializeField] private GameObject _btnBuy;
	[SerializeField] private GameObject _btnClose;

	[SerializeField]private GameObject _upgradesIcons;
	[SerializeField]private GameObject _upgrade1;
	[SerializeField]private GameObject _upgrade2;
	[SerializeField]private GameObject _upgrade4;
	[SerializeField]private GameObject _upgrade8;

	/// <summary>
	/// Matched by sprite name, which must equal the eCar value's name for a car picture to be set.
	/// </summary>
	[SerializeField]private Sprite[] _carImages;
	[SerializeField]private GameObject _singleCarImage;
	[SerializeField]private GameObject _carOneImage;
	[SerializeField]private GameObject _carTwoImage;

	/// <summary>
	/// Pack type as an int: 0 selects the single-car layout with upgrades, and any other value the
	/// two-car layout.
	/// </summary>
	int _weekendOfferType;
	eCar _carSingleType;
	string _stCarOne;
	eCar _carOneType;
	string _stCarTwo;
	eCar _carTwoType;
	int _cantSilverCoins=0;
	int _cantGoldCoins=0;
	/// Labels con la cantidad de monedas
	[SerializeField] private TextMesh _txSilverCoins, _txGoldCoins;

	[SerializeField]CarLogos _carLogosOne, _carLogosTwo, _carLogosSingle;

	[SerializeField]private TextMesh _textPrice;
	[SerializeField]private TextMesh _textTimeLeft;
	[SerializeField]private GameObject _loading;
	[SerializeField]private GameObject _cocardaDiscount;
	[SerializeField]private TextMesh _cocardaNumber;
	private WeekendPack _actualWeekendPack;
	/// <summary>
	/// Factor from the GUI camera: with orthographicSize 10, the window is drawn at twice its
	/// authored size.
	/// </summary>
	private float _Scale = 1.0f;
	
	private void Start()
	{		
		_GuiCamera = GuiManager.Instance.GuiCamera;
		_Scale = _GuiCamera.orthographicSize / 5; 
		transform.localScale = transform.localScale * _Scale;


		_cocardaDiscount.SetActive(false);
		_actualWeekendPack = Newtonsoft.Json.Linq.WeekendPackManager.Instance.getCurrentPack();
		
		// With no pack, or the offer bought, the window is removed and nothing more is set up.
		if(_actualWeekendPack.IsNull || PlayerPrefs.GetInt("BuyActualWeekendOffer",0)==1)
		{
			GuiManager.Instance.DestroyGui(gameObject);			
			return;
		}
		// Records in PlayerPrefs that the current offer was shown.
		PlayerPrefs.SetInt("OfferActualWeekendOffer",1);

		_weekendOfferType = (int)_actualWeekendPack.WeekendPackType;

		_cantSilverCoins = _actualWeekendPack.SilverCoins;
		
		_cantGoldCoins = _actualWeekendPack.GoldCoins;
	
		
		_txSilverCoins.text = "+ " + _cantSilverCoins.ToString(); 
		_txGoldCoins.text = "+ " + _cantGoldCoins.ToString();
		// True only for type 0, which takes the single-car layout; every other type uses the
		// two-car layout.
		if((_weekendOfferType+1) == 1)
		{
			showOneCarType();
		}else{
			showTwoCarType();
		}

		_textPrice.text = string.Empty;
		
		// The price label stays empty for two seconds while the loading indicator shows, and
		// setPrice hides the indicator.
		Invoke("setPrice",2.0f);
		
		StartCoroutine(iStarterPackTimer());

	}
	
	/// <summary>
	/// Counts down to local midnight 24 hours ahead, or 48 hours ahead on a Saturday, truncated to
	/// 00:00:00.000. Example: Saturday 15:30 gives Monday 00:00, 32.5 hours away, so Days is 1,
	/// Hours is 8 and the label shows 32:30:00. The label refreshes each second and switches to the
	/// expired text once the time is reached.
	/// </summary>
	IEnumerator iStarterPackTimer()
	{
		System.DateTime finishTime = System.DateTime.Now;
		if(finishTime.DayOfWeek == System.DayOfWeek.Saturday)
		{
			finishTime = finishTime.AddHours(48);
		}else{
			finishTime = finishTime.AddHours(24);
		}
		finishTime = finishTime.AddHours(-finishTime.Hour); 
		finishTime = finishTime.AddMinutes(-finishTime.Minute);
		finishTime = finishTime.AddSeconds(-finishTime.Second);
		finishTime = finishTime.AddMilliseconds(-finishTime.Millisecond);
		while (finishTime > System.DateTime.Now)
		{
			System.TimeSpan timespan =  finishTime - System.DateTime.Now;
			
			int hours = timespan.Hours;
			// Days is folded into the hour count by adding 24 once whenever it is positive.
			if(timespan.Days > 0)
			{
				hours += 24;
			}
			_textTimeLeft.text = hours.ToString("n0") + ":" + timespan.Minutes.ToString("D2") + ":" + timespan.Seconds.ToString("D2");
			yield return new WaitForSeconds(1.0f);
		}
		_textTimeLeft.text = Configuration.Instance.GetLanguageValue("lbl_starter_pack_expired");
	}

	void setPrice()
	{
		string price = string.Empty;
		// PackPrice 1 to 4 selects the product id; any other value leaves it empty for GetPrice.
		switch (_actualWeekendPack.PackPrice)
		{
		case 1:
			price ="WeekendOfferOne";
			break;
		case 2:
			price ="WeekendOfferTwo";
			break;
		case 3:
			price ="WeekendOfferThree";
			break;
		case 4:
			price ="WeekendOfferFour";
			break;			
		default:
			break;
		}
		_textPrice.text =  MyStore.Instance.IapHandler.GetPrice(price);
		_loading.SetActive(false);

		// The discount badge appears only for a remote custom offer whose custom pack enables it.
		// The percentage is truncated to a whole number, for example 33.9 shows as 33%.
		if(Newtonsoft.Json.Linq.WeekendPackManager.Instance.RemoteInformation.Weekend_offer_custom && Newtonsoft.Json.Linq.WeekendPackManager.Instance.RemoteInformation.CustomPack.Disccount_graph)
		{
			_cocardaDiscount.SetActive(true);
			_cocardaNumber.text = (int)Newtonsoft.Json.Linq.WeekendPackManager.Instance.RemoteInformation.CustomPack.Disccount_percentage + "%";
		}
	}

	void showOneCarType()
	{
		_carOneImage.SetActive(false);
		_carTwoImage.SetActive(false);
		_carLogosOne.gameObject.SetActive(false);
		_carLogosTwo.gameObject.SetActive(false);

		_upgrade1.SetActive(false);
		_upgrade2.SetActive(false);
		_upgrade4.SetActive(false);
		_upgrade8.SetActive(false);

		// The single-car layout uses only the first entry of CarList.
		_carSingleType = _actualWeekendPack.CarList[0];
		_carLogosSingle.Init();
		_carLogosSingle.ShowLogo(_carSingleType, eCarClass.A);

		string stCarSingle = _carSingleType.ToString();
		SpriteRenderer img = _singleCarImage.GetComponent<SpriteRenderer>();
		// The loop does not stop at a match, so if several sprites share the name, the last one
		// wins.
		for (int i = 0; i < _carImages.Length; i++) 
		{
			if(_carImages[i].name == stCarSingle)
			{
				img.sprite = _carImages[i];
			}
			
		}

		List<int> upgradeList = _actualWeekendPack.UpgradeList;
		// Upgrade values 1, 2, 4 and 8 each turn on their own icon; other values show nothing.
		foreach (int upgrade in upgradeList)
		{
			switch (upgrade)
			{
			case 1:
				_upgrade1.SetActive(true);
				break;
			case 2:
				_upgrade2.SetActive(true);
				break;
			case 4:
				_upgrade4.SetActive(true);
				break;
			case 8:
				_upgrade8.SetActive(true);
				break;
			}
		}

	}

	void showTwoCarType()
	{
		_singleCarImage.SetActive(false);
		_carLogosSingle.gameObject.SetActive(false);

		_upgradesIcons.SetActive(false);

		// Needs at least two entries in CarList, one for each displayed car.
		_carOneType = _actualWeekendPack.CarList[0];
		_carLogosOne.Init();
		_carLogosOne.ShowLogo(_carOneType, eCarClass.A);
		_stCarOne = _carOneType.ToString();

		_carTwoType= _actualWeekendPack.CarList[1];
		_carLogosTwo.Init();
		_carLogosTwo.ShowLogo(_carTwoType, eCarClass.A);
		_stCarTwo = _carTwoType.ToString();


		SpriteRenderer img1 = _carOneImage.GetComponent<SpriteRenderer>();
		SpriteRenderer img2 = _carTwoImage.GetComponent<SpriteRenderer>();
		for (int i = 0; i < _carImages.Length; i++) 
		{
			// Because of the else-if, a sprite that matches car one is never checked against car
			// two.
			if(_carImages[i].name == _stCarOne)
			{
				img1.sprite = _carImages[i];
			}else if(_carImages[i].name == _stCarTwo)
			{
				img2.sprite = _carImages[i];
			}
			
		}
		
		
	}
	
	/// Comprobamos los botones pulsados.
	protected override void pressButton(GameObject pButton)
	{
		if(pButton == _btnBuy)
		{
			// Uses the same price-tier to product-id mapping as setPrice, so the two switches must
			// change together.
			string cant = string.Empty;
			switch (_actualWeekendPack.PackPrice)
			{
			case 1:
				cant ="WeekendOfferOne";
				break;
			case 2:
				cant ="WeekendOfferTwo";
				break;
			case 3:
				cant ="WeekendOfferThree";
				break;
			case 4:
				cant ="WeekendOfferFour";
				break;			
			default:
				break;
			}
			// BuyPack is passed as the callback and grants the pack only when called with true.
			MyStore.Instance.BuyIAPProduct(cant, BuyPack, true);
		}else if(pButton == _btnClose)
		{		
			Close();
		}
	}
	
	// Realiza la transacción del pack a comprar.
	private void BuyPack(bool pValue)
	{

		
		if(pValue == true)
		{
			// Single-car packs grant the car, both currencies and each listed upgrade; two-car
			// packs grant both cars and the coins only.
			if((_weekendOfferType+1) == 1)
			{
				MyStore.Instance.GiveCar(_carSingleType);
				MyStore.Instance.GiveCoins(_cantSilverCoins, eCurrency.coin1);
				MyStore.Instance.GiveCoins(_cantGoldCoins, eCurrency.coin2);
				
				// A zero-coin price, so each upgrade kit is bought without charging the player.
				StorePrice price = new StorePrice(eCurrency.coin1,0);

				List<int> upgradeList = _actualWeekendPack.UpgradeList;
				CarUpgrades carUpgrades = FindObjectOfType<CarUpgrades>();
				// The car's upgrade set is read once and threaded through the loop, so each
				// equipped upgrade builds on the previous ones and is saved after every step.
				eUpgradeIndex upgradeIndex = Configuration.Instance.Car.getUpgrades(_carSingleType);

				foreach (int upgrade in upgradeList)
				{
					MyStore.Instance.BuyAccesory(_carSingleType,eAccesory.upgradeKit, upgrade, price, null);
				
					switch (upgrade)
					{
					case 1:
						upgradeIndex = carUpgrades.SetUpgradeEquiped(eUpgradeIndex.UpgradeSpeed,upgradeIndex);
						break;
					case 2:
						upgradeIndex = carUpgrades.SetUpgradeEquiped(eUpgradeIndex.UpgradeAcceleration,upgradeIndex);
						break;
					case 4:
						upgradeIndex = carUpgrades.SetUpgradeEquiped(eUpgradeIndex.UpgradeGrip,upgradeIndex);
						break;
					case 8:
						upgradeIndex = carUpgrades.SetUpgradeEquiped(eUpgradeIndex.UpgradeRace,upgradeIndex);
						break;
					}
					
					Configuration.Instance.Car.setUpgrades(_carSingleType,upgradeIndex);

					
				}
				
				
				
			}else{
				MyStore.Instance.GiveCar(_carOneType);
				MyStore.Instance.GiveCar(_carTwoType);
				MyStore.Instance.GiveCoins(_cantSilverCoins, eCurrency.coin1);
				MyStore.Instance.GiveCoins(_cantGoldCoins, eCurrency.coin2);
			}
			// For non-custom offers, the purchase is also recorded per pack under a key chosen by
			// the stored WeekendOfferType, which defaults to 1. Types outside 1 to 4 record
			// nothing.
			if(!Newtonsoft.Json.Linq.WeekendPackManager.Instance.RemoteInformation.Weekend_offer_custom)
			{
				switch (PlayerPrefs.GetInt("WeekendOfferType",1))
				{
				case 1:
					PlayerPrefs.SetInt("BuyPackOne",1);
					break;
				case 2:
					PlayerPrefs.SetInt("BuyPackTwo",1);
					break;
				case 3:
					PlayerPrefs.SetInt("BuyPackThree",1);
					break;
				case 4:
					PlayerPrefs.SetInt("BuyPackFour",1);
					break;
				default:
					break;
				}
			}
			
			// Once this flag is set, Start destroys the window whenever it opens again.
			PlayerPrefs.SetInt("BuyActualWeekendOffer",1);
			
		}
		
		// The window closes whether or not the purchase succeeded.
		Close();
	}
}
