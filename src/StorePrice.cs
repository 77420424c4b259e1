using UnityEngine;

/// <summary>
/// What something costs in the coin store: an amount of one currency, edited in the Inspector.
/// </summary>
[System.Serializable]
public class StorePrice
{
	[SerializeField]
	private eCurrency _currency;

	[SerializeField]
	private int _price;

	public StorePrice()
	{
	}

	public StorePrice(eCurrency pCurrency, int pPrice)
	{
		_currency = pCurrency;
		_price = pPrice;
	}

	public eCurrency Currency
	{
		get { return _currency; }
	}

	public int Price
	{
		get { return _price; }
	}
}
