using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using AlbeTix.Store;

/// <summary>
/// The game's own store: the player's silver and gold coins, cars, parts and in-app products,
/// kept across starts in PlayerPrefs "MyStore" (JSON of "coin1", "coin2", "car.CAR",
/// "accesory.CAR.PART.INDEX" and "product.ID" counts), and the same bytes in cloud saves.
/// Buying with coins takes the price once and only when the coins cover it, and never sells an
/// owned thing again; in-app products are bought through billing (IapHandler).
/// </summary>
public class MyStore : MonoBehaviour
{
	private const string cPrefsKey = "MyStore";

	private static MyStore s_instance = null;

	private Dictionary<string, int> _items;
	private IapHandler _iapHandler;

	/// <summary>
	/// Made on first use and kept across scene loads.
	/// </summary>
	public static MyStore Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("MyStore");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<MyStore>();
			}
			return s_instance;
		}
	}

	public IapHandler IapHandler
	{
		get
		{
			if (_iapHandler == null)
				_iapHandler = new IapHandler();
			return _iapHandler;
		}
	}

	/// <summary>
	/// True once billing has started and knows the products.
	/// </summary>
	public bool initialized
	{
		get { return IapHandler.Initialized; }
	}

	private Dictionary<string, int> items
	{
		get
		{
			if (_items == null)
				_items = read(PlayerPrefs.GetString(cPrefsKey, string.Empty));
			return _items;
		}
	}

	/// <summary>
	/// Billing starts with the store, so it knows the products by the time a screen asks.
	/// </summary>
	void Awake()
	{
		if (_iapHandler == null)
			_iapHandler = new IapHandler();
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	private static Dictionary<string, int> read(string pJson)
	{
		Dictionary<string, int> items = string.IsNullOrEmpty(pJson) ? null : JsonConvert.DeserializeObject<Dictionary<string, int>>(pJson);
		return items ?? new Dictionary<string, int>();
	}

	private int get(string pKey)
	{
		int value;
		return items.TryGetValue(pKey, out value) ? value : 0;
	}

	private void set(string pKey, int pValue)
	{
		items[pKey] = pValue;
		PlayerPrefs.SetString(cPrefsKey, JsonConvert.SerializeObject(items));
	}

	private static string carKey(eCar pCar)
	{
		return "car." + pCar;
	}

	private static string accesoryKey(eCar pCar, eAccesory pAccesory, int pIndex)
	{
		return "accesory." + pCar + "." + pAccesory + "." + pIndex;
	}

	#region Find

	public ProductCar FindCar(eCar pCar)
	{
		return new ProductCar(pCar, get(carKey(pCar)));
	}

	public StoreProduct FindAccesory(eCar pCar, eAccesory pAccesory, int pIndex)
	{
		return new StoreProduct(accesoryKey(pCar, pAccesory, pIndex), get(accesoryKey(pCar, pAccesory, pIndex)));
	}

	public StoreProduct FindProduct(string pId)
	{
		return new StoreProduct(pId, get("product." + pId));
	}

	/// <summary>
	/// The currency's id is the eCurrency name; its stock is what the player has now.
	/// </summary>
	public VirtualCurrency FindCurrency(eCurrency pCurrency)
	{
		VirtualCurrency currency = new VirtualCurrency();
		currency.id = pCurrency.ToString();
		currency.stock = get(currency.id);
		return currency;
	}

	#endregion

	#region Coins

	/// <summary>
	/// Adds pAmount to the currency's stock; a negative amount takes coins, never below zero.
	/// </summary>
	public void Give(VirtualCurrency pCurrency, int pAmount)
	{
		set(pCurrency.id, Math.Max(0, get(pCurrency.id) + pAmount));
	}

	public void GiveCoins(float pAmount, eCurrency pCurrency)
	{
		Give(FindCurrency(pCurrency), (int)pAmount);
	}

	public void GiveCar(eCar pCar)
	{
		set(carKey(pCar), 1);
	}

	/// <summary>
	/// A part given for free is also marked new for the garage.
	/// </summary>
	public void GiveAccesory(eCar pCar, eAccesory pAccesory, int pIndex)
	{
		if (get(accesoryKey(pCar, pAccesory, pIndex)) == 0)
			GiftManager.Instance.AddGift(pCar, pAccesory, pIndex);
		set(accesoryKey(pCar, pAccesory, pIndex), 1);
	}

	/// <summary>
	/// Takes the price when the coins cover it; false, taking nothing, when they do not.
	/// </summary>
	private bool pay(eCurrency pCurrency, int pPrice)
	{
		VirtualCurrency currency = FindCurrency(pCurrency);
		if (pPrice < 0 || currency.stock < pPrice)
			return false;
		set(currency.id, currency.stock - pPrice);
		return true;
	}

	/// <summary>
	/// Buys the car unless it is owned; the callback (may be null) gets the transaction and whether
	/// the car was bought now.
	/// </summary>
	public void BuyCar(eCar pCar, int pPrice, eCurrency pCurrency, Action<TransactionVirtual, bool> pCallback)
	{
		bool bought = !FindCar(pCar).IsBought() && pay(pCurrency, pPrice);
		if (bought)
			set(carKey(pCar), 1);
		answer(pCurrency, pPrice, bought, pCallback);
	}

	public void BuyAccesory(eCar pCar, eAccesory pAccesory, int pIndex, StorePrice pPrice, Action<TransactionVirtual, bool> pCallback)
	{
		bool bought = !FindAccesory(pCar, pAccesory, pIndex).IsBought() && pay(pPrice.Currency, pPrice.Price);
		if (bought)
			set(accesoryKey(pCar, pAccesory, pIndex), 1);
		answer(pPrice.Currency, pPrice.Price, bought, pCallback);
	}

	private void answer(eCurrency pCurrency, int pPrice, bool pBought, Action<TransactionVirtual, bool> pCallback)
	{
		SaveStorage();
		if (pCallback != null)
		{
			TransactionVirtual transaction = new TransactionVirtual();
			transaction.exchange = FindCurrency(pCurrency);
			transaction.price = pPrice;
			pCallback(transaction, pBought);
		}
	}

	#endregion

	#region In-app products

	public void BuyIAPProduct(string pId, Action<bool> pCallback)
	{
		BuyIAPProduct(pId, pCallback, false);
	}

	/// <summary>
	/// Asks billing for the product; the callback gets true once, when it is paid, and the caller
	/// then gives the pack's content. With pKeep the purchase is kept, so FindProduct(pId) is
	/// bought from then on (starter packs, bundle); coin packs are used up at once.
	/// </summary>
	public void BuyIAPProduct(string pId, Action<bool> pCallback, bool pKeep)
	{
		IapHandler.Buy(pId, paid =>
		{
			if (paid && pKeep)
			{
				set("product." + pId, get("product." + pId) + 1);
				SaveStorage();
			}
			pCallback(paid);
		});
	}

	#endregion

	#region Storage

	public void SaveStorage()
	{
		PlayerPrefs.SetString(cPrefsKey, JsonConvert.SerializeObject(items));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Everything the store holds, for a cloud save.
	/// </summary>
	public byte[] getByteSave()
	{
		return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(items));
	}

	/// <summary>
	/// Takes what a cloud save held in addition to what the store holds; SaveStorage keeps it.
	/// </summary>
	public void setByte(byte[] pData)
	{
		foreach (KeyValuePair<string, int> item in read(Encoding.UTF8.GetString(pData)))
		{
			items[item.Key] = item.Value;
		}
	}

	/// <summary>
	/// Empties the store: no coins, cars, parts or products.
	/// </summary>
	public void Reset()
	{
		_items = new Dictionary<string, int>();
		PlayerPrefs.DeleteKey(cPrefsKey);
	}

	#endregion
}
