/*
 * A one-time ramp goal whose state is stored in QuestManager under _id. The car touching it hides
 * it, saves it as used and broadcasts a ramp message.
 */
using UnityEngine;

public class RampController : MonoBehaviour {

	[SerializeField] int _id;	
	bool _active;

	// Use this for initialization
	void Start () {
		Init();
	}

	public void Init() {
		_active = FindObjectOfType<QuestManager>().GetRampActive(_id);
		
		// A ramp already used in QuestManager hides itself right away.
		gameObject.SetActive(_active);
	}

	void OnTriggerEnter(Collider collider) {
		if (_active) {
			if (collider.gameObject.tag == "Car") {
				_active = false;
				// Hiding the object removes it from play, so the ramp cannot trigger twice.
				gameObject.SetActive(_active);
				FindObjectOfType<QuestManager>().SetRampActive( _id , false); 
				GameMessenger.Broadcast(GameMessageType.ramp,1);
			}
		}
	}
}
