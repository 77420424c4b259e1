/*
 * Builds the mission result screen. Start slows game time almost to a stop, finds the GUI camera,
 * fills either the completed or the failed layout from the current mission, and then works out
 * which mission comes next. On a completed mission, Update drives a bonus sequence through
 * eShowBonusState: it plays one animator clip per non-zero score and counts each amount into the
 * displayed total a slice per frame. Touches are raycast against the button layer, and a button
 * fires only when press and release hit the same object. _Active stops any second navigation once
 * menu, restart or next has been chosen, and OnDestroy restores normal time scale.
 */
using UnityEngine;
using System.Collections;

public class GuiGameOver : MonoBehaviour {

	/// <summary>
	/// Steps of the bonus sequence, in the order ShowBonus walks them; each step waits for the clip
	/// started by the step before it to end.
	/// </summary>
	enum eShowBonusState {
		eDrift,
		eOvertakes,
		eHangtimes,
		eCrashes,
		finish
	};
	
	[SerializeField]
	[Header("Buttons Layer")]
	private LayerMask _LayerMask;

	[SerializeField]
	[Header("Buttons")]
	private GameObject _btnsContainer;
	[SerializeField]
	private GameObject _btnMenu;
	[SerializeField]
	private GameObject _btnRestart;
	[SerializeField]
	private GameObject _btnNext;
	[SerializeField]
	private TextMesh _textMission;
	
	[SerializeField]
	[Header("Textos")]
	private TextMesh _textTimer;
	[SerializeField]
	private TextMesh _textPartialScore;
	[SerializeField]
	private TextMesh _textCollisionScore;
	[SerializeField]
	private TextMesh _textDriftScore;
	[SerializeField]
	private TextMesh _textHangTimeScore;
	[SerializeField]
	private TextMesh _textOvertakesScore;
	[SerializeField]
	private TextMesh _textTotalScore;
	[SerializeField]
	private TextMesh _textBonus;

	[SerializeField]
	[Header("History Score")]
	private TextMesh _finishMission;

	[SerializeField]
	[Header("Next Mission Texts")]
	private TextMesh _textBestTime;
	[SerializeField]
	private TextMesh _textBestTimeTitle;
	[SerializeField]
	private GameObject _historyContainer;
	private Camera _GuiCamera;	
	/// <summary>
	/// Object hit by the ray on pointer down; OnPointerUp only acts on a button when the release
	/// hits this same object.
	/// </summary>
	private GameObject _btnPressed;
	private Animator _animator;
	private eMission _nextMissionType;
	private int _nextMissionNumber;
	/// <summary>
	/// Cleared by Restart, GoMenu and GoNextMission, so escape and button taps stop navigating once
	/// a choice is made.
	/// </summary>
	private bool _Active = true;

	[SerializeField]
	[Header("Prize Stars")]
	private GameObject _starGold;
	[SerializeField]
	private GameObject _starSilver;
	[SerializeField]
	private GameObject _starBronze;

	[SerializeField]
	[Header("Iconos")]
	private GameObject _iconClock;
	[SerializeField]
	private GameObject _iconCash;
	[SerializeField]
	private GameObject _iconContainer;
	[SerializeField]
	private GameObject _iconPodio;

	/// <summary>
	/// Bonus amount still waiting to be counted into the total; IncrementMoney drains it.
	/// </summary>
	private float _moneyToIncrement = 0;
	/// <summary>
	/// Amount moved per frame: one sixtieth of what was pending when the last bonus was added, so
	/// each count-up takes about sixty frames.
	/// </summary>
	private float _discountMoneyToIncrement = 0;
	/// <summary>
	/// Pending crash penalty, negative or zero; DecrementMoney drains it toward zero.
	/// </summary>
	private float _moneyToDecrement = 0;
	private float _discountMoneyToDecrement = 0;
	/// <summary>
	/// Mission score plus anything flushed by a skipping tap; the shown total is this plus
	/// _bonusRewarded.
	/// </summary>
	private float _totalRewarded;
	/// <summary>
	/// Sum counted up (or down) so far by IncrementMoney and DecrementMoney.
	/// </summary>
	private float _bonusRewarded;
	private bool _canShowBonus;
	/// <summary>
	/// Set when the next number wrapped past the last mission of a non-random series;
	/// setNextMission then keeps the current mission, and GoNextMissionCallback goes to the menu.
	/// </summary>
	private bool _lastMission;

	[SerializeField]
	[Header("Lose Image")]
	private GameObject _timeLose;
	[SerializeField]
	private GameObject _damageLose;
	[SerializeField]
	private GameObject _raceLost;

	[SerializeField]
	private GameObject _bgSuma;

	private eShowBonusState _bonusState;
	private MeshRenderer _textBonusRenderer;

	void Start () {
		// Near zero instead of a full stop; the slide coroutine uses unscaled delta time so it
		// still moves, and OnDestroy sets the scale back to 1.
		Time.timeScale = .0001f;
		
		SoundManager.Instance.SetSounds(false, Configuration.Instance.getSound(), Configuration.Instance.getMusic());

		// Any camera whose name contains "GUI" qualifies; with several, the last one in the list
		// wins.
		foreach(Camera c in Camera.allCameras) {
			if(c.name.Contains("GUI")) {
				_GuiCamera = c;
			}
		}
		
		// Color is reset here and switched to green or red per bonus in ShowBonus.
		_textBonusRenderer = _textBonus.GetComponent<MeshRenderer>();
		_textBonusRenderer.material.color = Color.white;
		
		_animator = GetComponentInChildren<Animator>();

		_finishMission.gameObject.SetActive(false);
		_damageLose.SetActive(false);
		_timeLose.SetActive(false);
		_raceLost.SetActive(false);
		
		Mission mission = Game.Instance.MissionManager.MissionInstance;
		
		// A mission counts as completed only when it is finished and not lost; anything else takes
		// the failed layout.
		if(mission.Finished && !mission.Lost) {
			setMissionCompleted();
		}
		else{
			setMissionFailed();
		}
		// Runs after either layout because it may enable the finish text and change the next
		// button.
		setNextMissionText ();
	}
	private void setMissionCompleted() {

		// The tutorial overlay only appears while the tutorial is waiting at the mission selection
		// step.
		if(Configuration.Instance.GetTutorialState()==eTutorialState.goselectmission){
			GuiTutorial tutorial= GuiManager.Instance.AddGui("GuiTutorial").GetComponent<GuiTutorial>();
			tutorial.SetState(eTutorialState.missioncomplete,this.gameObject); 
		}
		Mission mission = Game.Instance.MissionManager.MissionInstance;
		
		_textMission.text = Configuration.Instance.GetLanguageValue("text_mission_completed", 0);
		// Buttons stay hidden until the bonus sequence ends or the player taps; see ShowBonus and
		// OnPointerUp.
		_btnsContainer.SetActive(false);

		_animator.Play("MissionComplete");

		
		// Arms the sequence that Update runs each frame from here on.
		_bonusState = eShowBonusState.eDrift;
		_canShowBonus = true;
		
		switch(mission.Prize) {
		case ePrize.gold:
			_starBronze.SetActive(false);
			_starSilver.SetActive(false);
			_starGold.SetActive(true);
			break;
		case ePrize.silver:
			_starBronze.SetActive(false);
			_starSilver.SetActive(true);
			_starGold.SetActive(false);
			break;
		case ePrize.bronze:
			_starBronze.SetActive(true);
			_starSilver.SetActive(false);
			_starGold.SetActive(false);
			break;
		case ePrize.unranked:
			_starBronze.SetActive(false);
			_starSilver.SetActive(false);
			_starGold.SetActive(false);
			break;
		}
		// Time used is the limit minus the remaining timer; e.g. 125.5 s gives minutes 2, segundos
		// 5, centecimos 50 and shows "02:05:50".
		float seconds = mission.MaxTimer - mission.Timer;
		
		int minutes = (int)(seconds / 60);
		seconds -= minutes * 60;
		int segundos = (int)seconds;
		seconds -= segundos;
		int centecimos = (int)(seconds * 100);
		float maxTimerForMission = Configuration.Instance.getMissionTime(Game.Instance.MissionManager.MissionInfo.MissionType, mission.MissionNumber);
		
		if(Game.Instance.MissionManager.MissionInfo.MissionType != eMission.race) {
			_textTimer.text = minutes.ToString("D2") + ":" + segundos.ToString("D2") + ":" + centecimos.ToString("D2");
		}
		else{
			// In races the prize value is shown as a position number, followed by the localized
			// ordinal suffix whose key ends with that same number.
			_textTimer.text = ((int)(mission.Prize)) + Configuration.Instance.GetLanguageValue("lbl_pos_ord" + ((int)(mission.Prize)));
		}
		
		// Non-race types show the stored best time and hide the podium icon; races show the stored
		// best prize as a position and hide the clock icon instead.
		if(Game.Instance.MissionManager.MissionInfo.MissionType != eMission.race) {
			_textBestTimeTitle.text = Configuration.Instance.GetLanguageValue("lbl_best_time");
			minutes = (int)(maxTimerForMission / 60);
			maxTimerForMission -= minutes * 60;
			segundos = (int)maxTimerForMission;
			maxTimerForMission -= segundos;
			centecimos = (int)(maxTimerForMission * 100);
			_textBestTime.text = minutes.ToString("D2") + ":" + segundos.ToString("D2") + ":" + centecimos.ToString("D2");

			_iconPodio.SetActive(false);
		}
		else{
			ePrize bestPrize = Configuration.Instance.getMissionPrize(eMission.race,mission.MissionNumber);
			_textBestTimeTitle.text = Configuration.Instance.GetLanguageValue("lbl_best_pos");
			_textBestTime.text = ((int)bestPrize) + Configuration.Instance.GetLanguageValue("lbl_pos_ord" + ((int)bestPrize));

			_iconClock.SetActive(false);
		}
		
		_textPartialScore.text = Configuration.Instance.GetLanguageValue("lbl_partial", 0)+" "+Configuration.Instance.NumberToString(Game.Instance.getMissionScore(),0);
		_textCollisionScore.text = Configuration.Instance.GetLanguageValue("lbl_crash", 0)+" "+ Configuration.Instance.NumberToString(Game.Instance.getPenalizationScore(),0);
		_textDriftScore.text = Configuration.Instance.GetLanguageValue("lbl_drift", 0)+" "+Configuration.Instance.NumberToString(Game.Instance.getDriftScore(),0);
		_textHangTimeScore.text = Configuration.Instance.GetLanguageValue("lbl_hangtime", 0)+" "+Configuration.Instance.NumberToString(Game.Instance.getHangTimeScore(),0);
		_textOvertakesScore.text = Configuration.Instance.GetLanguageValue("lbl_overtakes", 0)+" "+Configuration.Instance.NumberToString(Game.Instance.getOvertakesScore(),0);
		// The total starts at the mission score; bonuses appear on top only as ShowBonus and
		// IncrementMoney count them in, so _bonusRewarded is still zero here.
		_totalRewarded = Game.Instance.getMissionScore();
		_textTotalScore.text = "$"+Configuration.Instance.NumberToString(_totalRewarded+_bonusRewarded,0);
		
	}

	/// <summary>
	/// Fills the failed layout by hiding stars, icons and history, picking one lose image and
	/// blanking the score texts; _canShowBonus stays false, so no bonus sequence runs.
	/// </summary>
	private void setMissionFailed() {  
		// While the tutorial is unfinished, the failed tutorial is shown every time; afterwards it
		// is shown once, guarded by the restart-shown flag that both branches set.
		if(Configuration.Instance.GetTutorialState()!=eTutorialState.tutorialFinished){
			Configuration.Instance.SetTutorialRestartMissionShowed();
			GuiTutorial tutorial= GuiManager.Instance.AddGui("GuiTutorial").GetComponent<GuiTutorial>();
			tutorial.SetState(eTutorialState.missionfailed,this.gameObject); 
		}else if(!Configuration.Instance.GetTutorialRestartMissionShowed()){
			Configuration.Instance.SetTutorialRestartMissionShowed();
			GuiTutorial tutorial= GuiManager.Instance.AddGui("GuiTutorial").GetComponent<GuiTutorial>();
			tutorial.SetState(eTutorialState.missionfailed,this.gameObject); 
		}

		_textMission.text = Configuration.Instance.GetLanguageValue("lbl_mission_failed", 0);

		_animator.Play("MissionFailed");

		_starBronze.SetActive(false);
		_starSilver.SetActive(false);
		_starGold.SetActive(false);
		_iconClock.SetActive(false);
		_iconPodio.SetActive(false);
		_iconCash.SetActive(false);
		_iconContainer.SetActive(false);
		_historyContainer.SetActive(false);

		// A collided factor of exactly 1 is shown as a damage loss and takes priority; otherwise
		// races show the race-lost image and every other type shows the time-out image.
		if(Game.Instance.CarController.GetComponent<CarCollision>().CollidedFactor == 1) {
			_damageLose.SetActive(true);
		}
		else if(Game.Instance.MissionManager.MissionInfo.MissionType == eMission.race){
			_raceLost.SetActive(true);
		}
		else{
			_timeLose.SetActive(true);
		}

		_textTimer.text = string.Empty;
		
		_textTotalScore.text = string.Empty;
		
		_textCollisionScore.text = string.Empty;
		_textDriftScore.text = string.Empty;
		_textHangTimeScore.text = string.Empty;
		_textOvertakesScore.text = string.Empty;
		
		// Failing never offers the next mission; setNextMissionText may still re-enable this
		// button on the last mission.
		_btnNext.SetActive(false);
	}
	
	/// <summary>
	/// Called every frame while _canShowBonus is set. Each step moves on once layer 0 is no longer
	/// playing the previous clip, and a zero score skips its clip, so the following step can pass
	/// on the next frame.
	/// </summary>
	private void ShowBonus()
	{
		switch(_bonusState)
		{
		case eShowBonusState.eDrift:
			if(!_animator.GetCurrentAnimatorStateInfo(0).IsName("MissionComplete"))
			{
				if(Game.Instance.getDriftScore()>0)
				{
					_textBonus.text = "+" + Configuration.Instance.NumberToString(Game.Instance.getDriftScore(),0);
					_animator.Play("DriftBonus");
					_textBonusRenderer.material.color = Color.green;
					// Adds to whatever is still pending and recomputes the per-frame step from the
					// new sum; e.g. 600 pending gives steps of 10.
					_moneyToIncrement += Game.Instance.getDriftScore();
					_discountMoneyToIncrement = _moneyToIncrement/60;
				}
				_bonusState = eShowBonusState.eOvertakes;
			}
			break;
		case eShowBonusState.eOvertakes:
			if(!_animator.GetCurrentAnimatorStateInfo(0).IsName("DriftBonus"))
			{
				if(Game.Instance.getOvertakesScore()>0)
				{
					_textBonus.text = "+" + Configuration.Instance.NumberToString(Game.Instance.getOvertakesScore(),0);
					_textBonusRenderer.material.color = Color.green;
					_animator.Play("OverTakes");
					_moneyToIncrement += Game.Instance.getOvertakesScore();
					_discountMoneyToIncrement = _moneyToIncrement/60;
				}
				_bonusState = eShowBonusState.eHangtimes;
			}
			break;
		case eShowBonusState.eHangtimes:
			if(!_animator.GetCurrentAnimatorStateInfo(0).IsName("OverTakes"))
			{
				if(Game.Instance.getHangTimeScore()>0)
				{
					_textBonus.text = "+" + Configuration.Instance.NumberToString(Game.Instance.getHangTimeScore(),0);
					_textBonusRenderer.material.color = Color.green;
					_animator.Play("HangTimeBonus");
					_moneyToIncrement += Game.Instance.getHangTimeScore();
					_discountMoneyToIncrement = _moneyToIncrement/60;
				}
				_bonusState = eShowBonusState.eCrashes;
			}
			break;
		case eShowBonusState.eCrashes:
			if(!_animator.GetCurrentAnimatorStateInfo(0).IsName("HangTimeBonus"))
			{
				// The penalty is negative when crashes cost money, so only values below zero start
				// the crash clip and the countdown.
				if(Game.Instance.getPenalizationScore()<0)
				{
					_textBonus.text = ""+Configuration.Instance.NumberToString(Game.Instance.getPenalizationScore(),0);
					_textBonusRenderer.material.color = Color.red;
					_animator.Play("Crash");
					_moneyToDecrement = Game.Instance.getPenalizationScore();
					_discountMoneyToDecrement = _moneyToDecrement/60;
				}
				_bonusState = eShowBonusState.finish;
				// The bonus background starts sliding out once all bonus steps have been checked.
				StartCoroutine(moveBgSumaOut());
			}
			break;
		// Buttons appear once the crash clip is no longer playing; the slide coroutine is started
		// again on each frame in this state.
		case eShowBonusState.finish:
			if(!_animator.GetCurrentAnimatorStateInfo(0).IsName("Crash") && !_btnsContainer.activeSelf)
				_btnsContainer.SetActive(true);
			StartCoroutine(moveBgSumaOut());
			break;
		}
	}

	/// <summary>
	/// Lerps the bonus background toward x 6.2 with unscaled time, so it moves despite the
	/// near-zero time scale. It stops once x reaches 5.915, since the Lerp only approaches its
	/// target.
	/// </summary>
	IEnumerator moveBgSumaOut (){
		
		while(_bgSuma.transform.position.x < 5.915f){
			_bgSuma.transform.position = Vector3.Lerp(_bgSuma.transform.position,new Vector3(6.2f,0,1),Time.unscaledDeltaTime*2);
			yield return null;
		}	
	}
	
	private void Update () 
	{
		UnityMobile_TouchUpdate ();
		if(_Active && Input.GetKeyDown(KeyCode.Escape)) {
			GoMenu ();
		}
		// The penalty countdown waits until all pending bonus has been counted in, so the shown
		// total first rises and then falls.
		if(_moneyToIncrement > 0)
		{
			IncrementMoney();
		}
		else if(_moneyToDecrement < 0)
		{
			DecrementMoney();
		}
		if(_canShowBonus)
		{
			ShowBonus();
		}
	}
	
	/// <summary>
	/// Moves one step per frame while at least 9 remains, then adds the rest at once; with 100
	/// pending the step is about 1.67, so after 55 steps about 8.3 remains and lands in a single
	/// frame.
	/// </summary>
	private void IncrementMoney()
	{
		if(_moneyToIncrement >= 9)
		{
			_moneyToIncrement -= _discountMoneyToIncrement;
			_bonusRewarded += _discountMoneyToIncrement;
		}
		else
		{
			_bonusRewarded += _moneyToIncrement;
			_moneyToIncrement = 0;
		}
		_textTotalScore.text = "$ " + (Configuration.Instance.NumberToString(_totalRewarded+_bonusRewarded,0));
	}
	
	/// <summary>
	/// Mirrors IncrementMoney for negative amounts; -120 gives steps of -2 that lower
	/// _bonusRewarded, and after 56 steps -8 remains and is applied at once.
	/// </summary>
	private void DecrementMoney()
	{
		if(_moneyToDecrement <= -9)
		{
			_moneyToDecrement -= _discountMoneyToDecrement;
			_bonusRewarded += _discountMoneyToDecrement;
		}
		else
		{
			_bonusRewarded += _moneyToDecrement;
			_moneyToDecrement = 0;
		}
		_textTotalScore.text = "$ " + (Configuration.Instance.NumberToString(_totalRewarded+_bonusRewarded,0));
	}

	/// <summary>
	/// Chooses the mission the next button will start and stores it in _nextMissionType and
	/// _nextMissionNumber for setNextMission.
	/// </summary>
	void setNextMissionText () {

		if(Game.Instance.MissionManager.getIsRandomMission()){
			_nextMissionType = Game.Instance.MissionManager.GenerateRandomMissionType();
			_nextMissionNumber = Game.Instance.MissionManager.getLastMissionAvailable(_nextMissionType);
			// When the last available number of the random type is 0 and mission 0 is already
			// completed, a number is drawn from 0 up to, but excluding, that type's maximum.
			if(_nextMissionNumber == 0 && Game.Instance.MissionManager.GetMission(_nextMissionType,0).State == eMissionState.completed){
				_nextMissionNumber = Random.Range(0,Game.Instance.MissionManager.GetMaxMissionNumber(_nextMissionType));
			}
		}
		else{
			_nextMissionType = Game.Instance.MissionManager.MissionInfo.MissionType; 
			_nextMissionNumber = Game.Instance.MissionManager.MissionInfo.Number+1;
			// Past the last mission the number wraps to 0 and the finish text object is shown.
			if(_nextMissionNumber >= Game.Instance.MissionManager.GetMaxMissionNumber(_nextMissionType)) {
				_nextMissionNumber = 0;
				_finishMission.gameObject.SetActive(true);
				
				// A per-type PlayerPrefs flag lets the congratulation text be written only the
				// first time the series is completed without losing.
				if(PlayerPrefs.GetInt(_nextMissionType + "lastimision",0) == 0 && !Game.Instance.MissionManager.MissionInstance.Lost) {
					_finishMission.text = Configuration.Instance.GetLanguageValue("lbl_congratulations_complete_all_missions");
					PlayerPrefs.SetInt(_nextMissionType + "lastimision",1);
				}
				_lastMission=true;

				// On the last mission the next button stays only when the mission was entered from
				// free ride and not lost.
				_btnNext.SetActive(Game.Instance.MissionManager.AccesFromFreeride && !Game.Instance.MissionManager.MissionInstance.Lost);
			}
		}
	}

	/// <summary>
	/// Writes the chosen next mission into MissionInfo before GoNextMissionCallback restarts the
	/// game. From free ride, the mission info is instead reset to free ride 0, and the GPS and
	/// mission access points are reset.
	/// </summary>
	void setNextMission () {
		Game.Instance.NextMission = true;

		if(!Game.Instance.MissionManager.AccesFromFreeride) {
			// The last mission of a fixed series keeps its current info, because the callback goes
			// to the menu instead.
			if(!_lastMission || (_lastMission && Game.Instance.MissionManager.getIsRandomMission())) {
				Game.Instance.MissionManager.MissionInfo.MissionType = _nextMissionType;
				Game.Instance.MissionManager.MissionInfo.Number = _nextMissionNumber;
			}
		}else{
			MissionManager missionManager = Game.Instance.MissionManager;
			missionManager.MissionInfo.MissionType = eMission.freeride;
			missionManager.MissionInfo.Number = 0;

			GPSWaypointsController gpsController = FindObjectOfType<GPSWaypointsController>();
			if(gpsController != null)
				gpsController.deactiveGps();

			FindObjectOfType<MissionsAccessController>().repositionAccessPoints();
			FindObjectOfType<MissionsFreeRideManager>().activeMissionsAccessPoints();
		}

		_btnNext.SetActive(true);
	}

	private void UnityEditor_WebPlayer_TouchUpdate () {
		Update_Keyboard ();
	}
	
	private void Update_Keyboard () {
	}
	
	/// <summary>
	/// Each touch that begins, ends or moves in this frame is passed to the matching pointer
	/// handler with its finger id.
	/// </summary>
	private void UnityMobile_TouchUpdate () {
		foreach (var touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				OnPointerDown(new Vector3(touch.position.x, touch.position.y, 0), touch.fingerId);
			}
			if (touch.phase == TouchPhase.Ended) {
				OnPointerUp(new Vector3(touch.position.x, touch.position.y, 0), touch.fingerId);
			}
			if (touch.phase == TouchPhase.Moved) {
				OnPointerMove(new Vector3(touch.position.x, touch.position.y, 0), touch.fingerId);
			}
		}
	}
	
	/// <summary>
	/// Ray length is 20 against the button layer mask; a miss leaves the previous pressed object in
	/// place.
	/// </summary>
	private void OnPointerDown (Vector3 pointer, int id) {
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast (_GuiCamera.ScreenPointToRay (pointer), out hit, 20.0f, _LayerMask)) {
			_btnPressed = hit.transform.gameObject;
		}
	}
	
	private void OnPointerMove (Vector3 pointer, int id) {

	}

	private void OnPointerUp (Vector3 pointer, int id) {
		// A tap while the buttons are hidden skips the bonus sequence: pending amounts go straight
		// into _totalRewarded and the animator jumps to StandBy.
		if(!_btnsContainer.activeSelf)
		{
			_btnsContainer.SetActive(true);
			_bonusState = eShowBonusState.finish;
			_animator.Play("StandBy");
			if(_moneyToIncrement!=0)
				_totalRewarded += _moneyToIncrement;
			if(_moneyToDecrement!=0)
				_totalRewarded += _moneyToDecrement;
			_moneyToIncrement = 0;
			_moneyToDecrement = 0;
			_textTotalScore.text = "$ " + (Configuration.Instance.NumberToString(_totalRewarded+_bonusRewarded,0));
		}

		if(_Active) {
			RaycastHit hit = new RaycastHit();
			
			if(Physics.Raycast (_GuiCamera.ScreenPointToRay (pointer), out hit, 20.0f, _LayerMask)) {
				GameObject currentPointer = hit.transform.gameObject;
				
				// Each button field is compared, so a release triggers only the button it was
				// pressed on.
				if(currentPointer==_btnPressed){
					
					if(currentPointer.Equals(_btnMenu)) {
						GoMenu();
					}
					if(currentPointer.Equals(_btnRestart)) {
						Restart();
					}
					if(currentPointer.Equals(_btnNext)) {
						GoNextMission();
					}
				}
			}
		}
	}

	public void Restart () {

		_Active = false;
		
		Game.Instance.Restart(false);
	}
	
	public void GoMenu () {

		_Active = false;
		
		Game.Instance.GoMenu();
		if (AnalyticsUtils.currentTutorialStep==6){
			AnalyticsUtils.SendTutotialStep(6);
		}
	}
	/// <summary>
	/// Before leaving, the GuiGooglePlayServices sign-in prompt is offered once when it reports
	/// that missions should be saved; the flag set below keeps it from showing again.
	/// </summary>
	private void GoNextMission () {
		_Active = false;
		setNextMission();
		
		if(!GuiGooglePlayServices.Instance.LoginAtExitFreeRide && GuiGooglePlayServices.Instance.ShouldSaveMissions())
		{
			GuiGooglePlayServices.Instance.LoginAtExitFreeRide = true;
			if(!GooglePlayServicesHandler.Instance.Logued){
				GuiGooglePlayServices.Instance.PrompShowGoogle(GoNextMissionCallback);
			}else {
				GoNextMissionCallback(true);
			}
		}else {
			GoNextMissionCallback(true);
		}
	}

	/// <summary>
	/// Restart reloads with the MissionInfo written by setNextMission, while the last mission of a
	/// fixed series returns to the menu; either way the restart counter is reset.
	/// </summary>
	private void GoNextMissionCallback(bool pValue){

		if(!Game.Instance.MissionManager.AccesFromFreeride) {
			if(!_lastMission || (_lastMission && Game.Instance.MissionManager.getIsRandomMission())) {
				Game.Instance.Restart(false);
			}else {
				Game.Instance.GoMenu();
			}
		}else {
			Game.Instance.Restart(false);
		}

		Game.Instance.MissionManager.RestartedTimes = 0;
	}
	/// <summary>
	/// Undoes the time scale set in Start when the screen is removed.
	/// </summary>
	public void OnDestroy()
	{
		Time.timeScale = 1;   
	}
}
