/*
 * A speed trap that rewards the player once for passing it above Common.cVelocityRadar. Whether it
 * is still available comes from QuestManager by _id. A passing car always sees a speed readout,
 * and a fast pass pays the reward. While the trap is active, its lights alternate red and blue.
 */
using UnityEngine;
using System.Collections;

public class RadarController : MonoBehaviour {

	[SerializeField] int _id;
	[SerializeField] bool _active;
	[SerializeField] int _reward;

	[SerializeField] GameObject _lights;
	[SerializeField] GameObject _red;
	[SerializeField] GameObject _blue;
	
	FadeScreen _flash;

	// Use this for initialization
	void Start () {
		Init();
		_flash = FindObjectOfType<FadeScreen>();
	}

	/// <summary>
	/// Can be called again to resync with QuestManager; the lights follow the stored active state.
	/// </summary>
	public void Init() {
		_active = FindObjectOfType<QuestManager>().GetRadarActive(_id);
		_lights.SetActive(_active);
		StopCoroutine(lightsController());
		StartCoroutine(lightsController());
	}

	void OnTriggerEnter(Collider collider) {
		if (_active) {
			if (collider.gameObject.tag == "Car") {
				GameObject guiSpeedRadar = GuiManager.Instance.AddGui("GuiSpeedRadar");
				// Only a pass above the threshold consumes the radar. It is saved as inactive in
				// QuestManager, announced, paid in coins and removed from the minimap.
				if (Game.Instance.CarController.VeloKmh > Common.cVelocityRadar ) {
					_active = false;
					FindObjectOfType<QuestManager>().SetRadarActive(_id, false); 
					GameMessenger.Broadcast(GameMessageType.radar, 1);
					guiSpeedRadar.GetComponent<GuiSpeedRadar>().setVelocity((int)Game.Instance.CarController.VeloKmh, _reward,true);
					_flash.Flash();
					MyStore.Instance.GiveCoins(_reward, eCurrency.coin1);
					FindObjectOfType<GuiMinimap>().removeRadar();
				} else {
					// A slow pass shows the speed with a zero reward and leaves the radar active.
					guiSpeedRadar.GetComponent<GuiSpeedRadar>().setVelocity((int) Game.Instance.CarController.VeloKmh, 0,false);
				}
			}
			// Hides the lights once the radar is used. The lights coroutine also stops, because
			// its loop ends when _active is false.
			_lights.SetActive(_active);
		}
	}

	public bool isActive () {
		return _active;
	}

	IEnumerator lightsController() {
		bool isRed = true;
		float time = 0;
		while (_active) {
			time += Time.deltaTime;
			// Swaps the red and blue objects once more than half a second has built up, about two
			// swaps a second.
			if (time > .5f) {
				_red.SetActive(isRed);
				_blue.SetActive(!isRed);
				isRed = !isRed;
				time = 0;
			}
			yield return null;
		}
		_lights.SetActive(false);
	}
}
