/*
 * Gathers driving events from GameMessenger into per-type counters and, every five seconds, passes
 * each counter to BxQuestManager under a fixed event key before zeroing it. Listeners are added in
 * Start and removed in OnDestroy, so the two lists must stay matched. It also keeps on/off flags
 * for 12 ramps and 10 radars in PlayerPrefs. Each flag is stored as 1 or 0 under a key built from
 * a prefix and an index.
 */
using UnityEngine;
using System.Collections;

public class QuestManager : MonoBehaviour {

	/// <summary>
	/// Each counter holds only the amounts received since the last report, because ReportEvents
	/// clears it.
	/// </summary>
	private int _radares = 0;
	private int _crashedCars = 0;
	private int _ramps = 0;
	private int _lamppost = 0;
	private int _pedestrians = 0;
	private int _drift = 0;
	private int _hangtime = 0;
	private int _distance = 0;
	private int _over180 = 0;

	// Use this for initialization
	void Start () {
		GameMessenger.AddListener(GameMessageType.lamppost, onLamppost);
		GameMessenger.AddListener(GameMessageType.crashedCar, onCrashedCar);
		GameMessenger.AddListener(GameMessageType.pedestrian, onPedestrian);
		GameMessenger.AddListener(GameMessageType.radar, onRadar);
		GameMessenger.AddListener(GameMessageType.ramp, onRamp);
		GameMessenger.AddListener(GameMessageType.drift, onDrift);
		GameMessenger.AddListener(GameMessageType.hangTime, onHangTime);
		GameMessenger.AddListener(GameMessageType.distance, onDistance);
		GameMessenger.AddListener(GameMessageType.over180, onOver180);
		GameMessenger.AddListener (GameMessageType.acceptramp, onAcceptRamp);
		GameMessenger.AddListener (GameMessageType.acceptradar, onAcceptRadar);
		GameMessenger.AddListener (GameMessageType.cancelramp, onCancelRamp);
		GameMessenger.AddListener (GameMessageType.cancelradar, onCancelRadar);


		// Runs after the listeners are in place. The loop reports at once and then every five
		// seconds for as long as this component's object exists.
		StartCoroutine(iReportEvents());

	}


	void OnDestroy () {
		GameMessenger.RemoveListener(GameMessageType.lamppost, onLamppost);
		GameMessenger.RemoveListener(GameMessageType.crashedCar, onCrashedCar);
		GameMessenger.RemoveListener(GameMessageType.pedestrian, onPedestrian);
		GameMessenger.RemoveListener(GameMessageType.radar, onRadar);
		GameMessenger.RemoveListener(GameMessageType.ramp, onRamp);
		GameMessenger.RemoveListener(GameMessageType.drift, onDrift);
		GameMessenger.RemoveListener(GameMessageType.hangTime, onHangTime);
		GameMessenger.RemoveListener(GameMessageType.distance, onDistance);
		GameMessenger.RemoveListener(GameMessageType.over180, onOver180);
		GameMessenger.RemoveListener (GameMessageType.acceptramp, onAcceptRamp);

		GameMessenger.RemoveListener (GameMessageType.acceptradar, onAcceptRadar);
		GameMessenger.RemoveListener (GameMessageType.cancelramp, onCancelRamp);
		GameMessenger.RemoveListener (GameMessageType.cancelradar, onCancelRadar);
	}

	void onLamppost(int pAmount){
		_lamppost = _lamppost + pAmount;
	}


	void onCrashedCar(int pAmount){
		_crashedCars = _crashedCars + pAmount;
	}

	void onPedestrian(int pAmount){
		_pedestrians = _pedestrians + pAmount;
	}

	void onRadar(int pAmount){
		_radares = _radares + pAmount;
	}

	void onRamp(int pAmount){
		_ramps = _ramps + pAmount;
	}

	void onDrift(int pAmount){
		_drift = _drift + pAmount;
	}

	void onHangTime(int pAmount){
		_hangtime = _hangtime + pAmount;
		Debug.Log ("_hangtime: " + _hangtime);
	}

	void onDistance(int pAmount){
		_distance = _distance + pAmount;
	}

	void onOver180(int pAmount){
		_over180 = _over180 + pAmount;
	}

	void onExitIngame(){
		// Reports pending counts immediately instead of waiting for the next five-second tick.
		ReportEvents ();
	}

	public void onAcceptRamp(){
		
		// Accepting does nothing while any of the 12 ramp flags is still set, so a second accept
		// cannot restart ramps already in play.
		bool unaActiva = false;
		for (int x = 0;x < 12; x++) {
			if (GetRampActive (x)) {
				unaActiva = true;
			}
		}
		if (!unaActiva) {
			for (int x = 0;x < 12; x++) {
				SetRampActive (x, true);
			}
			// Every RampController in the scene is initialised, and only after all 12 flags have
			// been written.
			foreach (RampController rampController in FindObjectsOfType(typeof(RampController))) {
				rampController.Init ();
			}
		}

	}

	public void onCancelRamp(){
		for (int x = 0;x < 12; x++) {
			SetRampActive (x, false);
		}
	}

	public void onAcceptRadar(){
		// Follows the same rule as ramps, over 10 radar flags and the scene's RadarController
		// objects.
		bool unaActiva = false;
		for (int x = 0;x < 10; x++) {
			if (GetRadarActive (x)) {
				unaActiva = true;
			}
		}
		if (!unaActiva) {
			for (int x = 0;x < 10; x++) {
				SetRadarActive (x, true);
			}
			foreach (RadarController radarController in FindObjectsOfType(typeof(RadarController))) {
				radarController.Init ();
			}

		}
	}

	public void onCancelRadar(){
		for (int x = 0; x < 10; x++) {
			SetRadarActive (x, false);
		}
	}


	private IEnumerator iReportEvents(){
		while (true) {
			ReportEvents ();
			yield return new WaitForSeconds (5);
		}
	}

	void ReportEvents(){
		// Each value is zeroed right after it is sent, so the next report carries only new
		// amounts. Zero counts are still sent.
		BxQuestManager.Instance.IncrementEvent ("postes", _lamppost);
		_lamppost = 0;
		BxQuestManager.Instance.IncrementEvent ("choque", _crashedCars);
		_crashedCars = 0;
		BxQuestManager.Instance.IncrementEvent ("atropellar", _pedestrians);
		_pedestrians = 0;
		BxQuestManager.Instance.IncrementEvent ("radar", _radares);
		_radares = 0;
		BxQuestManager.Instance.IncrementEvent ("rampas", _ramps);
		_ramps = 0;
		BxQuestManager.Instance.IncrementEvent ("derrape", _drift);
		_drift = 0;
		BxQuestManager.Instance.IncrementEvent ("vuelo", _hangtime);
		_hangtime = 0;
		BxQuestManager.Instance.IncrementEvent ("distancia", _distance);
		_distance = 0;
		BxQuestManager.Instance.IncrementEvent ("velocidad180", _over180);
		_over180 = 0;
	}

	public bool GetRampActive(int id){
		// A flag that was never written reads as 0, so it counts as inactive.
		return PlayerPrefs.GetInt ("_ramp" + id) == 1;
	}

	public void SetRampActive(int id, bool value){
		if (value) {
			PlayerPrefs.SetInt ("_ramp" + id, 1);
		} else {
			PlayerPrefs.SetInt ("_ramp" + id, 0);
		}
	}

	public bool GetRadarActive(int id){
		// Uses the same 1/0 storage as the ramp flags, under the radar prefix.
		return PlayerPrefs.GetInt ("_radar" + id) == 1;
	}

	public void SetRadarActive(int id, bool value){
		if (value) {
			PlayerPrefs.SetInt ("_radar" + id, 1);
		} else {
			PlayerPrefs.SetInt ("_radar" + id, 0);
		}
	}

}
