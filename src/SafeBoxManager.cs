/*
 * Grants one safebox for each safebox_hours interval read from BxAds, capped at safebox_max_cant.
 * The count and the last grant time are kept in PlayerPrefs. getReward spends one box and draws a
 * currency reward. getNexTimeActivePack reports when the next box is due and reschedules the gift
 * notifications.
 */
using UnityEngine;

public class SafeBoxManager : MonoBehaviour {

	private int _actualBoxActivesCount = 0;

	public int getSafeBoxActives(){

		string lastTime = PlayerPrefs.GetString ("lastTimeSafeboxActive", string.Empty);
		System.DateTime dLastTime = System.DateTime.Now;

		// On first use the clock starts now, so no interval has passed yet. A notification is
		// scheduled one interval ahead, which is 86,400,000 ms for 24 hours.
		if (lastTime == string.Empty) {
			PlayerPrefs.SetString ("lastTimeSafeboxActive", System.DateTime.Now.ToString ());
			long miliseconds = (BxAds.GetInstance().GetIntProperty ("safebox_hours", 24) * 3600) * 1000;
			NotificationsAdapter.GetInstance().updateNotification ("SafeBoxNotification", "Drive for Speed", BxAds.GetInstance().GetLanguageValue ("notification_dailygift"), null, false, miliseconds, 1, 0, 0, "ic_stat_notify_msg", null, null, 0xff0000);
		} else {
			dLastTime = System.DateTime.Parse (lastTime);
		}
	
		_actualBoxActivesCount = PlayerPrefs.GetInt ("ActualBoxActivesCount", 0);

		System.DateTime actualDate = System.DateTime.Now;

		// Only whole intervals count: with 24-hour intervals, 50 hours gives 2. The last time is
		// then reset to now, so the spare 2 hours are not carried forward.
		int intervalsPassed = (int)(actualDate.Subtract (dLastTime).TotalHours / BxAds.GetInstance().GetIntProperty("safebox_hours", 24));

		if (intervalsPassed > 0) {
			_actualBoxActivesCount = _actualBoxActivesCount + intervalsPassed;
			if (_actualBoxActivesCount > BxAds.GetInstance().GetIntProperty("safebox_max_cant", 1)) {
				_actualBoxActivesCount = BxAds.GetInstance().GetIntProperty("safebox_max_cant", 1);
			}

			PlayerPrefs.SetInt ("ActualBoxActivesCount", _actualBoxActivesCount);
			PlayerPrefs.SetString ("lastTimeSafeboxActive", System.DateTime.Now.ToString ());
		}


		return _actualBoxActivesCount;
	}

	public void reduceSafeBoxActives(){
		// Refreshes the count first, so a box earned since the last check can be spent and the
		// stored count stays at zero or above.
		if (getSafeBoxActives () > 0) {
			_actualBoxActivesCount = _actualBoxActivesCount - 1;
			PlayerPrefs.SetInt ("ActualBoxActivesCount", _actualBoxActivesCount);
		}
	}

	// Use this for initialization
	void Start () {
		NotificationsAdapter.GetInstance().removeNotification("SafeBoxNotificationReminder");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public SafeboxReward getReward(){

		SafeboxReward result = new SafeboxReward ();


		if (getSafeBoxActives () > 0) {
			reduceSafeBoxActives ();

			// Range(0, 100) gives 0 to 99, so the default of 20 means a 20% chance of the gold
			// currency.
			if (Random.Range (0, 100) < BxAds.GetInstance().GetIntProperty("safebox_gold_probability", 20)) {
				result.CurrencyType = eCurrency.coin2;
				result.CurrencyCant = BxAds.GetInstance ().GetIntProperty ("safebox_gold_coins_reward", 1);
			} else {
				result.CurrencyType = eCurrency.coin1;
				// The integer Range leaves out its upper bound: the defaults 1 and 5 give 1 to 4,
				// which makes 500 to 2000 coins.
				result.CurrencyCant = Random.Range (BxAds.GetInstance ().GetIntProperty ("safebox_min_coins_reward", 1), BxAds.GetInstance ().GetIntProperty ("safebox_max_coins_reward", 5)) * 500;
			}
		}

		// With no box available, the reward keeps its default values and an amount of zero.
		return result;
	}


	public System.DateTime getNexTimeActivePack(){
		System.DateTime result = System.DateTime.Parse (PlayerPrefs.GetString ("lastTimeSafeboxActive", System.DateTime.Now.ToString()));
		System.DateTime actualDate = System.DateTime.Now;

		// Below the cap, the next box is due one interval after the last grant. At the cap, the
		// current time is returned. The reminder fires at twice the interval.
		if (getSafeBoxActives () < BxAds.GetInstance ().GetIntProperty ("safebox_max_cant", 1)) {
			actualDate = result.AddHours (BxAds.GetInstance ().GetIntProperty ("safebox_hours", 24));
			long miliseconds = (BxAds.GetInstance().GetIntProperty ("safebox_hours", 24) * 3600) * 1000;

			NotificationsAdapter.GetInstance().updateNotification ("SafeBoxNotification", "Drive for Speed", BxAds.GetInstance().GetLanguageValue ("notification_dailygift"), null, false, miliseconds, 1, 0, 0, "ic_stat_notify_msg", null, null, 0xff0000);
			NotificationsAdapter.GetInstance().updateNotification ("SafeBoxNotificationReminder", "Drive for Speed", BxAds.GetInstance().GetLanguageValue ("notification_dailygift"), null, false, miliseconds * 2, 1, 0, 0, "ic_stat_notify_msg", null, null, 0xff0000);



		}

		return actualDate;
	}
}

public class SafeboxReward{
	public eCurrency CurrencyType;
	public int CurrencyCant;
}
