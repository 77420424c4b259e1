/*
 * Shows the tutorial card for the current mission before play starts. Start fills the icon,
 * background and texts from the mission manager and blocks pausing. Update closes the card on the
 * first finished touch or mouse click, and OnDestroy allows pausing again. Closing calls
 * ActivateSemaforo and restores Time.timeScale to 1. If the mission has already begun, the card
 * removes itself without doing either.
 */
using UnityEngine;

public class GuiTutorialMission : MonoBehaviour
{
	[SerializeField][Header("Mission type text")]
	private TextMesh _missionType;
	[SerializeField]
	private TextMesh _missionNumber;
	
	[SerializeField][Header("Mission description text")]
	private TextMesh _missionDescription;
	[SerializeField][Header("Icons")]
	private GameObject _arrive;
	[SerializeField]	private GameObject _checkpoint;
	[SerializeField]	private GameObject _truck;
	[SerializeField]	private GameObject _park;	
	[SerializeField]	private GameObject _race;	
	[SerializeField]	private GameObject _drift;
	[SerializeField]	private GameObject _bills;
	[SerializeField]	private GameObject _velocity;
	[SerializeField]	private GameObject _bg_rojo;
	[SerializeField]	private GameObject _bg_violeta;
	private Mission _mission;

	private void Start() 
	{
		// _mission is cached here because Update reads its Initated flag every frame.
		_mission = Game.Instance.MissionManager.MissionInstance;
		setDescriptions(Game.Instance.MissionManager.MissionInfo.MissionType.ToString(), _mission.MissionNumber) ;
		Game.Instance.canGoPause(false);
	}
		 
	private void Update()
	{
		// Once the mission has begun, the card is destroyed without Close, so ActivateSemaforo and
		// the time-scale reset are skipped.
		if(_mission.Initated)
		{
			Destroy(gameObject);
			return;
		}

		// Any touch that ends this frame closes the card, and a mouse press checked below does the
		// same.
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Ended) {
				Close();
			}
		}

		if(Input.GetMouseButtonDown(0))
		{
			Close();
		}
	}
	
	private void Close()
	{
		Game.Instance.ActivateSemaforo();
		// Time.timeScale is set back to 1 here, so gameplay runs at normal speed once the card is
		// gone.
		Time.timeScale = 1;
		Destroy(this.gameObject);
	}
	
	
	
	
	public void setDescriptions(string pMissionType, int pMissionNumber)
	{
		// Every icon and both backgrounds are hidden first, so only what the matching case enables
		// is shown. Freeride gets the red background and no icon, and an unmatched type shows
		// nothing and an empty description.
		string missionDescription = string.Empty;
		_arrive.SetActive(false);
		_checkpoint.SetActive(false);
		_truck.SetActive(false);
		_park.SetActive(false);	
		_drift.SetActive(false);
		_bills.SetActive(false);
		_velocity.SetActive(false);
		_race.SetActive(false);
		_bg_rojo.SetActive(false);
		_bg_violeta.SetActive(false);
		
		
		// The switch reads the mission type from the mission manager. Park through race use the
		// red background, and drift, bills and velocity use the violet one.
		switch(Game.Instance.MissionManager.MissionInfo.MissionType)
		{
		// Freeride sets no _missionType text, so that label keeps whatever it already held.
		case eMission.freeride:
			_bg_rojo.SetActive(true);
			missionDescription = Configuration.Instance.GetLanguageValue("txt_freeride");
			break;
			
		case eMission.park:
			_bg_rojo.SetActive(true);
			_park.SetActive(true);			
			_missionType.text = Configuration.Instance.GetLanguageValue("lbl_parking_mode");
			missionDescription = Configuration.Instance.GetLanguageValue("txt_parking_tutorial",35);			
			break;
			
		case eMission.checkpoints:
			_bg_rojo.SetActive(true);
			_checkpoint.SetActive(true);
			_missionType.text = Configuration.Instance.GetLanguageValue("lbl_checkpoints_mode");			
			missionDescription = Configuration.Instance.GetLanguageValue("txt_checkpoints_tutorial",35);
			break;
			
		case eMission.arrive:
			_bg_rojo.SetActive(true);
			_arrive.SetActive(true);
			_missionType.text = Configuration.Instance.GetLanguageValue("lbl_arrive_mode");			
			missionDescription = Configuration.Instance.GetLanguageValue("txt_arrive_tutorial",35);
			break;
			
		case eMission.truck:
			_bg_rojo.SetActive(true);
			_truck.SetActive(true);
			_missionType.text = Configuration.Instance.GetLanguageValue("lbl_truck_mode");			
			missionDescription = Configuration.Instance.GetLanguageValue("txt_truck_tutorial",35);
			break;
			
		case eMission.race:			
			_bg_rojo.SetActive(true);
			_race.SetActive(true);
			_missionType.text = Configuration.Instance.GetLanguageValue("lbl_race_mode");			
			missionDescription = Configuration.Instance.GetLanguageValue("txt_race_tutorial",35);
			break;
			
		case eMission.drift:
			_bg_violeta.SetActive(true);
			_drift.SetActive(true);
			_missionType.text = Configuration.Instance.GetLanguageValue("lbl_drift");	
			missionDescription = Configuration.Instance.GetLanguageValue("txt_drift_tutorial",35);
			break;
			
		case eMission.bills:
			_bg_violeta.SetActive(true);
			_bills.SetActive(true);
			_missionType.text = Configuration.Instance.GetLanguageValue("lbl_bills");	
			missionDescription = Configuration.Instance.GetLanguageValue("txt_bills_tutorial",35);
			break;
		case eMission.velocity:
			_bg_violeta.SetActive(true);
			_velocity.SetActive(true);
			_missionType.text = Configuration.Instance.GetLanguageValue("lbl_velocity");	
			missionDescription = Configuration.Instance.GetLanguageValue("txt_velocity_tutorial",35);
			break;
			
		default:
			
			break;
		}

		// The number is shown one-based: a MissionNumber of 0 displays as the mission label
		// followed by 1.
		pMissionNumber++;
		// Drift, bills and velocity get an empty mission-number label.
		if(Game.Instance.MissionManager.MissionInfo.MissionType != eMission.drift && Game.Instance.MissionManager.MissionInfo.MissionType != eMission.bills && Game.Instance.MissionManager.MissionInfo.MissionType != eMission.velocity)
		{
			_missionNumber.text = Configuration.Instance.GetLanguageValue("lbl_mission_may") + " " + pMissionNumber;
		}else{
			_missionNumber.text = string.Empty;
		}
		_missionDescription.text = missionDescription;		
		
	}



	/// <summary>
	/// Pairs with canGoPause(false) in Start and runs on every removal path.
	/// </summary>
	void OnDestroy(){
		Game.Instance.canGoPause(true);
	}
}
