using UnityEngine;

/// <summary>
/// A price tag: the amount and the icon of its coin; hidden once the thing is owned.
/// </summary>
public class ButtonPrice : MonoBehaviour
{
	[SerializeField]
	private TextMesh _price;
	[SerializeField]
	private GameObject _iconCoin1;
	[SerializeField]
	private GameObject _iconCoin2;

	public void SetPrice(int pPrice, eCurrency pCurrency)
	{
		gameObject.SetActive(true);
		_price.text = Configuration.Instance.NumberToString(pPrice, 0);
		_iconCoin1.SetActive(pCurrency == eCurrency.coin1);
		_iconCoin2.SetActive(pCurrency == eCurrency.coin2);
	}

	public void SetInactive()
	{
		gameObject.SetActive(false);
	}
}
