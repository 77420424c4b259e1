/*
 * Sets up one store item's display. A serialized ID picks, through SetCantidadesPacks, the amount
 * text, amount and currency a pack grants, and callers read these back through GetCoins,
 * GetCurrency, GetBtn and Price. Start may first swap a weekend-offer item's ID to match the
 * current weekend pack's price tier, so setPrice has to run after Start for the swapped ID to
 * apply. Either setPrice overload fills in the amount and then writes the price text on this
 * object's own TextMesh. Two coroutines can overwrite the amount text with a countdown every
 * second, ending with a localized expired label.
 */
using UnityEngine;
using System.Collections;
public class IdentificatorTextStore : MonoBehaviour
{
	[SerializeField]
	string ID;

	public string getId()
	{
		return ID;
	}

	[SerializeField]
	private TextMesh _coins;

	[SerializeField]
	private GameObject _btnBuy;

	/// <summary>
	/// Amount the pack grants. It stays 0 for IDs that SetCantidadesPacks gives no count, such as
	/// StarterPack, BundleVehicles or an unknown ID.
	/// </summary>
	private int _coinsCount = 0;

	[SerializeField]
	private eCurrency _currency;

	/// <summary>
	/// Only the two-argument setPrice sets this; the one-argument overload keeps the previous
	/// value, which is 0 by default.
	/// </summary>
	private float _price;

	/// <summary>
	/// On the weekend offer's button, the current pack's PackPrice from 1 to 4 replaces the
	/// serialized ID; any other value, and any other button, keeps the ID set in the inspector.
	/// </summary>
	private void Start()
	{
		WeekendPack weekendPack = Newtonsoft.Json.Linq.WeekendPackManager.Instance.getCurrentPack();
		if(weekendPack != null && ID.StartsWith("WeekendOffer"))
		{
			switch(weekendPack.PackPrice)
			{
				case 1: ID = "WeekendOfferOne";break;
				case 2: ID = "WeekendOfferTwo";break;
				case 3: ID = "WeekendOfferThree";break;
				case 4: ID = "WeekendOfferFour";break;
				default:break;
			}
		}
	}

	public float Price { get{ return _price; } }

	public void setPrice(string priceText, float pricevalue)
	{
		_price = pricevalue;
		SetCantidadesPacks();
		GetComponent<TextMesh>().text = priceText;
	}

	public void setPrice(string priceText)
	{
		SetCantidadesPacks();
		GetComponent<TextMesh>().text = priceText;
	}

	private void SetCantidadesPacks()
	{
		// IDs must match exactly. An unknown ID changes nothing, so the text keeps its value, the
		// count stays 0 and the inspector currency stays. Silver packs use coin1 and gold packs
		// use coin2.
		switch (ID)
		{
			case "SilverPack1": {
				_coins.text = Configuration.Instance.NumberToString(20000, 0);
				_coinsCount = 20000;
				_currency = eCurrency.coin1;
				break;
			}
			case "SilverPack2": {
				_coins.text = Configuration.Instance.NumberToString(100000, 0);
				_coinsCount = 100000;
				_currency = eCurrency.coin1;
				break;
			}
			case "SilverPack3": {
				_coins.text = Configuration.Instance.NumberToString(210000, 0);
				_coinsCount = 210000;
				_currency = eCurrency.coin1;
				break;
			}
			case "SilverPack4": {
				_coins.text = Configuration.Instance.NumberToString(440000, 0);
				_coinsCount = 440000;
				_currency = eCurrency.coin1;
				break;
			}
			case "SilverPack5": {
				_coins.text = Configuration.Instance.NumberToString(1500000, 0);
				_coinsCount = 1500000;
				_currency = eCurrency.coin1;
				break;
			}
			case "SilverPack6": {
				_coins.text = Configuration.Instance.NumberToString(2400000, 0);
				_coinsCount = 2400000;
				_currency = eCurrency.coin1;
				break;
			}
			case "GoldPack1": {
				_coinsCount = 15;
				_coins.text = Configuration.Instance.NumberToString(15, 0);
				_currency = eCurrency.coin2;
				break;
			}
			case "GoldPack2": {
				_coins.text = Configuration.Instance.NumberToString(45, 0);
				_coinsCount = 45;
				_currency = eCurrency.coin2;
				break;
			}
			case "GoldPack3": {
				_coins.text = Configuration.Instance.NumberToString(75, 0);
				_coinsCount = 75;
				_currency = eCurrency.coin2;
				break;
			}
			case "GoldPack4": {
				_coins.text = Configuration.Instance.NumberToString(150, 0);
				_coinsCount = 150;
				_currency = eCurrency.coin2;
				break;
			}
			case "GoldPack5": {
				_coins.text = Configuration.Instance.NumberToString(300, 0);
				_coinsCount = 300;
				_currency = eCurrency.coin2;
				break;
			}
			case "GoldPack6": {
				_coins.text = Configuration.Instance.NumberToString(80000, 0);
				_coinsCount = 80000;
				_currency = eCurrency.coin2;
				break;
			}
			case "PackrewardedSilver": {
				// Rewarded packs read their amount from remote config on every call and cast the
				// long to int, so both the text and the count follow the current remote value.
				_coinsCount = (int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_silver");
				_coins.text = Configuration.Instance.NumberToString((int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_silver"), 0);
				_currency = eCurrency.coin1;
				break;
			}
			case "PackrewardedGold": {
				_coinsCount = (int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_gold");
				_coins.text = Configuration.Instance.NumberToString((int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_gold"), 0);
				_currency = eCurrency.coin2;
				break;
			}
			// Sets only the currency; the amount text and the count are left untouched.
			case "StarterPack": {
				_currency = eCurrency.coin1;
				break;
			}
			case "BundleVehicles": {
				_coins.text = Configuration.Instance.GetLanguageValue("lbl_item_bundle_vehicles");
				break;
			}
		}
	}

	public GameObject GetBtn()
	{
		return _btnBuy;
	}

	public int GetCoins()
	{
		return _coinsCount;
	}

	public eCurrency GetCurrency()
	{
		return _currency;
	}

	public void StartTimer()
	{
		base.StartCoroutine(iStarterPackTimer());
	}

	private IEnumerator iStarterPackTimer()
	{
		StarterPackShow sps = new StarterPackShow();
		System.DateTime finishTime = sps.getFinishTime();

		// Remaining time is recomputed from the clock on every tick. Hours drops whole days, so 1
		// day 2 h 5 m 9 s shows as 2:05:09.
		while (finishTime > System.DateTime.Now)
		{
			System.TimeSpan tsFinish = finishTime - System.DateTime.Now;
			_coins.text = tsFinish.Hours.ToString("n0") + ":" + tsFinish.Minutes.ToString("D2") + ":" + tsFinish.Seconds.ToString("D2");
			yield return new WaitForSeconds(1.0f);
		}
		
		_coins.text = Configuration.Instance.GetLanguageValue("lbl_starter_pack_expired");
	}


	public void StartWeekendTimer()
	{
		base.StartCoroutine(iStarterWeekendTimer());
	}

	private IEnumerator iStarterWeekendTimer()
	{
		// Targets the next midnight, or the one after it when today is Saturday (DayOfWeek 6). For
		// example, Saturday 15:30 plus 48 h is Monday 15:30, which the steps below truncate to
		// Monday 00:00; Friday 22:10 plus 24 h becomes Saturday 00:00.
		System.DateTime finishTime = System.DateTime.Now;

		if ((int)finishTime.DayOfWeek == 6)
		{
			finishTime = finishTime.AddHours(48);
		}
		else
		{
			finishTime = finishTime.AddHours(24);
		}

		// Subtracting each clock component, hour first, truncates the shifted time to midnight of
		// that day.
		finishTime = finishTime.AddHours(-finishTime.Hour);
		finishTime = finishTime.AddMinutes(-finishTime.Minute);
		finishTime = finishTime.AddSeconds(-finishTime.Second);
		finishTime = finishTime.AddMilliseconds(-finishTime.Millisecond);

		// saco el tiempo para expirar la store
		while (finishTime > System.DateTime.Now)
		{
			System.TimeSpan tsFinish = finishTime - System.DateTime.Now;
			int hour = tsFinish.Hours;
	
			// A nonzero day count adds 24 to the hours, so 1 day 3 h 5 m shows as 27:05:xx instead
			// of 3:05:xx.
			if(tsFinish.Days > 0)
			{
				hour = hour + 24;
			}
			_coins.text = hour.ToString("n0") + ":" + tsFinish.Minutes.ToString("D2") + ":"	+ tsFinish.Seconds.ToString("D2");
			yield return new WaitForSeconds(1.0f);
		}

		_coins.text = Configuration.Instance.GetLanguageValue("lbl_starter_pack_expired");
	}
}
