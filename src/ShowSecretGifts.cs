/*
 * Shows minimap markers for the zones of active secret gifts during APM missions. activeZonesGifts
 * hides every marker, then shows the zone of each gift the SecretsGiftsManager reports as active.
 * In an APM mission it reschedules itself every 0.1 s with Invoke and looks up the manager on any
 * pass that has none. Update also reruns it on frames where the manager reports an open gift.
 */
using UnityEngine;

public class ShowSecretGifts : MonoBehaviour
{
	[Header("Minimap Zones")]
	[SerializeField]
	GameObject _portZone;
	[SerializeField]
	GameObject _nuclearZone;
	[SerializeField]
	GameObject _militaryBaseZone;
	[SerializeField]
	GameObject _raceTrackZone;
	[SerializeField]
	GameObject _hospitalZone;
	[SerializeField]
	GameObject _parkZone;
	[SerializeField]
	GameObject _cliffZone;
	[SerializeField]
	GameObject _urbanZoneNorth;
	[SerializeField]
	GameObject _residentialZoneNorth;
	[SerializeField]
	GameObject _urbanZoneSouth;
	[SerializeField]
	GameObject _residentialZoneSouth;

	SecretsGiftsManager _secretsGiftsManager;
	
	void Start()
	{
		activeZonesGifts();
	}
	
	private void activeZonesGifts()
	{
		_portZone.SetActive(false);
		_nuclearZone.SetActive(false);
		_militaryBaseZone.SetActive(false);
		_raceTrackZone.SetActive(false);
		_hospitalZone.SetActive(false);
		_parkZone.SetActive(false);
		_cliffZone.SetActive(false);
		_urbanZoneNorth.SetActive(false);
		_residentialZoneNorth.SetActive(false);
		_urbanZoneSouth.SetActive(false);
		_residentialZoneSouth.SetActive(false);

		// Outside APM missions every marker stays hidden and no refresh is scheduled.
		if(Game.Instance.MissionManager.MissionInfo.MissionType == eMission.APM)
		{
			if(_secretsGiftsManager)
			{
				System.Collections.Generic.List<SecretGift> gifts = _secretsGiftsManager.getSecretGiftsActives();
				foreach(SecretGift item in gifts)
				{
					switch(item.getZone())
					{
						case eZone.port:				{ _portZone.SetActive(true);			break; }
						case eZone.nuclear:				{ _nuclearZone.SetActive(true);			break; }
						case eZone.militaryBase:		{ _militaryBaseZone.SetActive(true);	break; }
						case eZone.racetrack:			{ _raceTrackZone.SetActive(true);		break; }
						case eZone.hospital:			{ _hospitalZone.SetActive(true);		break; }
						case eZone.park:				{ _parkZone.SetActive(true);			break; }
						case eZone.cliff:				{ _cliffZone.SetActive(true);			break; }
						case eZone.urbanNorth:			{ _urbanZoneNorth.SetActive(true);		break; }
						case eZone.residentialNorth:	{ _residentialZoneNorth.SetActive(true);break; }
						case eZone.urbanSouth:			{ _urbanZoneSouth.SetActive(true);		break; }
						case eZone.residentialSouth:	{ _residentialZoneSouth.SetActive(true);break; }
						default: break;
					}
				}
			}
			else
			{
				// A pass without a manager only looks it up, so markers first appear on the next
				// scheduled pass 0.1 s later; if the lookup finds nothing, it is tried again then.
				_secretsGiftsManager = FindObjectOfType<SecretsGiftsManager>();
			}
			// Invoke finds the method by its name string, so renaming activeZonesGifts breaks the
			// refresh loop.
			base.Invoke("activeZonesGifts", 0.1f);
		}
	}

	private void Update()
	{
		// Refreshes at once when a gift opens, instead of waiting for the next timed pass.
		if(_secretsGiftsManager && _secretsGiftsManager.getOpenGift())
		{
			activeZonesGifts();
		}
	}
}
