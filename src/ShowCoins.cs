/*
 * Keeps two text displays counting toward the store's current coin1 and coin2 stock. Start shows
 * the stock at once, and every Update eases each shown value toward its stock and sets each
 * animator's flag while that count is rising.
 */
using UnityEngine;

public class ShowCoins : MonoBehaviour
{
	[SerializeField]
	TextMesh _coins1;
	[SerializeField]
	TextMesh _coins2;
	[SerializeField]
	Animator _animatorCoinsSilver;
	[SerializeField]
	Animator _animatorCoinsGold;
	
	private float coins1;
	private float coins2;

	private float shownCoins1;
	private float shownCoins2;

	void Start ()
	{
		coins1 = MyStore.Instance.FindCurrency(eCurrency.coin1).stock;
		coins2 = MyStore.Instance.FindCurrency(eCurrency.coin2).stock;
		shownCoins1 = coins1;
		shownCoins2 = coins2;

		_coins1.text = Configuration.Instance.NumberToString(shownCoins1, 0);
		_coins2.text = Configuration.Instance.NumberToString(shownCoins2, 0);
	}

	void Update () {
		UpdateCoins();
	}

	public void UpdateCoins()
	{
		coins1 = MyStore.Instance.FindCurrency(eCurrency.coin1).stock;
		coins2 = MyStore.Instance.FindCurrency(eCurrency.coin2).stock;
		// Each frame closes a 2×deltaTime fraction of the gap, so at 0.02 s a gap of 1000 moves
		// the display by 40. The gap shrinks only geometrically, and the snap below finishes it.
		shownCoins1 = Mathf.Lerp(shownCoins1, coins1, Time.deltaTime* 2);
		shownCoins2 = Mathf.Lerp(shownCoins2, coins2, Time.deltaTime* 2);

		// Añadir monedas
		if (coins1 > shownCoins1)
		{
			// Within 3 coins the shown value jumps to the real stock instead of creeping through
			// the tail of the lerp.
			if(coins1 - shownCoins1 <= 3)
			{
				shownCoins1 = coins1;
			}

			if (_animatorCoinsSilver != null)
			{
				_animatorCoinsSilver.SetBool("addSilverCoins", true);
			}
		}
		// Se suma directamente a lista de monedas
		else if (coins1 < shownCoins1)
		{
			// Decreases snap the same way but leave the add-animation flag as it was.
			if(shownCoins1 - coins1 <= 3)
			{
				shownCoins1 = coins1;
			}
		}
		// no se añaden monedas
		else
		{
			// The flag clears only once the shown value equals the stock exactly.
			if (_animatorCoinsSilver!=null)
			{
				_animatorCoinsSilver.SetBool("addSilverCoins", false);
			}
		}

		if (coins2 > shownCoins2)
		{
			if(coins2 - shownCoins2 <= 3)
			{
				shownCoins2 = coins2;
			}

			if (_animatorCoinsGold != null)
			{
				_animatorCoinsGold.SetBool("addGoldCoins", true);
			}
		}
		// Se suma directamente a lista de monedas
		else if (coins2 < shownCoins2)
		{
			if(shownCoins2 - coins2 <= 3)
			{
				shownCoins2 = coins2;
			}
		}
		// no se añaden monedas
		else
		{
			if (_animatorCoinsGold!=null)
			{
				_animatorCoinsGold.SetBool("addGoldCoins", false);
			}
		}

		_coins1.text = Configuration.Instance.NumberToString(shownCoins1, 0);
		_coins2.text = Configuration.Instance.NumberToString(shownCoins2, 0);
	}
}
