/*
 * Shows a pre-mission panel in freeride that lets the player start a mission in exchange for
 * watching a rewarded ad. setMission fills the title, description and icon for the mission type
 * when an ad is available; otherwise it hides the start button and shows a no-video message.
 * Touches are raycast through the GUI camera, and a button counts as pressed only when the same
 * object is hit on both down and up. Pressing start requests the ad, and the mission begins only
 * from onAdRewardedClosed when the ad reports a reward; otherwise the flags are reset so start can
 * be pressed again.
 */
using UnityEngine;

public class GuiAccessMissionFreeride : MonoBehaviour, IBXListener {
	[SerializeField]
	private LayerMask _LayerMask;
	private Camera _GuiCamera;
	/// <summary>
	/// Object hit on pointer down, compared on pointer up so a press needs down and up on the same
	/// object.
	/// </summary>
	private GameObject _btnPressed;

	[SerializeField]
	private TextMesh _missionTitulo;
	[SerializeField]
	private TextMesh _missionDescripcion;
	[SerializeField]
	private GameObject _btnStart;

	[SerializeField]
	private GameObject _icon_coins;
	[SerializeField]
	private GameObject _icon_drift;
	[SerializeField]
	private GameObject _icon_time;

	int _missionNumber;
	eMission _missionType;

	[SerializeField]
	private GameObject _accessMission;
	[SerializeField]
	private GameObject _tutorial;
	
	[SerializeField]
	private GameObject _btnNextTutorial;

	/// <summary>
	/// Returned by getWaitForVideo; set when the ad is requested and reset only when the ad closes
	/// without reward.
	/// </summary>
	bool _waitForVideo = false;
	/// <summary>
	/// Blocks repeated start presses while an ad request is pending.
	/// </summary>
	bool _pressEnter = false;

	/// <summary>
	/// Passed as the second argument to every description lookup in setMission.
	/// </summary>
	int strlen = 35;

	void Start () {
		_GuiCamera = GuiManager.Instance.GuiCamera;

		// Registering here and removing in OnDestroy ties the ad callbacks to this panel's
		// lifetime; pausing is likewise disabled while the panel exists.
		BxAds.GetInstance().AddListener(this);

		Game.Instance.canGoPause(false);
	}

	void setTexts()
	{
	}
	
	void Update () {
		UnityMobile_TouchUpdate();
	}

	void OnDestroy()
	{

		BxAds.GetInstance().RemoveListener(this);

		Game.Instance.canGoPause(true);

	}

	#region Editor TouchUpdate
	void UnityEditor_WebPlayer_TouchUpdate()
	{
		if (Input.GetMouseButtonDown(0)){
			OnPointerDown(Input.mousePosition, 0);
		}
		else if (Input.GetMouseButton(0)){
			OnPointerMove(Input.mousePosition, 0);
		}
		else if (Input.GetMouseButtonUp(0)){
			OnPointerUp(Input.mousePosition, 0);
		}
		
		Update_Keyboard();
	}

	void Update_Keyboard()
	{
	}
	#endregion
	
	#region UnityMobile
	void UnityMobile_TouchUpdate(){
		// Each touch is handled on its own; Stationary and Canceled phases trigger no handler.
		foreach (Touch touch in Input.touches){
			if (touch.phase == TouchPhase.Began){
				OnPointerDown(new Vector3(touch.position.x, touch.position.y, 0), touch.fingerId);
			}
			if (touch.phase == TouchPhase.Ended){
				OnPointerUp(new Vector3(touch.position.x, touch.position.y, 0), touch.fingerId);
			}
			if (touch.phase == TouchPhase.Moved){
				OnPointerMove(new Vector3(touch.position.x, touch.position.y, 0), touch.fingerId);
			}
		}
	}
	#endregion

	#region Touch Handlers
	void OnPointerDown (Vector3 pointer,int id) {
		RaycastHit hit = new RaycastHit();
		// Ray from the GUI camera, at most 20 units long, only against layers in _LayerMask; a
		// miss leaves _btnPressed unchanged.
		if(Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 20f,_LayerMask)){
			_btnPressed = hit.transform.gameObject;
		}
	}

	void OnPointerMove (Vector3 pointer,int id){
		
	}
	
	void OnPointerUp (Vector3 pointer,int id) {
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(_GuiCamera.ScreenPointToRay(pointer), out hit, 20f,_LayerMask)){
			GameObject button = hit.transform.gameObject;
			if(button == _btnPressed){
				// The _pressEnter guard allows a single ad request until that ad closes without
				// reward.
				if(button.Equals(_btnStart) && !_pressEnter){
					BxAds.GetInstance().ShowRewardedAd("GuiAccessMissionFreeride");
					_waitForVideo = true;
					_pressEnter = true;
				}
				
				if(button.Equals(_btnNextTutorial)){
					activeAccessMision();
				}
			}
		}
		// Cleared on every release, hit or miss, so the next press must begin on a button again.
		_btnPressed = null;
	}
	#endregion

    public bool getWaitForVideo(){
        return _waitForVideo;
    }

	public void setMission(int pNumber,eMission pType)
	{
        // Availability is checked once, when the mission is set; with no ad the start button is
        // hidden and the mission cannot be started from here.
        if(BxAds.GetInstance().IsRewardedAdAvailableToShow())
        {

            _missionNumber = pNumber;
            _missionType = pType;
			
            _accessMission.SetActive(true);

            setTexts();

            // The three checks are independent; any other eMission value leaves the title,
            // description and icons untouched.
            if(pType == eMission.drift){
                _missionTitulo.text = Configuration.Instance.GetLanguageValue("lbl_title_drift");
                _missionDescripcion.text = Configuration.Instance.GetLanguageValue("txt_drift_tutorial", strlen);
                _icon_drift.SetActive(true);
            }

            if(pType == eMission.bills){
                _missionTitulo.text = Configuration.Instance.GetLanguageValue("lbl_title_bills");
                _missionDescripcion.text = Configuration.Instance.GetLanguageValue("txt_bills_tutorial",strlen);
                _icon_coins.SetActive(true);
            }

            if(pType == eMission.velocity){
                _missionTitulo.text = Configuration.Instance.GetLanguageValue("lbl_title_velocity");
                _missionDescripcion.text = Configuration.Instance.GetLanguageValue("txt_velocity_tutorial",strlen);
                _icon_time.SetActive(true);
            }
		}
		else{
			_missionTitulo.text = string.Empty;
			_btnStart.SetActive(false);
			_missionDescripcion.text = Configuration.Instance.GetLanguageValue("txt_no_video_tutorial",strlen);
		}
	}

	void activeAccessMision(){
		_tutorial.SetActive(false);
		_accessMission.SetActive(true);
	}

	/// <summary>
	/// Order matters: the mission starts in Game, then all GUI (this panel included) is destroyed,
	/// then a button-less loading confirm is added and the freeride mission counter increased.
	/// </summary>
	void startMission()
	{
		Game.Instance.initMissionFromFreeride(_missionType,_missionNumber);
		GuiManager.Instance.DestroyAllGui();

		GuiConfirm confirm = GuiManager.Instance.AddGui("GuiConfirm").GetComponent<GuiConfirm>();
		confirm.SetNoButtons(Configuration.Instance.GetLanguageValue("loading",15), true);

		Configuration.Instance.MissionFreerideCount++;
		
	}
	
	#region BxAds Delegates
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

	/// <summary>
	/// A true value starts the mission and reports the reward to analytics; _waitForVideo stays
	/// true on that path.
	/// </summary>
	public void onAdRewardedClosed(bool pValue)
	{
		if(pValue){
			startMission();
			
			AnalyticsUtils.SendAdReward();
		}
		else{
			_waitForVideo = false;
			_pressEnter = false;
		}
    }

    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
    }

    public void onAdsServerRequestCompleted()
    {
    }
    #endregion
}
