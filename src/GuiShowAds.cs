using UnityEngine;

/// <summary>
/// Counts free-driving time and, after _TimeToShowAds seconds, shows a countdown popup before
/// playing a rewarded video; it only lives in free ride.
/// </summary>
public class GuiShowAds : MonoBehaviour, IBXListener
{
	#region Serialize Variables
	[SerializeField]
	private TextMesh _textAdvertisment;
	[SerializeField]
	private GameObject _container;
	[SerializeField]
	private float _TimeToShowAds = 300f;
	[SerializeField]
	private float _popupTime = 3f;
	#endregion

	#region Other Variables
	private bool _showAd = false;
	private float _contTimeToShow = 0f;
	private float _contPopupTime = 0f;
	private bool _hayvideo = false;
	#endregion

	#region Monobehaviours Methods
	private void Start()
	{
		GetComponent<Animation>().PlayQueued("AnimationText");
		BxAds.GetInstance().AddListener(this);
		_container.SetActive(false);

		// Init runs from a callback, so it may fire after the first Update calls.
		GooglePlayServicesHandler.Instance.GetPlayerStatType(Init);
	}

	/// <summary>
	/// Whether a rewarded video may be shown: one must be available, and the no-ads rule keeps it
	/// from the spenders.
	/// </summary>
	private void Init(ePlayerStatType player)
	{
		bool rewardAvaibleToShow = false;
		rewardAvaibleToShow = BxAds.GetInstance().IsRewardedAdAvailableToShow();
		if (Main.Instance.PlayerStatsNoAds)
		{
			if (player == ePlayerStatType.highNPSpenders || player == ePlayerStatType.lowNPSpenders)
			{
				rewardAvaibleToShow = false;
			}
		}
		_hayvideo = rewardAvaibleToShow;
	}

	private void Update()
	{
		// Any mission type other than free ride destroys this object on the first frame, which also
		// removes the ad listener through OnDestroy.
		if (Game.Instance.MissionManager.MissionInfo.MissionType == eMission.freeride)
		{
			_contTimeToShow += Time.deltaTime;
			if (_contTimeToShow > _TimeToShowAds)
			{
				if (_contPopupTime < _popupTime)
				{
					if (!_container.activeSelf)
					{
						// With no video ready both timers restart, so the check repeats after
						// another full _TimeToShowAds wait.
						if (_hayvideo)
						{
							_container.SetActive(true);
							return;
						}
						_contPopupTime = 0f;
						_contTimeToShow = 0f;
					}
					else
					{
						_contPopupTime += Time.deltaTime;
						// The countdown truncates toward zero: with a _popupTime of 3 and 0.4 s
						// elapsed it shows 2.
						_textAdvertisment.text = Configuration.Instance.GetLanguageValue("show_ad_in") + ((int)(_popupTime - _contPopupTime)).ToString() + Configuration.Instance.GetLanguageValue("seconds");
					}
				}
				else if (!_showAd)
				{
					_showAd = true;
					BxAds.GetInstance().ShowRewardedAd("GuiShowAds");
				}
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		BxAds.GetInstance().RemoveListener(this);
	}
	#endregion

	#region BxAds
	public void onAdLoadClosed() { }

	public void onAdWinClosed() { }

	public void onAdLoseClosed() { }

	public void onAdExitClosed() { }

	/// <summary>
	/// The ad this screen asked for has closed, rewarded or not: the popup hides and the timers
	/// start again.
	/// </summary>
	public void onAdRewardedClosed(bool pValue)
	{
		if (_showAd)
		{
			_showAd = false;
			_contPopupTime = 0f;
			_contTimeToShow = 0f;
			_container.SetActive(false);
		}
	}

	public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp) { }

	public void onAdsServerRequestCompleted() { }

	#endregion
}
