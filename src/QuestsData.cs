using UnityEngine;

[System.Serializable]
public class EventQuest
{
	[SerializeField]
	private string _eventKey;
	[SerializeField]
	private int _pointsToComplete;
	[SerializeField]
	private bool _isIncrementalEvent;

	[SerializeField]
	private bool _complete;

	private string _questKey;

	public string EventKey{
		get{ return _eventKey; }
		set{ _eventKey = value; }
	}

	public int PointsToComplete{
		get{ return _pointsToComplete; }
		set{ _pointsToComplete = value; }
	}

	public bool IsIncrementalEvent{
		get{ return _isIncrementalEvent; }
		set{ _isIncrementalEvent = value; }
	}

	public bool Complete{
		get{ return _complete; }
		set{ _complete = value; }
	}

	/// <summary>
	/// Must run before addPoints or resetEventQuest, since the storage keys are built from the
	/// quest key set here.
	/// </summary>
	public void initEvent(string pQuest){
		
		_questKey = pQuest;
		Complete = PlayerPrefs.GetInt (_questKey + EventKey + "Complete", 0) == 1;

	}

	/// <summary>
	/// Clears saved values only; the Complete field keeps its value until initEvent or a later
	/// addPoints sets it.
	/// </summary>
	public void resetEventQuest(){
		PlayerPrefs.SetInt (_questKey + EventKey + "Complete",0);
		PlayerPrefs.SetInt (_questKey + EventKey + "Points",0);
	}

	/// <summary>
	/// Add the points, if is an incremental event, else unlock the quest
	/// </summary>
	/// <param name="pPoints">P points.</param>
	public bool addPoints(int pPoints){
		if (_isIncrementalEvent) {
			return incrementPoints (pPoints);
		}

		return unlockEvent (pPoints);


	}

	/// <summary>
	/// Increments the points, if they reach the _PointsToComplete value complete is true
	/// </summary>
	/// <param name="pPoints">P points.</param>
	private bool incrementPoints(int pPoints){
		// Once complete, further points are ignored, so the saved total stops at the first value
		// that reached the goal, e.g. goal 10, saved 8, add 5 stores 13.
		if (!Complete) {
			PlayerPrefs.SetInt (_questKey + EventKey + "Points", PlayerPrefs.GetInt (_questKey + EventKey + "Points", 0) + pPoints);
			Complete =  PlayerPrefs.GetInt (_questKey + EventKey + "Points", 0) >= PointsToComplete;
			if (Complete) {
				PlayerPrefs.SetInt (_questKey + EventKey + "Complete", 1);
			}
		}

		return Complete;
	}

	/// <summary>
	/// Unlocks the event, if pPoints is over _pointsToComplete value complete is true
	/// this has to be greate than _pointsToComplete because this is like have some points if 
	/// a objective is to score over 1200 points, if the user have 1400
	/// then the objective is completed
	/// </summary>
	/// <param name="pPoints">P points.</param>
	private bool unlockEvent(int pPoints){
		// A score below the goal sets Complete false, even if an earlier call had completed it.
		Complete = pPoints >= PointsToComplete;
		if (Complete) {
			// Progress is stored as the goal itself, so getActualPoints shows exactly full, e.g.
			// 1200/1200 for a score of 1400.
			PlayerPrefs.SetInt (_questKey + EventKey + "Points", PointsToComplete);
			PlayerPrefs.SetInt (_questKey + EventKey + "Complete", 1);
		}

		return Complete;
	}

	/// <summary>
	/// Gets the actual points.
	/// </summary>
	/// <returns>The actual points.</returns>
	public int getActualPoints(){
		return PlayerPrefs.GetInt (_questKey + EventKey + "Points", 0);
	}
}

[System.Serializable]
public class Quest
{
	public enum QuestState
	{
		/// <summary>
		/// Cuando todavia no es el dia de comienzo
		/// </summary>
		Upcoming,
		/// <summary>
		/// Ya es el dia de comienzo 
		/// </summary>
		Actived,
		/// <summary>
		/// Completo el objetivo todos los eventos estan completos
		/// </summary>
		Completed,
		/// <summary>
		/// Fallo el objetivo, el dia finalizo no se completaron todos loes eventos necesarios
		/// </summary>
		Failed}

	public enum eDay
	{
		Sunday = 0,
		Monday = 1,
		Tuesday = 2,
		Wednesday = 3,
		Thursday = 4,
		Friday = 5,
		Saturday = 6,
		All = 7} 

	;

	[SerializeField]
	private string _id;
	[SerializeField]
	[Header("Eventos para completarla")]
	private EventQuest[] _events;

	[SerializeField]
	[Header("Activacion")]
	private QuestState _state;
	[SerializeField]
	private eDay _startDay;
	[SerializeField]
	private int _durationHours;
	[SerializeField]
	//0 para siempre
	private int _maxTimesRepeated;

	[Header("Informacion")]
	[SerializeField]
	private string _keyStringName;
	[SerializeField]
	private string _keyStringDescription;
	[SerializeField]
	private Sprite _iconSprite;

	[SerializeField]
	[Header("Recompensas")]
	private string _reward;

	[SerializeField]
	private System.DateTime _expirationTime;



	public string Id { 
		get{ return _id; } 
		set{ _id = value; } 
	}

	public EventQuest[] Events { 
		get{ return _events; } 
		set{ _events = value; } 
	}

	public QuestState State { 
		get{ return _state; } 
		set{ _state = value; } 
	}

	public Sprite IconSprite { 
		get{ return _iconSprite; } 
		set{ _iconSprite = value; } 
	}



	public string Reward { 
		get{ return _reward; } 
		set{ _reward = value; } 
	}

	public System.DateTime ExpirationTime {
		get{ return _expirationTime; }
	}


	/// <summary>
	/// Order matters: events need the Id before the state is loaded, and updateState needs the
	/// loaded state.
	/// </summary>
	public void Init(){
		initEvents ();
		getQuestState ();
		updateState ();
	}
		
	/// <summary>
	/// Updates the state.
	/// </summary>
	private void updateState(){
		
		if (_startDay != eDay.All) {
			if (State == QuestState.Actived) {

				string sDate = PlayerPrefs.GetString(Id + "DateTimeActive",string.Empty);
				// An active quest is expected to have a saved activation time; Parse uses the
				// current culture, matching the ToString that wrote it.
				System.DateTime activeDate = System.DateTime.Parse(sDate);

				if ( System.DateTime.Now.Subtract(activeDate).TotalHours > _durationHours) {
					setQuestState (QuestState.Failed);
				}

			} else if (State != QuestState.Completed) {
				
				System.DateTime actualDate = System.DateTime.Now;
				string sDate = PlayerPrefs.GetString(Id + "DateTimeActive",string.Empty);
				System.DateTime activeDate = new System.DateTime();

				if (sDate != string.Empty) {
					activeDate = System.DateTime.Parse(sDate);
				}

				// Failed quests, and upcoming ones never activated or whose last window has
				// passed, may start a new window.
				if (State == QuestState.Failed || (State == QuestState.Upcoming && (PlayerPrefs.GetString(Id + "DateTimeActive",string.Empty) == string.Empty ||  actualDate.Subtract (activeDate).TotalHours > _durationHours))) {
					
					if ((int)actualDate.DayOfWeek == (int)_startDay && actualDate.TimeOfDay.TotalHours <= _durationHours) {

						// Moves the start back to midnight today, so the window counts from the
						// start of the start day; a window that has already ended today is not started.
						System.TimeSpan todayTime = new System.TimeSpan (actualDate.Hour, actualDate.Minute, actualDate.Second);
						actualDate = actualDate.Subtract (todayTime);
						activeQuest (actualDate);

					} else {
						//en caso de que el tiempo de la quest sea mayor a un dia
						int durationDays = _durationHours / 24;
						int daysDiff = (int)actualDate.DayOfWeek - (int)_startDay;
						if ((int)actualDate.DayOfWeek > (int)_startDay && daysDiff < durationDays) {
							
							System.TimeSpan todayTime = new System.TimeSpan (daysDiff,actualDate.Hour, actualDate.Minute, actualDate.Second);
							actualDate = actualDate.Subtract (todayTime);
							activeQuest (actualDate);
						} else if ((int)actualDate.DayOfWeek < (int)_startDay && ((int)_startDay - 7 + durationDays) > (int)actualDate.DayOfWeek) {
							// Handles windows that wrap past Saturday, e.g. start Saturday, 72
							// hours, today Monday gives 1 + 1 = 2 days back.
							daysDiff = (7 - (int)_startDay) + (int)actualDate.DayOfWeek;
							
							System.TimeSpan todayTime = new System.TimeSpan (daysDiff,actualDate.Hour, actualDate.Minute, actualDate.Second);
							actualDate = actualDate.Subtract (todayTime);
							activeQuest (actualDate);
						}
					}
				}
			}

		}

		string sExpirationDate = PlayerPrefs.GetString(Id + "DateTimeExpiration",string.Empty);
		if (sExpirationDate != string.Empty) {
			_expirationTime = System.DateTime.Parse(sExpirationDate);
		}
	}

	/// <summary>
	/// Initializes the events with the Id of the quest and inits the state
	/// </summary>
	private void initEvents(){
		foreach (EventQuest eventQuest in Events) {
			eventQuest.initEvent (Id);
		}
	}

	/// <summary>
	/// Activar una quest:
	/// todos los daily requieren que sea el dia en el que comienzan
	/// ellos tienen un tiempo de vida en horas que debe ser respetado
	/// </summary>
	private void activeQuest(System.DateTime pActiveDay){
		// A limit of 0 means no limit on repeats.
		if (_maxTimesRepeated == 0 || PlayerPrefs.GetInt (Id + "ActivedTimesCount", 0) < _maxTimesRepeated) {
			setQuestState (QuestState.Actived);
			PlayerPrefs.SetInt (Id + "ActivedTimesCount", PlayerPrefs.GetInt (Id + "ActivedTimesCount", 0) + 1);
			
			_expirationTime = pActiveDay.AddHours (_durationHours);
			PlayerPrefs.SetString (Id + "DateTimeActive", pActiveDay.ToString ());
			PlayerPrefs.SetString (Id + "DateTimeExpiration", ExpirationTime.ToString ());
		}
	}

	/// <summary>
	/// Resets the quest, used for daily quests, so they can be activated again.
	/// </summary>
	public void resetQuest(){
		if (_startDay != eDay.All) {
			PlayerPrefs.SetInt (Id + "State", (int)QuestState.Upcoming);
			State = QuestState.Upcoming;
			foreach (EventQuest eventQuest in Events) {
				eventQuest.resetEventQuest ();
			}
		}
	}

	public bool addPoints(string pEvent, int pPoints){
		bool result = false;
		if (State == QuestState.Actived) {
			foreach (EventQuest eventQuest in Events) {
				if (eventQuest.EventKey.ToLower () == pEvent.ToLower ()) {
					result = eventQuest.addPoints (pPoints);
				}
			}
			// Returns whether the whole quest is complete, not whether this event completed.
			return getIsComplete ();
		}
		return false;
	}

	/// <summary>
	/// Checks if the quest is complete
	/// </summary>
	private bool getIsComplete(){
		bool result = true;

		foreach (EventQuest eventQuest in Events){
			if (!eventQuest.Complete) {
				result = false;
			}
		}

		if (result) {
			setQuestState (QuestState.Completed);
		}

		// Runs after a possible completion so an expired window can still mark an unfinished quest
		// failed.
		updateState ();

		return State == QuestState.Completed;
	}

	private void setQuestState(QuestState pValue){

		State = pValue;
		PlayerPrefs.SetInt (Id + "State", (int)pValue);

		// A failed quest loses all event progress so the next window starts from zero.
		if (pValue == QuestState.Failed) {
			foreach (EventQuest eventQuest in Events) {
				eventQuest.resetEventQuest ();
			}
		}

	}

	private QuestState getQuestState(){
		if (_startDay != eDay.All) {
			State = (QuestState)PlayerPrefs.GetInt (Id + "State", (int)QuestState.Upcoming);
		} else {
			// Quests for every day start active when nothing is saved.
			State = (QuestState)PlayerPrefs.GetInt (Id + "State", (int)QuestState.Actived);
		}
		return State;
	}

	public string getName(){
		if (_keyStringName != string.Empty) {
			return Configuration.Instance.GetLanguageValue (_keyStringName);
		}
		return Id;
	}

	public string getDescription(){
		if (_keyStringDescription != string.Empty) {
			return Configuration.Instance.GetLanguageValue (_keyStringDescription);
		}
		return "Description";
	}

	public string claimReward(){
		resetQuest ();
		return Reward;
	}

	public float getProgress(){
		float result = 0f;

		float sum = 0;
		float actual = 0;

		//calucla el percentage
		foreach (EventQuest eventQuest in Events) {
			sum += eventQuest.PointsToComplete;
			actual += eventQuest.getActualPoints ();
		}
		// With no events, or all goals at 0, sum is 0 and the result is not a number.
		result = actual / sum;
		if (result > 1) {
			result = 1;
		}

		return result;
	}


}
