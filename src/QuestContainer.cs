/*
 * Shows one Quest in a UI panel: setInformation fills the name, description and state, plus one
 * cloned text line per quest event, and updateInformation redraws the state and event lines from
 * the same Quest. setInformation has to run first, because updateInformation and claimReward read
 * the quest and the line list it stores.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class QuestContainer : MonoBehaviour {

	[SerializeField]
	private Text _name;
	[SerializeField]
	private Text _description;
	[SerializeField]
	private Text _state;
	[SerializeField]
	private Text _eventDescription;

	List<Text> _eventsDescriptions;

	[SerializeField]
	private GameObject  _buttonClaim;

	private Quest _quest;

	public GameObject ButtonClaim {
		get{ return _buttonClaim; }
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setInformation(Quest pQuest){

		// Must exist before completeEventDescriptions runs, because that method destroys every
		// line in this list before making new ones.
		_eventsDescriptions = new List<Text> ();

		//son prototipos valores puestos a mano, syou vago!
		_name.text = pQuest.getName();
		_description.text = pQuest.getDescription();
		_quest = pQuest;

		setState (_quest.State);
		completeEventDescriptions ();
		
	}

	public void setState(Quest.QuestState pState){

		switch (pState) {
		case Quest.QuestState.Upcoming:
			_state.text = "Upcoming";
			_state.color = Color.gray;
			break;
		case Quest.QuestState.Actived:
			_state.text = "Actived";
			_state.color = Color.yellow;
			break;
		case Quest.QuestState.Completed:
			_state.text = "Completed";
			_state.color = Color.green;
			break;
		case Quest.QuestState.Failed:
			_state.text = "Failed";
			_state.color = Color.red;
			break;
		default:
			break;

		}
		// The claim button shows only for a completed quest, and every other state hides it.
		_buttonClaim.SetActive (pState == Quest.QuestState.Completed);
	}


	public void updateInformation(){
		setState (_quest.State);
		completeEventDescriptions ();
	}

	/// <summary>
	/// Completes the event descriptions.
	/// con esto completamos nuestro prototipo, en un objeto vacio
	/// creo una instancia de quest vacia y le asigno texto,
	/// es solo para ver informacion del quest.
	/// </summary>
	private void completeEventDescriptions(){
		// The template is switched on so its clones start active, then switched off at the end so
		// only the clones show.
		_eventDescription.gameObject.SetActive (true);

		foreach (Text eventText in _eventsDescriptions) {
			Destroy(eventText.gameObject);
		}
		_eventsDescriptions = new List<Text> ();

		// Lines start at twice the template's height and step down by 25: with the template at y =
		// -40, the first line sits at -80 and the second at -105.
		float diff = _eventDescription.transform.localPosition.y;

		foreach (EventQuest eventQuest in _quest.Events) {
			Text text = Instantiate( _eventDescription);
			text.transform.parent = transform;
			text.transform.localPosition = new Vector3 (_eventDescription.transform.localPosition.x,_eventDescription.transform.localPosition.y + diff,_eventDescription.transform.localPosition.z);
			_eventsDescriptions.Add (text);
			if (eventQuest.Complete) {
				text.color = Color.green;
			} else {
				text.color = Color.red;
			}
			// Reads as key, points so far and target, such as "radar 3/5".
			text.text = eventQuest.EventKey + " " + eventQuest.getActualPoints() + "/" + eventQuest.PointsToComplete;
			diff -= 25;
		}
		_eventDescription.gameObject.SetActive (false);
	}

	public void claimReward(){
		string reward = _quest.claimReward ();

		Debug.Log (reward);

		updateInformation ();
	}

}
