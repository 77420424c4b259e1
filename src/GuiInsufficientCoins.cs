/*
 * Shows a popup offered when the player lacks coins, with a store button, a rewarded-video button
 * or a plain OK. Start registers for ad callbacks, hides the video button and asks for the player
 * stat type; the Init callback then picks which buttons and coin icon appear. Touch input is
 * raycast against the GUI camera, and a button fires only when released over the object it was
 * pressed on. A finished rewarded ad reports back through onAdRewardedClosed, which grants coins
 * whose amounts come from remote config. The currency id stored by SetCoinType selects the icon,
 * the store tab and the reward.
 */
using UnityEngine;


using Stores;

public class GuiInsufficientCoins : MonoBehaviour, IBXListener {

	/// <summary>
	/// With the default of 0 no layer is included, so raycasts hit nothing until a mask is set in
	/// the inspector.
	/// </summary>
	[SerializeField]
	private LayerMask _LayerMask = 0;

    [SerializeField]
    [Header("Rewarded")]
    private TextMesh cant_coins = null;
    [SerializeField]
	private GameObject _rewarded_icon_coin1 = null;
    [SerializeField]
    private GameObject _rewarded_icon_coin2 = null;
    [SerializeField]
    private GameObject _popupCoinsAcredited = null;
    [SerializeField]
    [Header("Insufficient")]
    private TextMesh _question = null;

    [SerializeField]
    private GameObject InsufficientCoins = null;
    [SerializeField]
    private GameObject _icon_coin1 = null;
	[SerializeField]
	private GameObject _icon_coin2 = null;
	[SerializeField]
	private GameObject _btnBack = null;
	[SerializeField]
	private GameObject _btnX = null;
	[SerializeField]
	private GameObject _btnGo = null;
	[SerializeField]
	private GameObject _btnRewarded = null;
    [SerializeField]
    private GameObject _btnOK = null;

    private string _coin_type;
    private Camera _GuiCamera;
	/// <summary>
	/// Object hit on pointer down; cleared on every pointer up.
	/// </summary>
	private GameObject _btnPressed = null;
	
	bool active = false;

	void Start ()
	{
		// Paired with RemoveListener in OnDestroy, so callbacks stop once the popup is gone.
		BxAds.GetInstance().AddListener(this);

		_GuiCamera = GuiManager.Instance.GuiCamera;

		_btnRewarded.SetActive(false);
        // Init runs as a callback, so the buttons settle only when the stat type arrives.
        GooglePlayServicesHandler.Instance.GetPlayerStatType(Init);
    }

    private void Init(ePlayerStatType player)
    {
        bool showRewarded = BxAds.GetInstance().IsRewardedAdAvailableToShow();
        // With PlayerStatsNoAds on, both listed spender types lose the video button even when an
        // ad is ready.
        if (Main.Instance.PlayerStatsNoAds)
        {
            if (player == ePlayerStatType.highNPSpenders || player == ePlayerStatType.lowNPSpenders)
                showRewarded = false;
        }
        if (showRewarded)
            _btnRewarded.SetActive(true);
        else
        {
            // Without the video button, the store button is centered at world x 0.
            Vector3 newPos = new Vector3(0, _btnGo.transform.position.y, _btnGo.transform.position.z);
            _btnGo.transform.position = newPos;
        }
        if (!Main.Instance.StoreIAP)
        {
            _btnGo.SetActive(false);
            _btnRewarded.transform.localPosition = new Vector3(0, _btnRewarded.transform.localPosition.y, _btnRewarded.transform.localPosition.z);
        }
        // When neither store nor video is offered, the question is hidden and OK, which only
        // closes the popup, is shown instead.
        if (!showRewarded && !Main.Instance.StoreIAP)
        {
            _question.gameObject.SetActive(false);
            _btnOK.SetActive(true);
        }
        else
            _btnOK.SetActive(false);

        // A coin type matching neither currency id leaves both icons off.
        if (_coin_type == MyStore.Instance.FindCurrency(eCurrency.coin1).id)
			_icon_coin1.SetActive(true);
		else if (_coin_type == MyStore.Instance.FindCurrency(eCurrency.coin2).id)
			_icon_coin2.SetActive(true);
    }
	void Update ()
	{
		// Only touch input is polled here.
		UnityMobile_TouchUpdate();

		// Unity also reports the Android back button as Escape.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			DestroyGui();
            return;
		}
    }

	void UnityEditor_WebPlayer_TouchUpdate()
	{
		if(Input.GetMouseButtonDown(0))
		{
			OnPointerDown(Input.mousePosition,0);
		}
		else if(Input.GetMouseButton(0))
		{
			OnPointerMove(Input.mousePosition,0);
		}
		else if(Input.GetMouseButtonUp(0))
		{
			OnPointerUp(Input.mousePosition,0);
		}
		Update_Keyboard();
	}

	void Update_Keyboard()
	{
	}

	void UnityMobile_TouchUpdate()
	{
		// The finger id is passed on but not used, so any finger's release is checked against the
		// single stored press.
		foreach (Touch lTouch in Input.touches)
		{
			if(lTouch.phase == TouchPhase.Began)
			{
				OnPointerDown(new Vector3(lTouch.position.x,lTouch.position.y,0),lTouch.fingerId);
			}
			if(lTouch.phase == TouchPhase.Ended)
			{
				OnPointerUp(new Vector3(lTouch.position.x,lTouch.position.y,0),lTouch.fingerId);
			}
			if(lTouch.phase == TouchPhase.Moved)
			{
				OnPointerMove(new Vector3(lTouch.position.x,lTouch.position.y,0),lTouch.fingerId);
			}
		}
	}


	private void OnPointerDown(Vector3 pointer, int id)
	{
        RaycastHit hit;
		hit = new RaycastHit();
		
		// The ray reaches at most 20 units and only hits layers in _LayerMask.
		if (Physics.Raycast (_GuiCamera.ScreenPointToRay (pointer), out hit, 20, _LayerMask))
		{
			_btnPressed = hit.transform.gameObject;
		}
	}
	
	private void OnPointerMove(Vector3 pointer, int id)
	{
	}
	
	private void OnPointerUp(Vector3 pointer, int id)
	{
        RaycastHit hit;
		hit = new RaycastHit();
		
		if (Physics.Raycast (_GuiCamera.ScreenPointToRay (pointer), out hit, 20, _LayerMask))
		{
			GameObject tempPressed = hit.transform.gameObject;
			
			// Pressing Go and releasing over Back does nothing, because the two objects differ.
			if(tempPressed == _btnPressed)
			{
				if(tempPressed.Equals(_btnBack))
				{
					DestroyGui();
				}
				
				if(tempPressed.Equals(_btnGo))
				{
					GoStore();
				}

				if (tempPressed.Equals(_btnRewarded))
				{
					GoVideo();
				}

				if (tempPressed.Equals(_btnX) || tempPressed.Equals(_btnOK))
				{
					DestroyGui();
				}
			}
		}
		
		// Reset even when the ray misses, so a later release cannot complete an old press.
		_btnPressed = null;
	}

	void DestroyGui()
	{
		GuiManager.Instance.DestroyGui(this.gameObject.name);
	}
	
	void GoStore()
	{
		GuiManager.Instance.ChangeGui("GuiStoreIAP");
		
		// Compared with the enum name, not the store id; any other value opens the coin2 tab.
		if(_coin_type == eCurrency.coin1.ToString())
            FindObjectOfType<GuiStoreIAP>().SetCoin(eCurrency.coin1);
		else
            FindObjectOfType<GuiStoreIAP>().SetCoin(eCurrency.coin2);

        DestroyGui();
	}

	void GoVideo()
	{
		// The outcome arrives later through onAdRewardedClosed.
		BxAds.GetInstance().ShowRewardedAd("GuiInsufficientCoins");

    }

	private void OnDestroy()
	{
		BxAds.GetInstance().RemoveListener(this);
    }

    #region Implementación del listener

    public void onAdLoadClosed()
	{
	}
	public void onAdWinClosed()
    {
    }
    public void onAdLoseClosed()
	{
	}
	public void onAdExitClosed()
	{
	}

	public void onAdRewardedClosed(bool pValue)
	{
		// A false result means the video was not completed: no coins are granted and a confirm
		// popup explains why.
		if (pValue)
		{
            if (_coin_type == MyStore.Instance.FindCurrency(eCurrency.coin1).id)
            {
                // The remote-config long is cast to int; for example rewarded_silver 50 gives 50
                // coin1 and shows 50.
                MyStore.Instance.GiveCoins((int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_silver"), eCurrency.coin1);

				cant_coins.text = Configuration.Instance.NumberToString((int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_silver"), 0);
				_rewarded_icon_coin1.SetActive(true);
				_rewarded_icon_coin2.SetActive(false);
			}
            else if (_coin_type == MyStore.Instance.FindCurrency(eCurrency.coin2).id)
            {
				MyStore.Instance.GiveCoins((int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_gold"), eCurrency.coin2);
                cant_coins.text = Configuration.Instance.NumberToString((int)FirebaseRemoteConfigManager.Instance.GetValueLong("rewarded_gold"), 0);
				_rewarded_icon_coin1.SetActive(false);
				_rewarded_icon_coin2.SetActive(true);
				// Shifts the text and gold icon 0.3 local units left.
				cant_coins.transform.localPosition -= Vector3.right * 0.3f;
				_rewarded_icon_coin2.transform.localPosition -= Vector3.right * 0.3f;
			}

			AnalyticsUtils.SendAdReward();
			_popupCoinsAcredited.SetActive(true);
		}
		else
		{
            GuiManager.Instance.AddGui("GuiConfirm").GetComponent<GuiConfirm>().SetValues(Configuration.Instance.GetLanguageValue("txt_completar_video", 25), null, true);
		}
        // The question panel is hidden in both branches, leaving the credited popup or the confirm
        // popup visible.
        InsufficientCoins.SetActive(false);
    }

    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
    }

	public void SetCoinType(string coinType)
	{
		// Read later by Init, GoStore and onAdRewardedClosed.
		_coin_type = coinType;
	}

    public void onAdsServerRequestCompleted()
    {
    }
	#endregion
}
