/*
 * Shows two menu buttons that play a rewarded ad for silver (coin1) or gold (coin2) and grant a
 * remote-configured amount when the video completes. Start registers with the ad service and
 * either destroys the buttons or starts a coroutine that checks once a second until an ad is
 * ready. pressButton records the chosen currency and amount and sets _pressButton, so the shared
 * onAdRewardedClosed callback acts only on ads this screen opened. After each close both buttons
 * hide and polling restarts, and a currency already rewarded by this object stays hidden.
 */
using UnityEngine;
using System.Collections;

public class MenuRewardedController : Gui, IBXListener
{
	[SerializeField]
	GameObject _buttonSilver;
	[SerializeField]
	GameObject _buttonGold;

	private eCurrency _currencyType;
	private int _reward = 0;

	private bool _hasRewardSilver = false;
	private bool _hasRewardGold = false;

	private bool _pressButton = false;

	/// <summary>
	/// Unregisters so the ad service no longer calls back into this destroyed object.
	/// </summary>
	private void OnDestroy()
	{
		BxAds.GetInstance().RemoveListener(this);
	}

	void Start ()
	{
		BxAds.GetInstance().AddListener(this);
		if (!FirebaseRemoteConfigManager.Instance.GetValueBool("show_rewarded_menu"))
		{
			Destroy(_buttonSilver);
			Destroy(_buttonGold);
			return;
		}

		_buttonSilver.SetActive(false);
		_buttonGold.SetActive(false);

		// The buttons stay when enough matches have been played since the last press, or when no
		// rewarded ad was pressed this session; otherwise they are destroyed.
		if (Configuration.Instance.GamesPlayedToShowRewarded >= FirebaseRemoteConfigManager.Instance.GetValueLong("rewardedad_matchestoshow") || !Configuration.Instance.IsRewardedadPressInSession)
		{
			StartCoroutine(canShowRewarded());
		}
		else
		{
			Destroy(_buttonSilver);
			Destroy(_buttonGold);
		}
	}

	IEnumerator canShowRewarded()
	{
		while (!BxAds.GetInstance().IsRewardedAdAvailableToShow())
		{
			yield return new WaitForSeconds(1f);
		}

		// Each button reappears only if its currency hasn't been rewarded during this object's
		// lifetime.
		_buttonSilver.SetActive(!_hasRewardSilver);
		_buttonGold.SetActive(!_hasRewardGold);
	}

	protected override void pressButton(GameObject pButton)
	{
		if (pButton == _buttonSilver)
		{
			Debug.Log("pressButton _buttonSilver");
			_pressButton = true;
			// Sets the session values that Start checks, so a later Start destroys the buttons
			// until the match count reaches the remote threshold again.
			Configuration.Instance.IsRewardedadPressInSession = true;
			Configuration.Instance.GamesPlayedToShowRewarded = 0;
			_currencyType = eCurrency.coin1;
			_reward = (int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_silver");
			BxAds.GetInstance().ShowRewardedAd("GuiCarSelection");
		}

		if (pButton == _buttonGold)
		{
			Debug.Log("pressButton _buttonGold");
			_pressButton = true;
			Configuration.Instance.IsRewardedadPressInSession = true;
			Configuration.Instance.GamesPlayedToShowRewarded = 0;
			_currencyType = eCurrency.coin2;
			_reward = (int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_gold");
			BxAds.GetInstance().ShowRewardedAd("GuiCarSelection");
		}
	}

	#region IBXListener implementation
	public void onAdLoadClosed ()
	{
	}
	public void onAdWinClosed ()
	{
	}
	public void onAdLoseClosed ()
	{
	}
	public void onAdExitClosed ()
	{
	}

	public void onAdRewardedClosed (bool completedVideo)
	{
		// Ignores the close of any rewarded ad that wasn't started from this menu's buttons.
		if (_pressButton)
		{
			_pressButton = false;

			Debug.Log("onAdRewardedClosed menu");

			// make the bonus available to the player
			if (completedVideo)
			{
				MyStore.Instance.Give(MyStore.Instance.FindCurrency(_currencyType), _reward);
				// send firebase analytics
				AnalyticsUtils.SendAdReward();
				MyStore.Instance.SaveStorage();

				if (_currencyType == eCurrency.coin1)
				{
					_hasRewardSilver = true;
				}
				else
				{
					_hasRewardGold = true;
				}
			}
			else
			{
				// An incomplete video grants nothing and shows a confirm dialog with a localized
				// message instead.
				GameObject confirm = GuiManager.Instance.AddGui("GuiConfirm");
				confirm.GetComponent<GuiConfirm>().SetValues(Configuration.Instance.GetLanguageValue("txt_completar_video", 25), null, true);
			}

			_buttonSilver.SetActive(false);
			_buttonGold.SetActive(false);

			StartCoroutine(canShowRewarded());
		}
	}

	public void onConsentResult (bool hasChanged, bool currentValue, bool restartApp)
	{
	}

	public void onAdsServerRequestCompleted ()
	{
	}

	#endregion
}
