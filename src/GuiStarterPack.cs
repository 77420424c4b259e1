/*
 * Offer screen for one of two starter packs. Init picks the pack, scales the screen to the GUI
 * camera, fills in the fixed coin amounts and image, schedules the price lookup and starts the
 * expiry countdown. The buy button starts a store purchase with BuyStarterPack as the callback. On
 * success that callback grants and equips the car, grants the coins, closes the offer and
 * refreshes any open car-selection and store screens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public partial class GuiStarterPack : Gui
{
	#region Serialize Variables
	[SerializeField]
	private GameObject _btnClose;
	[SerializeField]
	private GameObject _btnBuy;

	[SerializeField]
	private TextMesh _textPrice;
	[SerializeField]
	private TextMesh _textDiscount;
	[SerializeField]
	private TextMesh _textGoldCoins;
	[SerializeField]
	private TextMesh _textSilverCoins;
	[SerializeField]
	private TextMesh _textTimeLeft;

	[SerializeField]
	private GameObject _imageStarterPackOne;
	[SerializeField]
	private GameObject _imageStarterPackTwo;
	#endregion

	#region Other Variables
	private ePlayerStatType _playerType = new ePlayerStatType();
	private bool _isStarterPackOne;
	private float _Scale;
	#endregion

	#region Properties
	public bool IsStarterPackOne
	{
		get { return _isStarterPackOne; }
		set { _isStarterPackOne = value; }
	}
	#endregion

	#region Monobehaviour Methods
	private void Start() { }
	#endregion

	/// <summary>
	/// Runs 1.1 s after Init through Invoke by name. The price text changes only if the store's
	/// product list contains this pack's id; otherwise it keeps its previous text.
	/// </summary>
	private void setPrice()
	{
		string storeID = string.Empty;
		if (IsStarterPackOne)
			storeID = "StarterPack";
		else
			storeID = "StarterPack2";

		List<Product> products = MyStore.Instance.IapHandler.GetProductsDetails();
		foreach (var item in products)
		{
			if (storeID == item.definition.id)
			{
				_textPrice.text = MyStore.Instance.IapHandler.GetPrice(storeID);
			}
		}
	}

	public void Init(eStorePack pValue)
	{
		StarterPackShow pack = new StarterPackShow();
		// Unity's Destroy takes effect at the end of the frame, so the setup below still runs
		// during this call.
		if (pack.getBuyedPackOne() && pack.getBuyedPackTwo())
			Destroy(gameObject);

		_GuiCamera = GuiManager.Instance.GuiCamera;
		// The screen scales with the camera: an orthographic size of 10 gives a scale of 2, and a
		// size of 5 leaves it unchanged.
		_Scale = _GuiCamera.orthographicSize / 5f;
		transform.localScale *= _Scale;
		string productID = string.Empty;
		// Any value other than StarterPack selects the second pack.
		_isStarterPackOne = pValue == eStorePack.StarterPack;

		if (IsStarterPackOne)
		{
			productID = MyStore.Instance.FindProduct("StarterPack").id;
			_textGoldCoins.text = "+ " + 10;
			_textSilverCoins.text  = "+ " + 30000;
			_imageStarterPackOne.SetActive(true);
			_imageStarterPackTwo.SetActive(false);
		}
		else
		{
			productID = MyStore.Instance.FindProduct("StarterPack2").id;
			_textGoldCoins.text = "+ " + 30;
			_textSilverCoins.text = "+ " + 50000;
			_imageStarterPackOne.SetActive(false);
			_imageStarterPackTwo.SetActive(true);
		}

		Invoke("setPrice", 1.1f);
		StartCoroutine(iStarterPackTimer());
	}

	#region ButtonsFunctions
	protected override void pressButton(GameObject pButton)
	{
		if (pButton == _btnClose)
		{
			Close();

			// An open car-selection screen is rebuilt by destroying it and adding it again by
			// name.
			GuiCarSelection carSelection = FindObjectOfType<GuiCarSelection>();
			if (carSelection)
			{
				GuiManager.Instance.DestroyGui("GuiCarSelection");
				GuiManager.Instance.AddGui("GuiCarSelection");
			}
		}
		else if (pButton == _btnBuy)
		{
			if (IsStarterPackOne)
			{
				MyStore.Instance.BuyIAPProduct("StarterPack", BuyStarterPack, true);
				Debug.Log("MyStore.Instance.BuyIAPProduct(Common.StarterPackOne, BuyStarterPack, true);");
			}
			else
			{
				MyStore.Instance.BuyIAPProduct("StarterPack2", BuyStarterPack, true);
				Debug.Log("MyStore.Instance.BuyIAPProduct(Common.StarterPackTwo, BuyStarterPack, true);");
			}
			return;
		}
	}

	private void BuyStarterPack(bool pValue)
	{
		// A failed purchase does nothing, and the offer stays open.
		if (pValue)
		{
			GuiCarSelection carSelection = FindObjectOfType<GuiCarSelection>();

			if (IsStarterPackOne)
			{
				Configuration.Instance.BXSaveEventsIAP("GuiStarterPack", "StarterPack");
				MyStore.Instance.GiveCar(eCar.carSubaru);
				// Each accessory is granted and then equipped with the same index, e.g. exhaust 7
				// on this car.
				MyStore.Instance.GiveAccesory(eCar.carSubaru, eAccesory.exhaust, 7);
				Configuration.Instance.Car.setExhaust(eCar.carSubaru, 7);
				MyStore.Instance.GiveAccesory(eCar.carSubaru, eAccesory.spoiler, 3);
				Configuration.Instance.Car.setSpoiler(eCar.carSubaru, 3);
				MyStore.Instance.GiveAccesory(eCar.carSubaru, eAccesory.wheel, 2);
				Configuration.Instance.Car.setWheel(eCar.carSubaru, 2);
				MyStore.Instance.GiveAccesory(eCar.carSubaru, eAccesory.paint, 4);
				Configuration.Instance.Car.setPaint(eCar.carSubaru, 4);
				// The currency amounts match the "+ 30000" and "+ 10" shown by Init for this pack.
				MyStore.Instance.GiveCoins(30000f, eCurrency.coin1);
				MyStore.Instance.GiveCoins(10f, eCurrency.coin2);

				// The car-selection reference was found before Close, so the new car is set on the
				// old screen before it is rebuilt.
				if (carSelection)
				{
					carSelection.setCar(eCar.carSubaru);
				}
				Configuration.Instance.Car.setCar(eCar.carSubaru);
				Close();

				if (carSelection)
				{
					GuiManager.Instance.DestroyGui("GuiCarSelection");
					GuiManager.Instance.AddGui("GuiCarSelection");
				}
			}
			else
			{
				Configuration.Instance.BXSaveEventsIAP("GuiStarterPack", "StarterPack2");
				MyStore.Instance.GiveCar(eCar.carTransAm);
				MyStore.Instance.GiveAccesory(eCar.carTransAm, eAccesory.exhaust, 2);
				Configuration.Instance.Car.setExhaust(eCar.carTransAm, 2);
				MyStore.Instance.GiveAccesory(eCar.carTransAm, eAccesory.spoiler, 1);
				Configuration.Instance.Car.setSpoiler(eCar.carTransAm, 1);
				MyStore.Instance.GiveAccesory(eCar.carTransAm, eAccesory.wheel, 2);
				Configuration.Instance.Car.setWheel(eCar.carTransAm, 2);
				MyStore.Instance.GiveAccesory(eCar.carTransAm, eAccesory.paint, 0);
				Configuration.Instance.Car.setPaint(eCar.carTransAm, 0);
				MyStore.Instance.GiveCoins(50000f, eCurrency.coin1);
				MyStore.Instance.GiveCoins(30f, eCurrency.coin2);

				if (carSelection)
				{
					carSelection.setCar(eCar.carTransAm);
				}
				Configuration.Instance.Car.setCar(eCar.carTransAm);
				Close();

				if (carSelection)
				{
					GuiManager.Instance.DestroyGui("GuiCarSelection");
					GuiManager.Instance.AddGui("GuiCarSelection");
				}
			}

			// Both existing screens are looked up again and told about the purchase after either
			// pack.
			GuiStoreIAP storeIAP = FindObjectOfType<GuiStoreIAP>();
			if (storeIAP)
			{
				storeIAP.buyStarterPack();
			}

			GuiCarSelection carSel = FindObjectOfType<GuiCarSelection>();
			if (carSel)
			{
				carSel.buyStarterPack();
			}
		}
	}

	/// <summary>
	/// Updates once a second until the finish time from StarterPackShow, then shows the expired
	/// label. For example, 2 h 5 min 7 s left shows "2:05:07".
	/// </summary>
	private IEnumerator iStarterPackTimer()
	{
		StarterPackShow s = new StarterPackShow();

		DateTime d = s.getFinishTime();
		while (d > DateTime.Now)
		{
			TimeSpan t = d - DateTime.Now;
			_textTimeLeft.text = t.Hours.ToString("n0") + ":" + t.Minutes.ToString("D2") + ":" + t.Seconds.ToString("D2");
			yield return new WaitForSeconds(1);
		}

		_textTimeLeft.text = Configuration.Instance.GetLanguageValue("lbl_starter_pack_expired");
	}
	#endregion
}
