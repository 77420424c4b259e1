/*
 * Shows the result of a mission started from free ride. Start blocks pausing, then writes a
 * localized coin message for the mission type and shows the matching icon and detail panel.
 * Releasing on the next button, or pressing escape, calls continueFreeride once. That call saves
 * the car's x and z to PlayerPrefs, switches the mission type back to free ride and runs
 * showWhiteScreen twice: first to fade to white, then a second later to reset time scale, remove
 * all GUI and reload the in-game scene. OnDestroy allows pausing again.
 */
using UnityEngine;

public class GuiGameOverFreeride : MonoBehaviour {
	
	[SerializeField]
	private LayerMask _LayerMask;
	private Camera _GuiCamera;	
	private GameObject _btnPressed;

	[SerializeField]
	private TextMesh _cant_coins;
	[SerializeField]
	private TextMesh _seconds;
	[SerializeField]
	private TextMesh _meters;
	[SerializeField]
	private GameObject _btnNext;
	[SerializeField]
	private GameObject _ico_drift;
	[SerializeField]
	private GameObject _ico_velocity;
	[SerializeField]
	private GameObject _ico_bills;

	[SerializeField]
	private GameObject _drift;
	[SerializeField]
	private GameObject _velocity;
	[SerializeField]
	private GameObject _coins;

	/// <summary>
	/// Set on the first continue, so escape and the button cannot start the reload twice.
	/// </summary>
	private bool _pressNext = false;

	/// <summary>
	/// 0 before the fade and 1 after it, which selects the branch showWhiteScreen takes on its
	/// delayed second call.
	/// </summary>
	private float time = 0f;
	
	void Start () {

		_GuiCamera = GuiManager.Instance.GuiCamera;

		Game.Instance.canGoPause(false); 

		MissionManager missionManager = Game.Instance.MissionManager;
		
		string texto;
		// Every message below is passed through DividirTexto with this value of 35.
		int cantChar = 35;
		
		// Mission types other than drift, bills and velocity match no case and leave the texts as
		// set in the scene.
		switch(missionManager.MissionInfo.MissionType)
		{
		case eMission.drift:
			_ico_drift.SetActive(true);
			texto = Configuration.Instance.DividirTexto(Configuration.Instance.GetLanguageValue("lbl_congratulations_you_got") 
			                                            + " " + Configuration.Instance.NumberToString(Game.Instance.getMissionDriftTotalScore(),0) 
			                                            + " " + Configuration.Instance.GetLanguageValue("lbl_coins_exclamacion"),cantChar);
			_cant_coins.text = texto;

			_drift.SetActive(true);
			_velocity.SetActive(false);
			break;
		case eMission.bills:
			_ico_bills.SetActive(true);

			// Coins are bills collected times 100; e.g. 7 bills show 700.
			string coinsCollected = Configuration.Instance.NumberToString(Game.Instance.MissionManager.MissionInstance.GetComponent<MissionBills>().getBillsCollected() * 100 ,0) + " ";
			Debug.Log("Gui gameover: " + coinsCollected);

			texto = Configuration.Instance.DividirTexto(Configuration.Instance.GetLanguageValue("lbl_congratulations_you_got") 
			                                            + " " + coinsCollected 
			                                            + Configuration.Instance.GetLanguageValue("lbl_coins_exclamacion"),cantChar);
			_cant_coins.text = texto;

			_drift.SetActive(false);
			_velocity.SetActive(false);
			break;
		case eMission.velocity:
			_ico_velocity.SetActive(true);
			// The cast applies before the multiplication, so 12.8 s over the minimum speed gives
			// 12 * 150 = 1800 coins, while the seconds text below rounds with "0" and shows 13.
			string cant = Configuration.Instance.NumberToString((int)Game.Instance.MissionManager.MissionInstance.GetComponent<MissionVelocity>().getTimeOverMinSpeed() * 150,0) + " ";
			texto = Configuration.Instance.DividirTexto(Configuration.Instance.GetLanguageValue("lbl_congratulations_you_got") 
			                                            + " " + cant
			                                            + Configuration.Instance.GetLanguageValue("lbl_coins_exclamacion"),cantChar);
			_cant_coins.text = texto;

			string secondsOverMinSpeed = Game.Instance.MissionManager.MissionInstance.GetComponent<MissionVelocity>().getTimeOverMinSpeed().ToString("0") + " ";

			_drift.SetActive(false);
			_velocity.SetActive(true);
			_seconds.text = Configuration.Instance.DividirTexto(Configuration.Instance.GetLanguageValue("lbl_you_surprased") + " "+ secondsOverMinSpeed +Configuration.Instance.GetLanguageValue("lbl_seconds"),cantChar);
			break;
		}
	}
	
	private void Update () {
		
		UnityMobile_TouchUpdate ();
		
		if(Input.GetKeyDown (KeyCode.Escape) && !_pressNext)
		{
			continueFreeride();
			_pressNext = true;
		}
	}

	private void UnityEditor_WebPlayer_TouchUpdate () {
		
		// Touch
		if(Input.GetMouseButtonDown(0)) {
			OnPointerDown((Input.mousePosition), 0);
		}
		else if(Input.GetMouseButton(0)) {
			OnPointerMove((Input.mousePosition), 0);
		}
		else if(Input.GetMouseButtonUp(0)) {
			OnPointerUp((Input.mousePosition), 0);
		}
		
		Update_Keyboard ();
	}
	
	private void Update_Keyboard () {
	}
	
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
	
	private void OnPointerDown (Vector3 pointer, int id) {
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast (_GuiCamera.ScreenPointToRay (pointer), out hit, 20.0f, _LayerMask)) {
			_btnPressed = hit.transform.gameObject;
		}
	}
	
	private void OnPointerMove (Vector3 pointer, int id) {
	}
	
	/// <summary>
	/// Only the next button reacts, and only when press and release hit it; the pressed object is
	/// cleared after every release.
	/// </summary>
	private void OnPointerUp (Vector3 pointer, int id) {
	
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast (_GuiCamera.ScreenPointToRay (pointer), out hit, 20.0f, _LayerMask)) {
			GameObject currentPointer = hit.transform.gameObject;
			
			if(currentPointer==_btnPressed)
			{
				if(currentPointer.Equals(_btnNext) &&!_pressNext ) {
					continueFreeride();
					_pressNext = true;
				}
			}
		}
		_btnPressed = null;
	}

	private void continueFreeride () {
		Game.Instance.MissionManager.AccesFromFreeride = true;
		// The car's x and z are saved under SpawnX and SpawnZ before the scene reload that
		// showWhiteScreen starts.
		PlayerPrefs.SetFloat("SpawnX",Game.Instance.CarGameObject.transform.position.x);
		PlayerPrefs.SetFloat("SpawnZ",Game.Instance.CarGameObject.transform.position.z);

		Game.Instance.MissionManager.MissionInfo.MissionType = eMission.freeride;

		showWhiteScreen ();
	}

	/// <summary>
	/// The first call sets time to 1, starts the white fade and schedules itself one second later
	/// through Invoke. That second call sees time 1, restores time scale, destroys all GUI and
	/// loads SceneInGame.
	/// </summary>
	void showWhiteScreen(){

		if( time < 0.99f)
		{
			time = 1f;
			FindObjectOfType<FadeScreen>().FadeInWhite();
			Invoke("showWhiteScreen",time);
		}else{
			Time.timeScale = 1; 
			GuiManager.Instance.DestroyAllGui();
			GuiManager.Instance.LoadScene(eScene.SceneInGame, null);
		}
	}
	/// <summary>
	/// Re-enables the pausing that Start blocked.
	/// </summary>
	public void OnDestroy()
	{
		Game.Instance.canGoPause(true);    
	}
}
